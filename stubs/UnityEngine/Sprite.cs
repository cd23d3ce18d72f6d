// Stand-in for UnityEngine.Sprite: a rectangle of a texture and its pixels per unit; nothing is drawn.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Rect m_Rect;
        private float m_PixelsPerUnit;

        private Sprite()
        {
        }

        public Rect rect => m_Rect;

        public float pixelsPerUnit => m_PixelsPerUnit;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null)
            {
                Debug.LogError("Sprite.Create: texture is null");
                return null;
            }
            return new Sprite
            {
                m_Rect = rect,
                m_PixelsPerUnit = pixelsPerUnit
            };
        }
    }
}
