// Stand-in for Unity's engine (UnityEngine.EventSystems): pointer event data and handlers, fed by EngineHost.Tap.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        internal BaseEventData() { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        internal PointerEventData() { }
    }
}
