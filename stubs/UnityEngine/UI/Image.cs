// Stand-in for UnityEngine.UI.Image: sprite, fill amount and native size; no drawing.
using System.Reflection;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the rectangle to the sprite's pixel size, anchors drawn together. The Sprite stand-in
        // carries a size only if it has a rect (and pixelsPerUnit, 100 to one UI unit); without one
        // the size stays.
        public void SetNativeSize()
        {
            if (m_Sprite == null || !(m_Sprite.GetType().GetProperty("rect", BindingFlags.Public | BindingFlags.Instance)?.GetValue(m_Sprite) is Rect r))
            {
                return;
            }
            float scale = m_Sprite.GetType().GetProperty("pixelsPerUnit", BindingFlags.Public | BindingFlags.Instance)?.GetValue(m_Sprite) is float ppu && ppu > 0f ? 100f / ppu : 1f;
            RectTransform rt = rectTransform;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(r.width * scale, r.height * scale);
        }
    }
}
