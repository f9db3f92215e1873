using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Calls onClick with its object when that object is clicked.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// go is the clicked object; p is true for a click.
    /// </summary>
    public delegate void VoidDelegate(GameObject go, bool p);

    public VoidDelegate onClick;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject, true);
        }
    }
}
