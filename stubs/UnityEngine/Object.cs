// Stand-in for Unity's Object (UnityEngine): name, instance id, fake null for destroyed objects, Instantiate, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextInstanceId = 1;

        string m_name = "";
        int m_instanceId;
        internal bool m_destroyed;

        public Object()
        {
            m_instanceId = s_nextInstanceId++;
        }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value ?? ""; }
        }

        internal void NewInstanceId()
        {
            m_instanceId = s_nextInstanceId++;
        }

        public override string ToString()
        {
            if (m_destroyed)
                return "null";
            return name + " (" + GetType().FullName + ")";
        }

        // Reference identity, except that a destroyed object equals null (as `obj.Equals(null)` is in Unity).
        public override bool Equals(object other)
        {
            if (other == null)
                return IsNull(this);
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        // Called on each clone made by Instantiate, after fields are copied and internal references remapped.
        protected internal virtual void OnCloned() { }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, false, Vector3.zero, new Quaternion(0f, 0f, 0f, 1f));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, false, Vector3.zero, new Quaternion(0f, 0f, 0f, 1f));
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            EngineHost.DestroyNow(obj, allowDestroyingAssets);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target))
                return;
            GameObject go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).gameObject;
            // This marks the root of the target's hierarchy even when the target sits under a
            // parent, while Unity's DontDestroyOnLoad only works for root GameObjects or
            // components on them.
            if (go != null)
                go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }

        // ---- Find ----

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in EngineHost.LiveObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                foreach (Component c in go.m_components)
                {
                    if (!c.m_destroyed && type.IsInstanceOfType(c))
                        result.Add(c);
                }
            }
            return result.ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] typed = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
                typed[i] = (T)all[i];
            return typed;
        }
    }

    // Instantiate's copy: a GameObject hierarchy with its components, internal references redirected to the clones.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        public static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component)
                srcGo = ((Component)original).gameObject;

            if (srcGo == null)
            {
                Object copy = (Object)ShallowCopy(original);
                copy.NewInstanceId();
                copy.m_destroyed = false;
                copy.name = original.name + "(Clone)";
                CopyCollections(copy, null);
                copy.OnCloned();
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> clones = new List<Component>();
            GameObject root = CloneHierarchy(srcGo, null, map, clones);
            root.name = srcGo.name + "(Clone)";
            Transform rt = root.transform;
            if (placed)
            {
                rt.localPosition = position;
                rt.localRotation = rotation;
            }
            else
            {
                rt.localPosition = srcGo.transform.position;
                rt.localRotation = srcGo.transform.rotation;
            }

            foreach (Component c in clones)
                CopyCollections(c, map);
            foreach (Component c in clones)
            {
                try { c.OnCloned(); }
                catch (Exception e) { Debug.LogException(e); }
            }

            EngineHost.ObjectReady(root);

            Object result;
            if (original is GameObject)
                result = root;
            else
                map.TryGetValue(original, out result);
            return result;
        }

        static GameObject CloneHierarchy(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> clones)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.m_activeSelf = src.m_activeSelf;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.CopyLocalPose(st);
            if (parent != null)
                dt.AttachTo(parent);

            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                    continue;
                Component copy = (Component)ShallowCopy(c);
                copy.NewInstanceId();
                copy.ResetForClone(dst);
                dst.m_components.Add(copy);
                map[c] = copy;
                clones.Add(copy);
            }
            foreach (Transform child in st.m_children.ToArray())
                CloneHierarchy(child.gameObject, dt, map, clones);
            return dst;
        }

        static object ShallowCopy(object o)
        {
            // This copies fields as MemberwiseClone does, and CopyCollections then gives the copy
            // its own arrays and List<T> fields only. So a field holding an object of a plain
            // serializable class stays shared with the original, unlike Unity's Instantiate, which
            // copies serialized fields through serialization and gives the clone its own such
            // objects.
            return s_memberwiseClone.Invoke(o, null);
        }

        static readonly MethodInfo s_memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static FieldInfo[] FieldsOf(Type t)
        {
            FieldInfo[] fields;
            if (s_fields.TryGetValue(t, out fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type k = t; k != null && k != typeof(Component) && k != typeof(Behaviour)
                && k != typeof(MonoBehaviour) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
            {
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    list.Add(f);
            }
            fields = list.ToArray();
            s_fields[t] = fields;
            return fields;
        }

        // Redirects references into the source hierarchy to their clones; gives arrays and lists their own copy.
        static void CopyCollections(object obj, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(obj.GetType()))
            {
                Type ft = f.FieldType;
                object value = f.GetValue(obj);
                if (value == null)
                    continue;
                if (value is Object)
                {
                    Object mapped;
                    if (map != null && map.TryGetValue((Object)value, out mapped))
                        f.SetValue(obj, mapped);
                }
                else if (ft.IsArray && value is Array)
                {
                    Array arr = (Array)((Array)value).Clone();
                    if (map != null && arr.Rank == 1 && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        for (int i = 0; i < arr.Length; i++)
                        {
                            Object e = arr.GetValue(i) as Object;
                            Object mapped;
                            if (!ReferenceEquals(e, null) && map.TryGetValue(e, out mapped))
                                arr.SetValue(mapped, i);
                        }
                    }
                    f.SetValue(obj, arr);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && value.GetType() == ft)
                {
                    IList src = (IList)value;
                    IList list = (IList)Activator.CreateInstance(ft, src.Count);
                    bool isObj = typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]);
                    foreach (object e in src)
                    {
                        object v = e;
                        Object mapped;
                        if (isObj && map != null && !ReferenceEquals(e, null) && map.TryGetValue((Object)e, out mapped))
                            v = mapped;
                        list.Add(v);
                    }
                    f.SetValue(obj, list);
                }
            }
        }
    }
}
