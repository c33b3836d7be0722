// Stand-in for Unity's GameObject (UnityEngine): components, activity, tag, layer, messages and scene lookups; no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;
        internal bool m_dontDestroyOnLoad;
        internal bool m_destroyPending;
        Transform m_transform;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        /// <summary>
        /// withTransform is not read: each GameObject gets a Transform as its first component, as
        /// every Unity GameObject has one.
        /// </summary>
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineHost.Register(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any tag is accepted here and null or empty becomes Untagged; Unity accepts only tags
            // defined in the project and reports an error for any other.
            set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// There is no range check here; Unity reports an error when a layer outside 0 to 31 is
        /// set.
        /// </summary>
        public int layer { get; set; }

        // ---- activity ----

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf)
                    return false;
                Transform p = m_transform.m_parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        // Unity 4: get = activeSelf, set = SetActive.
        public bool active
        {
            get { return m_activeSelf; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value)
                return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            EngineHost.HierarchyActivityChanged(this, before);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed)
                return null;
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (componentType == typeof(Transform))
                return m_transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type r in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r != null && GetComponent(r) == null)
                        AddComponent(r);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            EngineHost.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && c is T)
                    list.Add((T)(object)c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T), false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                return null;
            Component c = GetComponent(type);
            if (c != null)
                return c;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                    return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, list);
            T[] result = new T[list.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = (T)(object)list[i];
            return result;
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in m_components)
            {
                if (!c.m_destroyed && type.IsInstanceOfType(c))
                    list.Add(c);
            }
            foreach (Transform child in m_transform.m_children.ToArray())
                child.gameObject.CollectInChildren(type, includeInactive, list);
        }

        // ---- Unity 4 component shortcuts ----

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // ---- messages ----

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.Send(this, methodName, value, true, options);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            Messages.Broadcast(this, methodName, null, false, options);
        }

        public void SendMessage(string methodName)
        {
            Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Messages.Send(this, methodName, null, false, options);
        }

        // ---- scene lookups (active objects only) ----

        public static GameObject Find(string name)
        {
            if (name == null)
                return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in EngineHost.LiveObjects())
                {
                    if (go.name == name && go.activeInHierarchy)
                        return go;
                }
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                    continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_parent;
                    if (t == null || t.gameObject.name != parts[i])
                    {
                        ok = false;
                        break;
                    }
                }
                if (ok && rooted && t.m_parent != null)
                    ok = false;
                if (ok)
                    return go;
            }
            return null;
        }
    }
}
