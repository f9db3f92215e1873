using UnityEngine;

public class ShowFPS : MonoBehaviour
{
    /// <summary>
    /// Set when the saved resolution was applied at start.
    /// </summary>
    public static bool IsChangeRatio;
}
