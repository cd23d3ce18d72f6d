// Stand-in for Luminosity.IO.Examples.VirtualJoystick: an on-screen stick whose axes follow the pointer dragged across it.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Luminosity.IO.Examples
{
    // The stick's axes, -1..1 each, are the pointer's offset from the centre of this rectangle over
    // half its size, clipped to the unit circle; they fall back to 0 when the pointer is lifted.
    [RequireComponent(typeof(RectTransform))]
    public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        public float m_horizontal;
        public float m_vertical;

        public void OnPointerDown(PointerEventData eventData)
        {
            OnDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            var rect = (RectTransform)transform;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position, Canvas.EventCamera(rect), out Vector2 local))
            {
                return;
            }
            Rect r = rect.rect;
            Vector2 half = r.size * 0.5f;
            Vector2 centre = r.position + half;
            var axes = new Vector2(half.x == 0f ? 0f : (local.x - centre.x) / half.x, half.y == 0f ? 0f : (local.y - centre.y) / half.y);
            if (axes.magnitude > 1f)
            {
                axes = axes.normalized;
            }
            SetAxes(axes);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            SetAxes(Vector2.zero);
        }

        private void SetAxes(Vector2 axes)
        {
            m_horizontal = axes.x;
            m_vertical = axes.y;
        }
    }
}
