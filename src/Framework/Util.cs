using UnityEngine.EventSystems;

public static class Util
{
    /// <summary>
    /// True while the pointer is over a UI object.
    /// </summary>
    public static bool IsOnClickUI()
    {
        return EventSystem.current.IsPointerOverGameObject();
    }
}
