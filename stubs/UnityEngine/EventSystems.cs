// Plain stand-in of the Unity engine: UnityEngine.EventSystems (UIBehaviour, EventSystem, event data).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Searched for on each read here, whereas Unity tracks the enabled EventSystems itself.
        /// </summary>
        public static EventSystem current => (EventSystem)Object.FindObjectOfType(typeof(EventSystem));
        public int pixelDragThreshold { get; set; } = 10;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }
}
