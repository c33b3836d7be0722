// Stand-in for Unity's textures and GUITexture (UnityEngine): sized images held as colour arrays, blank until
// written; RenderTexture.active is where ReadPixels reads; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        DXT1 = 10,
        DXT5 = 12,
        RGBA4444 = 13,
        BGRA32 = 14
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        ARGB1555 = 6,
        Default = 7
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Texture : Object
    {
        static int s_nextNativeId = 1;

        internal int m_width;
        internal int m_height;
        internal Color[] m_pixels;
        FilterMode m_filterMode = FilterMode.Bilinear;
        int m_anisoLevel = 1;
        TextureWrapMode m_wrapMode = TextureWrapMode.Repeat;
        int m_nativeId;

        protected Texture()
        {
        }

        internal void Allocate(int width, int height)
        {
            m_width = Math.Max(0, width);
            m_height = Math.Max(0, height);
            m_pixels = new Color[m_width * m_height];
        }

        public virtual int width
        {
            get { return m_width; }
            set { throw new Exception("not implemented"); }
        }

        public virtual int height
        {
            get { return m_height; }
            set { throw new Exception("not implemented"); }
        }

        public FilterMode filterMode
        {
            get { return m_filterMode; }
            set { m_filterMode = value; }
        }

        public int anisoLevel
        {
            get { return m_anisoLevel; }
            set { m_anisoLevel = value; }
        }

        public TextureWrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; }
        }

        // A distinct non-zero handle per texture (there is no graphics device).
        public IntPtr GetNativeTexturePtr()
        {
            if (m_nativeId == 0)
                m_nativeId = s_nextNativeId++;
            return new IntPtr(m_nativeId);
        }

        internal Color PixelAt(int x, int y)
        {
            if (m_pixels == null || m_width == 0 || m_height == 0)
                return new Color(0f, 0f, 0f, 0f);
            x = Mathf.Clamp(x, 0, m_width - 1);
            y = Mathf.Clamp(y, 0, m_height - 1);
            return m_pixels[y * m_width + x];
        }

        internal void Fill(Color c)
        {
            if (m_pixels == null)
                return;
            for (int i = 0; i < m_pixels.Length; i++)
                m_pixels[i] = c;
        }

        protected internal override void OnCloned()
        {
            if (m_pixels != null)
                m_pixels = (Color[])m_pixels.Clone();
            m_nativeId = 0;
        }
    }

    public class Texture2D : Texture
    {
        TextureFormat m_format;
        bool m_mipmap;
        int m_applyCount;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        // A blank image: every pixel clear black.
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Allocate(width, height);
            m_format = format;
            m_mipmap = mipmap;
        }

        public TextureFormat format
        {
            get { return m_format; }
        }

        public int mipmapCount
        {
            get
            {
                if (!m_mipmap)
                    return 1;
                int n = 1, s = Math.Max(m_width, m_height);
                while (s > 1)
                {
                    s >>= 1;
                    n++;
                }
                return n;
            }
        }

        // Host-readable (not Unity): how many times Apply was called.
        public int applyCount
        {
            get { return m_applyCount; }
        }

        public Color GetPixel(int x, int y)
        {
            return PixelAt(x, y);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height)
                return;
            m_pixels[y * m_width + x] = color;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_pixels.Length)
                throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_pixels, colors.Length);
        }

        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }

        // Copies the rectangle of the active render texture (or of the blank screen) to destX, destY.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture from = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    Color c = from != null ? from.PixelAt(sx + x, sy + y) : new Color(0f, 0f, 0f, 1f);
                    SetPixel(destX + x, destY + y, c);
                }
            }
        }

        public void Apply()
        {
            m_applyCount++;
        }

        public void Apply(bool updateMipmaps)
        {
            Apply();
        }

        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            Apply();
        }
    }

    public class RenderTexture : Texture
    {
        static RenderTexture s_active;

        int m_depth;
        RenderTextureFormat m_format;
        bool m_created;

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            Allocate(width, height);
            m_depth = depth;
            m_format = format;
        }

        public static RenderTexture active
        {
            get { return s_active; }
            set { s_active = value; }
        }

        public int depth
        {
            get { return m_depth; }
            set { m_depth = value; }
        }

        public RenderTextureFormat format
        {
            get { return m_format; }
            set { m_format = value; }
        }

        public bool Create()
        {
            m_created = true;
            return true;
        }

        public bool IsCreated()
        {
            return m_created;
        }

        public void Release()
        {
            m_created = false;
        }

        // A camera rendering into it clears it to its background colour (nothing else is drawn).
        internal void ClearTo(Color c)
        {
            m_created = true;
            Fill(c);
        }
    }

    // Stand-in for GUITexture (a flat image in screen space, Unity 4).
    public class GUITexture : Behaviour
    {
        Texture m_texture;
        Color m_color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        Rect m_pixelInset;

        public Texture texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }

        public Color color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public Rect pixelInset
        {
            get { return m_pixelInset; }
            set { m_pixelInset = value; }
        }
    }
}
