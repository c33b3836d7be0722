// Stand-in for Unity's textures and GUITexture (UnityEngine): sized images held as colour arrays, blank until
// written; RenderTexture.active is where ReadPixels reads; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        Default = 7
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public class Texture : Object
    {
        static int s_nextNativeId = 1;

        internal int m_width;
        internal int m_height;
        internal Color[] m_pixels;
        FilterMode m_filterMode = FilterMode.Bilinear;
        int m_anisoLevel = 1;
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

        // A blank image: every pixel clear black.
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            Allocate(width, height);
            m_format = format;
            m_mipmap = mipmap;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_width || y >= m_height)
                return;
            m_pixels[y * m_width + x] = color;
        }

        // Copies the rectangle of the active render texture (or of the blank screen) to destX, destY.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            ReadPixels(source, destX, destY, true);
        }

        /// <summary>
        /// recalculateMipMaps is ignored, since no mip levels are kept. Unity rebuilds the mip
        /// levels from the new pixels when it is true.
        /// </summary>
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

        /// <summary>
        /// Only counts the calls. Unity uploads the changed pixels to the graphics card here.
        /// </summary>
        public void Apply()
        {
            m_applyCount++;
        }
    }

    /// <summary>
    /// width and height are not overridden here, so setting them throws the base class's exception.
    /// Unity's RenderTexture lets them be set before the texture is created.
    /// </summary>
    public class RenderTexture : Texture
    {
        static RenderTexture s_active;

        int m_depth;
        RenderTextureFormat m_format;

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

        // A camera rendering into it clears it to its background colour (nothing else is drawn).
        internal void ClearTo(Color c)
        {
            Fill(c);
        }
    }

    // Stand-in for GUITexture (a flat image in screen space, Unity 4).
    public class GUITexture : Behaviour
    {
        Texture m_texture;

        public Texture texture
        {
            get { return m_texture; }
            set { m_texture = value; }
        }
    }
}
