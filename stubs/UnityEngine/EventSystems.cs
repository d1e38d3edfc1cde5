// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer/drag handler interfaces and the event data the host passes to them.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    // Nothing dispatches events here: the host calls the handlers itself.
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }

        // Screen position in pixels.
        public Vector2 position { get; set; }
    }
}
