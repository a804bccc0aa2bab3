// Stand-in for Unity's EventSystem pointer events (UnityEngine.EventSystems): the handler
// interfaces and the event data. The example calls the handlers as the EventSystem would.
namespace UnityEngine.EventSystems
{
    public partial class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Vector2 pressPosition;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
