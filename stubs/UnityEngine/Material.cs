// Stand-in for Unity's Material and Shader (UnityEngine): named colour, float, vector and texture properties,
// and global shader keywords; nothing is shaded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        static readonly HashSet<string> s_globalKeywords = new HashSet<string>();
        static readonly Dictionary<string, float> s_globalFloats = new Dictionary<string, float>();
        static readonly Dictionary<string, Color> s_globalColors = new Dictionary<string, Color>();
        static readonly Dictionary<string, Vector4> s_globalVectors = new Dictionary<string, Vector4>();
        static readonly Dictionary<string, Texture> s_globalTextures = new Dictionary<string, Texture>();

        Shader(string name)
        {
            this.name = name;
        }

        // One shader object per name, made on first lookup (every shader name is taken to exist).
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            Shader s;
            if (!s_shaders.TryGetValue(name, out s) || s == null)
            {
                // Unlike this stub, Unity's Shader.Find returns null for a name that no shader
                // has.
                s = new Shader(name);
                s_shaders[name] = s;
            }
            return s;
        }

        public static void EnableKeyword(string keyword)
        {
            if (keyword != null)
                s_globalKeywords.Add(keyword);
        }

        public static void DisableKeyword(string keyword)
        {
            if (keyword != null)
                s_globalKeywords.Remove(keyword);
        }

        public static bool IsKeywordEnabled(string keyword)
        {
            return keyword != null && s_globalKeywords.Contains(keyword);
        }

        internal static void ResetGlobals()
        {
            s_shaders.Clear();
            s_globalKeywords.Clear();
            s_globalFloats.Clear();
            s_globalColors.Clear();
            s_globalVectors.Clear();
            s_globalTextures.Clear();
        }
    }

    public class Material : Object
    {
        Shader m_shader;
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_texOffsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_texScales = new Dictionary<string, Vector2>();
        HashSet<string> m_keywords = new HashSet<string>();
        int m_renderQueue = -1;

        public Material(Shader shader)
        {
            m_shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            name = source.name;
            CopyFrom(source);
        }

        // Host convenience (not Unity): a material named name, on the shader called shaderName.
        public Material(string name, string shaderName)
        {
            this.name = name;
            m_shader = Shader.Find(shaderName);
        }

        void CopyFrom(Material source)
        {
            m_shader = source.m_shader;
            m_colors = new Dictionary<string, Color>(source.m_colors);
            m_floats = new Dictionary<string, float>(source.m_floats);
            m_vectors = new Dictionary<string, Vector4>(source.m_vectors);
            m_textures = new Dictionary<string, Texture>(source.m_textures);
            m_texOffsets = new Dictionary<string, Vector2>(source.m_texOffsets);
            m_texScales = new Dictionary<string, Vector2>(source.m_texScales);
            m_keywords = new HashSet<string>(source.m_keywords);
            m_renderQueue = source.m_renderQueue;
        }

        protected internal override void OnCloned()
        {
            CopyFrom(this);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }

        // Unset colours read as white for _Color (Unity's default tint), else as clear black.
        public Color GetColor(string propertyName)
        {
            Color c;
            if (m_colors.TryGetValue(propertyName, out c))
                return c;
            return propertyName == "_Color" ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float v; return m_floats.TryGetValue(propertyName, out v) ? v : 0f; }

        public void SetVector(string propertyName, Vector4 vector) { m_vectors[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { Vector4 v; return m_vectors.TryGetValue(propertyName, out v) ? v : new Vector4(); }

        public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return m_textures.TryGetValue(propertyName, out t) ? t : null; }
    }
}
