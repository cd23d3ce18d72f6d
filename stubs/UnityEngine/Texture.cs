// Stand-in for Unity's textures: sizes and sampling settings kept, Texture2D pixels held in memory, RenderTexture plain with a pool of temporaries.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width => m_Width;

        public virtual int height => m_Height;

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        /// <summary>
        /// Read-only and fixed at Repeat in this stub, unlike Unity, where wrapMode can be set, so
        /// SetPixel here always wraps coordinates around.
        /// </summary>
        public TextureWrapMode wrapMode { get; } = TextureWrapMode.Repeat;
    }

    /// Pixels are kept as 8-bit RGBA, row 0 at the bottom as in Unity.
    public class Texture2D : Texture
    {
        private readonly TextureFormat m_Format;
        internal byte[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored, so only one level of pixels is kept, whereas Unity would allocate a
        /// mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Format = textureFormat;
            m_Pixels = new byte[width * height * 4];
        }

        internal bool hasAlpha => m_Format != TextureFormat.RGB24;

        public void SetPixel(int x, int y, Color color)
        {
            int i = Index(Wrap(x, m_Width), Wrap(y, m_Height));
            m_Pixels[i] = ToByte(color.r);
            m_Pixels[i + 1] = ToByte(color.g);
            m_Pixels[i + 2] = ToByte(color.b);
            m_Pixels[i + 3] = hasAlpha ? ToByte(color.a) : (byte)255;
        }

        /// <summary>
        /// miplevel is ignored and the top level is always written, unlike Unity, which writes the
        /// given mip level.
        /// </summary>
        public void SetPixels(Color[] colors, int miplevel = 0)
        {
            if (colors == null || colors.Length < m_Width * m_Height)
            {
                throw new System.ArgumentException("SetPixels called with invalid number of pixels in the array");
            }
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    SetPixel(x, y, colors[y * m_Width + x]);
                }
            }
        }

        /// Uploads to the GPU in Unity; here the pixels in memory are all there is.
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false)
        {
        }

        /// Copies from the screen, which nothing draws on here: the pixels read are the cleared
        /// frame, opaque black. Pixels outside the screen or the texture are skipped with an error,
        /// as Unity reports them.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            int x0 = Mathf.RoundToInt(source.x), y0 = Mathf.RoundToInt(source.y);
            int w = Mathf.RoundToInt(source.width), h = Mathf.RoundToInt(source.height);
            bool outside = false;
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    int sx = x0 + i, sy = y0 + j, dx = destX + i, dy = destY + j;
                    if (sx < 0 || sy < 0 || sx >= Screen.width || sy >= Screen.height || dx < 0 || dy < 0 || dx >= m_Width || dy >= m_Height)
                    {
                        outside = true;
                        continue;
                    }
                    SetPixel(dx, dy, Color.black);
                }
            }
            if (outside)
            {
                Debug.LogError("Trying to read pixel out of bounds");
            }
        }

        private int Index(int x, int y)
        {
            return (y * m_Width + x) * 4;
        }

        private int Wrap(int v, int size)
        {
            if (wrapMode == TextureWrapMode.Clamp)
            {
                return Mathf.Clamp(v, 0, size - 1);
            }
            int r = v % size;
            return r < 0 ? r + size : r;
        }

        private static byte ToByte(float f)
        {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
        }
    }

    public class RenderTexture : Texture
    {
        // Released temporaries, handed out again to a request of the same size.
        private static readonly System.Collections.Generic.List<RenderTexture> s_Released = new System.Collections.Generic.List<RenderTexture>();
        private int m_Depth;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            m_Depth = depth;
        }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            RenderTexture texture = s_Released.Find(t => t.m_Width == width && t.m_Height == height && t.m_Depth == depthBuffer);
            if (texture != null)
            {
                s_Released.Remove(texture);
                return texture;
            }
            return new RenderTexture(width, height, depthBuffer) { name = "TempBuffer" };
        }

        /// <summary>
        /// A released texture stays in the pool for good in this stub, whereas Unity destroys a
        /// temporary that is not requested again within a few frames.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !s_Released.Contains(temp))
            {
                s_Released.Add(temp);
            }
        }

        internal static void Reset()
        {
            s_Released.Clear();
        }
    }
}
