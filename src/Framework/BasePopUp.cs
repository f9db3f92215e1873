using UnityEngine;

/// <summary>
/// Base of the pop-ups that PopUpMgr queues.
/// </summary>
public class BasePopUp : MonoBehaviour
{
}
