// Stand-in for HighlightingSystem.Highlighter: the constant, tween and hover highlight states kept; nothing drawn.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        private bool m_Constant;
        private bool m_Tween;
        private Color m_HoverColor;
        private int m_HoverFrame = -1;

        public bool constant
        {
            get { return m_Constant; }
            set { m_Constant = value; }
        }

        public bool tween
        {
            get { return m_Tween; }
            set { m_Tween = value; }
        }

        /// Highlights for this frame only; called each frame while the pointer is over the object.
        public void Hover(Color color)
        {
            m_HoverColor = color;
            m_HoverFrame = Time.frameCount;
        }

        /// Host: whether Hover was called this frame, and its last colour.
        public bool isHovered => m_HoverFrame == Time.frameCount;

        public Color hoverColor => m_HoverColor;
    }
}
