// Stand-in for Unity's Material and Shader (UnityEngine): named colour, float, vector and texture properties,
// keywords and global shader keywords/properties; nothing is shaded.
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
        static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();
        static readonly List<string> s_propertyNames = new List<string>();

        int m_maximumLOD = -1;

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
                s = new Shader(name);
                s_shaders[name] = s;
            }
            return s;
        }

        public int maximumLOD
        {
            get { return m_maximumLOD; }
            set { m_maximumLOD = value; }
        }

        public bool isSupported
        {
            get { return true; }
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

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_propertyIds.TryGetValue(name, out id))
            {
                id = s_propertyNames.Count;
                s_propertyNames.Add(name);
                s_propertyIds[name] = id;
            }
            return id;
        }

        internal static string IdToName(int id)
        {
            return id >= 0 && id < s_propertyNames.Count ? s_propertyNames[id] : "";
        }

        public static void SetGlobalFloat(string propertyName, float value) { s_globalFloats[propertyName] = value; }
        public static float GetGlobalFloat(string propertyName) { float v; return s_globalFloats.TryGetValue(propertyName, out v) ? v : 0f; }
        public static void SetGlobalColor(string propertyName, Color color) { s_globalColors[propertyName] = color; }
        public static Color GetGlobalColor(string propertyName) { Color v; return s_globalColors.TryGetValue(propertyName, out v) ? v : new Color(0f, 0f, 0f, 0f); }
        public static void SetGlobalVector(string propertyName, Vector4 vec) { s_globalVectors[propertyName] = vec; }
        public static Vector4 GetGlobalVector(string propertyName) { Vector4 v; return s_globalVectors.TryGetValue(propertyName, out v) ? v : Vector4.zero; }
        public static void SetGlobalTexture(string propertyName, Texture tex) { s_globalTextures[propertyName] = tex; }
        public static Texture GetGlobalTexture(string propertyName) { Texture v; return s_globalTextures.TryGetValue(propertyName, out v) ? v : null; }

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

        public void CopyPropertiesFromMaterial(Material mat)
        {
            Shader keep = m_shader;
            CopyFrom(mat);
            m_shader = keep;
        }

        protected internal override void OnCloned()
        {
            CopyFrom(this);
        }

        public Shader shader
        {
            get { return m_shader; }
            set { m_shader = value; }
        }

        public int renderQueue
        {
            get { return m_renderQueue; }
            set { m_renderQueue = value; }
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

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public string[] shaderKeywords
        {
            get { return new List<string>(m_keywords).ToArray(); }
            set { m_keywords = new HashSet<string>(value ?? new string[0]); }
        }

        public bool HasProperty(string propertyName)
        {
            return m_colors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName)
                || m_vectors.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName);
        }

        public bool HasProperty(int nameID) { return HasProperty(Shader.IdToName(nameID)); }

        public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
        public void SetColor(int nameID, Color color) { SetColor(Shader.IdToName(nameID), color); }

        // Unset colours read as white for _Color (Unity's default tint), else as clear black.
        public Color GetColor(string propertyName)
        {
            Color c;
            if (m_colors.TryGetValue(propertyName, out c))
                return c;
            return propertyName == "_Color" ? new Color(1f, 1f, 1f, 1f) : new Color(0f, 0f, 0f, 0f);
        }

        public Color GetColor(int nameID) { return GetColor(Shader.IdToName(nameID)); }

        public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IdToName(nameID), value); }
        public float GetFloat(string propertyName) { float v; return m_floats.TryGetValue(propertyName, out v) ? v : 0f; }
        public float GetFloat(int nameID) { return GetFloat(Shader.IdToName(nameID)); }
        public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }

        public void SetVector(string propertyName, Vector4 vector) { m_vectors[propertyName] = vector; }
        public Vector4 GetVector(string propertyName) { Vector4 v; return m_vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero; }

        public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
        public void SetTexture(int nameID, Texture texture) { SetTexture(Shader.IdToName(nameID), texture); }
        public Texture GetTexture(string propertyName) { Texture t; return m_textures.TryGetValue(propertyName, out t) ? t : null; }
        public Texture GetTexture(int nameID) { return GetTexture(Shader.IdToName(nameID)); }

        public void SetTextureOffset(string propertyName, Vector2 offset) { m_texOffsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_texOffsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
        public void SetTextureScale(string propertyName, Vector2 scale) { m_texScales[propertyName] = scale; }
        public Vector2 GetTextureScale(string propertyName) { Vector2 v; return m_texScales.TryGetValue(propertyName, out v) ? v : Vector2.one; }

        public void EnableKeyword(string keyword)
        {
            if (keyword != null)
                m_keywords.Add(keyword);
        }

        public void DisableKeyword(string keyword)
        {
            if (keyword != null)
                m_keywords.Remove(keyword);
        }

        public bool IsKeywordEnabled(string keyword)
        {
            return keyword != null && m_keywords.Contains(keyword);
        }
    }
}
