// Stand-in for UnityEngine.UI.ScrollRect: content moved by drags and normalised positions inside its viewport; no drawing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Positions are worked out from the content's and the viewport's rectangles. A drag moves the
    // content with the pointer and keeps it inside the viewport (as the Clamped movement type);
    // there is no inertia or elastic overshoot.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;

        [System.NonSerialized] private bool m_Dragging;
        [System.NonSerialized] private Vector2 m_PointerStart;
        [System.NonSerialized] private Vector2 m_ContentStart;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        /// <summary>
        /// Read-only in this stub; Unity's ScrollRect.horizontal can be set, as vertical can here.
        /// </summary>
        public bool horizontal
        {
            get { return m_Horizontal; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        private RectTransform ViewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        // 0 shows the content's left (bottom) edge, 1 its right (top) edge.
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(0); }
            set { SetNormalized(value, 0); }
        }

        private float GetNormalized(int axis)
        {
            if (m_Content == null)
            {
                return 0f;
            }
            Rect view = ViewRect.rect;
            ContentBounds(out Vector2 min, out Vector2 max);
            float hidden = (max[axis] - min[axis]) - view.size[axis];
            if (hidden <= 0f || Mathf.Approximately(hidden, 0f))
            {
                return view.min[axis] > min[axis] ? 1f : 0f;
            }
            return (view.min[axis] - min[axis]) / hidden;
        }

        private void SetNormalized(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            Rect view = ViewRect.rect;
            ContentBounds(out Vector2 min, out Vector2 max);
            float hidden = (max[axis] - min[axis]) - view.size[axis];
            Vector2 move = Vector2.zero;
            move[axis] = view.min[axis] - value * hidden - min[axis];
            MoveContent(move);
        }

        // The content's corners in the viewport's space.
        private void ContentBounds(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            Matrix4x4 toView = ViewRect.worldToLocalMatrix;
            foreach (Vector3 corner in RectTransformUtility.WorldCorners(m_Content))
            {
                Vector3 p = toView.MultiplyPoint3x4(corner);
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
        }

        private Vector2 ContentLocal => ViewRect.InverseTransformPoint(m_Content.position);

        private void MoveContent(Vector2 move)
        {
            RectTransform view = ViewRect;
            Vector3 local = view.InverseTransformPoint(m_Content.position);
            m_Content.position = view.TransformPoint(local + (Vector3)move);
        }

        private bool PointerLocal(PointerEventData eventData, out Vector2 local)
        {
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, Canvas.EventCamera(transform), out local);
        }

        /// <summary>
        /// Any pointer button starts and moves a drag in this stub; Unity's ScrollRect ignores
        /// begin, drag and end events that do not come from the left button.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || m_Content == null || !PointerLocal(eventData, out m_PointerStart))
            {
                return;
            }
            m_ContentStart = ContentLocal;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !isActiveAndEnabled || m_Content == null || !PointerLocal(eventData, out Vector2 pointer))
            {
                return;
            }
            Vector2 move = m_ContentStart + (pointer - m_PointerStart) - ContentLocal;
            Rect view = ViewRect.rect;
            ContentBounds(out Vector2 min, out Vector2 max);
            for (int axis = 0; axis < 2; axis++)
            {
                if (!(axis == 0 ? m_Horizontal : m_Vertical))
                {
                    move[axis] = 0f;
                    continue;
                }
                float size = max[axis] - min[axis];
                float low = Mathf.Min(view.max[axis] - size, view.min[axis]);
                float high = Mathf.Max(view.max[axis] - size, view.min[axis]);
                move[axis] = Mathf.Clamp(min[axis] + move[axis], low, high) - min[axis];
            }
            MoveContent(move);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            m_Dragging = false;
        }
    }
}
