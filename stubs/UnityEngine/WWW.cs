// Stand-in for Unity's WWW, AssetBundle and Caching (UnityEngine): WWW reads local files (file:// URLs or plain
// paths) and finishes on the next frame; asset bundles are the ones the host registers by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        readonly string m_url;
        readonly int m_startFrame;
        bool m_done;
        bool m_disposed;
        byte[] m_bytes;
        string m_error;
        int m_cacheVersion = -1;
        AssetBundle m_assetBundle;
        bool m_bundleTaken;

        public WWW(string url)
        {
            m_url = url ?? "";
            m_startFrame = Time.frameCount;
        }

        // Done from the next frame on (the read happens then).
        public bool isDone
        {
            get
            {
                if (!m_done && Time.frameCount > m_startFrame)
                    Complete();
                return m_done;
            }
        }

        public string error
        {
            get
            {
                if (!isDone)
                    return null;
                return m_error;
            }
        }

        // The file's bytes as UTF-8 text (a byte order mark is skipped).
        public string text
        {
            get
            {
                if (!WaitDone("text"))
                    return "";
                byte[] b = m_bytes ?? new byte[0];
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        // The registered bundle at this path, loaded once per WWW.
        public AssetBundle assetBundle
        {
            get
            {
                if (!WaitDone("assetBundle"))
                    return null;
                if (!m_bundleTaken)
                {
                    m_bundleTaken = true;
                    if (m_error == null)
                        m_assetBundle = AssetBundle.Open(LocalPath(m_url), m_url);
                }
                return m_assetBundle;
            }
        }

        // Unity: reading results before the download finished is an error.
        bool WaitDone(string what)
        {
            if (m_disposed)
                throw new ObjectDisposedException("WWW", "WWW was already disposed.");
            if (isDone)
                return true;
            Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\n"
                + "You need to yield the download or wait until isDone returns true.");
            return false;
        }

        // A download that the cache keeps: once it has read a bundle, Caching holds this url at this version.
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW www = new WWW(url);
            www.m_cacheVersion = version;
            return www;
        }

        void Complete()
        {
            m_done = true;
            Read();
            if (m_error == null && m_cacheVersion >= 0 && AssetBundle.IsRegistered(LocalPath(m_url)))
                Caching.MarkCached(m_url, m_cacheVersion);
        }

        void Read()
        {
            string path = LocalPath(m_url);
            if (path == null)
            {
                m_error = "Couldn't resolve host name";
                return;
            }
            if (File.Exists(path))
            {
                try
                {
                    m_bytes = File.ReadAllBytes(path);
                }
                catch (Exception e)
                {
                    m_error = e.Message;
                }
                return;
            }
            if (AssetBundle.IsRegistered(path))
            {
                m_bytes = new byte[0];
                return;
            }
            m_error = "Couldn't open file " + path;
        }

        // file:// URLs and plain paths give a local path; other schemes give null (there is no network). An
        // Android jar:file://<apk>!/<entry> URL reads <apk>/<entry>: the package is a folder here.
        internal static string LocalPath(string url)
        {
            if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
                url = url.Substring("jar:".Length).Replace("!/", "/");
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string rest = url.Substring("file://".Length);
                if (rest.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase))
                    rest = rest.Substring("localhost".Length);
                return Uri.UnescapeDataString(rest);
            }
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme > 0)
                return null;
            return url;
        }

        public void Dispose()
        {
            m_disposed = true;
            m_bytes = null;
        }
    }

    public sealed class AssetBundle : Object
    {
        class Registration
        {
            public Object[] objects;
            public Func<Object[]> build;
        }

        static readonly Dictionary<string, Registration> s_registry = new Dictionary<string, Registration>();
        static readonly Dictionary<string, AssetBundle> s_loaded = new Dictionary<string, AssetBundle>();

        string m_key;
        Object[] m_objects;
        bool m_built;
        bool m_unloaded;
        readonly List<Object> m_handedOut = new List<Object>();

        AssetBundle()
        {
        }

        static string Key(string path)
        {
            if (path == null)
                return "";
            string p = path.Replace('\\', '/');
            try
            {
                p = Path.GetFullPath(p).Replace('\\', '/');
            }
            catch (Exception)
            {
            }
            return p;
        }

        // Host API (not Unity): the bundle that a WWW of this path (or file:// URL) gives, holding these objects
        // (they should be assets, e.g. built by a Resources builder). Unload(true) does not destroy them.
        public static void Register(string path, params Object[] objects)
        {
            string local = WWW.LocalPath(path ?? "") ?? path;
            s_registry[Key(local)] = new Registration { objects = objects ?? new Object[0] };
        }

        // Host API (not Unity): as above, but build makes the bundle's objects afresh each time it is loaded, and
        // Unload(true) destroys those it handed out.
        public static void Register(string path, Func<Object[]> build)
        {
            string local = WWW.LocalPath(path ?? "") ?? path;
            s_registry[Key(local)] = new Registration { build = build };
        }

        internal static bool IsRegistered(string path)
        {
            return s_registry.ContainsKey(Key(path));
        }

        internal static void ResetRegistry()
        {
            s_registry.Clear();
            s_loaded.Clear();
        }

        internal static AssetBundle Open(string path, string url)
        {
            string key = Key(path);
            Registration reg;
            if (!s_registry.TryGetValue(key, out reg))
            {
                Debug.LogError("The asset bundle '" + url + "' can't be loaded because it was not built with the right version or build target.");
                return null;
            }
            AssetBundle open;
            if (s_loaded.TryGetValue(key, out open) && !open.m_unloaded)
            {
                Debug.LogError("The asset bundle '" + url + "' can't be loaded because another asset bundle with the same files are already loaded");
                return null;
            }
            AssetBundle b = new AssetBundle();
            b.name = Path.GetFileName(path);
            b.m_key = key;
            if (reg.build != null)
            {
                b.m_objects = EngineHost.BuildAsset(reg.build) ?? new Object[0];
                b.m_built = true;
            }
            else
                b.m_objects = (Object[])reg.objects.Clone();
            s_loaded[key] = b;
            return b;
        }

        bool Check()
        {
            if (m_unloaded)
            {
                Debug.LogError("AssetBundle has been unloaded");
                return false;
            }
            return true;
        }

        Object Hand(Object o)
        {
            if (o != null && !m_handedOut.Contains(o))
                m_handedOut.Add(o);
            return o;
        }

        public Object Load(string name)
        {
            return Load(name, typeof(Object));
        }

        public Object Load(string name, Type type)
        {
            if (!Check())
                return null;
            foreach (Object o in m_objects)
            {
                if (o != null && o.name == name && (type == null || type.IsInstanceOfType(o)))
                    return Hand(o);
            }
            return null;
        }

        public Object[] LoadAll()
        {
            return LoadAll(typeof(Object));
        }

        public Object[] LoadAll(Type type)
        {
            if (!Check())
                return new Object[0];
            List<Object> list = new List<Object>();
            foreach (Object o in m_objects)
            {
                if (o != null && (type == null || type.IsInstanceOfType(o)))
                    list.Add(Hand(o));
            }
            return list.ToArray();
        }

        // Frees the bundle (a WWW of its path may load it again); true also destroys the objects it handed out
        // when the host registered a builder.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_unloaded)
                return;
            m_unloaded = true;
            AssetBundle open;
            if (m_key != null && s_loaded.TryGetValue(m_key, out open) && ReferenceEquals(open, this))
                s_loaded.Remove(m_key);
            if (unloadAllLoadedObjects && m_built)
            {
                foreach (Object o in m_handedOut)
                {
                    if (o != null)
                        DestroyImmediate(o, true);
                }
            }
            m_handedOut.Clear();
        }
    }

    public static class Caching
    {
        static readonly HashSet<string> s_cached = new HashSet<string>();

        public static bool ready
        {
            get { return true; }
        }

        public static bool enabled { get; set; }

        public static long maximumAvailableDiskSpace { get; set; }

        public static bool IsVersionCached(string url, int version)
        {
            return s_cached.Contains(version + "|" + url);
        }

        internal static void MarkCached(string url, int version)
        {
            s_cached.Add(version + "|" + url);
        }

        internal static void Reset()
        {
            s_cached.Clear();
            enabled = true;
            maximumAvailableDiskSpace = 4L * 1024 * 1024 * 1024;
        }

        static Caching()
        {
            Reset();
        }
    }
}
