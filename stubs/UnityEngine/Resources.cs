// Stand-in for Unity's Resources and TextAsset (UnityEngine): assets come from the builders the host registers,
// or, for a TextAsset, from a file under EngineHost.ResourceDir.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return EngineHost.LoadResource(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = EngineHost.LoadResource(path);
            if (o == null || systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(o))
                return o;
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// Returns an operation already marked complete and unloads nothing, whereas Unity frees
        /// unreferenced assets in the background and finishes the operation later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class TextAsset : Object
    {
        string m_text = "";
        byte[] m_bytes = new byte[0];

        public TextAsset()
        {
        }

        public TextAsset(string text)
        {
            m_text = text ?? "";
            m_bytes = Encoding.UTF8.GetBytes(m_text);
        }

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_bytes = bytes;
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
                m_text = reader.ReadToEnd();
        }

        public string text { get { return m_text; } }

        public byte[] bytes { get { return m_bytes; } }

        public override string ToString()
        {
            return m_text;
        }
    }
}
