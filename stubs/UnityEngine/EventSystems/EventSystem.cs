// Stands in for Unity's UI (UnityEngine.EventSystems) in the headless build.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    /// <summary>The one event system; the pointer is over the UI only while Host.Click runs.</summary>
    public class EventSystem
    {
        private static readonly EventSystem s_Current = new EventSystem();

        internal static bool pointerOverUI;

        public static EventSystem current
        {
            get { return s_Current; }
        }

        public bool IsPointerOverGameObject()
        {
            return pointerOverUI;
        }
    }
}
