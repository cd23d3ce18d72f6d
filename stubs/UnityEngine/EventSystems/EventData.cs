// Stand-in for UnityEngine.EventSystems event data: what a pointer handler reads (position, delta).
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    // The host fills it in for the pointer it plays: screen position in pixels and the move since
    // the last event.
    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
}
