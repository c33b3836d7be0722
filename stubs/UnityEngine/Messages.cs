// Stand-in for Unity's script message dispatch (UnityEngine): finds message methods by reflection (cached per type,
// private ones and base-class ones included), calls them, and logs an exception as Unity does, without stopping the loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static readonly object[] s_noArgs = new object[0];

        // All methods with this name, most-derived declaration first (an override or a hiding method wins).
        internal static MethodInfo[] Find(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_cache[type] = byName;
            }
            MethodInfo[] found;
            if (byName.TryGetValue(name, out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            HashSet<int> arities = new HashSet<int>();
            List<string> signatures = new List<string>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                        continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length > 1)
                        continue;
                    string sig = ps.Length == 0 ? "" : ps[0].ParameterType.FullName;
                    if (signatures.Contains(sig))
                        continue;
                    signatures.Add(sig);
                    list.Add(m);
                }
            }
            found = list.ToArray();
            byName[name] = found;
            return found;
        }

        static MethodInfo FindNoArg(Type type, string name)
        {
            foreach (MethodInfo m in Find(type, name))
            {
                if (m.GetParameters().Length == 0)
                    return m;
            }
            return null;
        }

        static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // A player-loop message (Awake, Start, Update...): the parameterless method, if the script has one.
        // Start may be a coroutine.
        internal static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindNoArg(mb.GetType(), name);
            if (m == null)
                return;
            object result = Invoke(m, mb, s_noArgs);
            if (result is IEnumerator && name == "Start")
                CoroutineRunner.Start(mb, (IEnumerator)result, null);
        }

        // Chooses the overload that takes the value (or none); returns false if the script has no such method.
        static bool Deliver(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            MethodInfo[] ms = Find(mb.GetType(), name);
            if (ms.Length == 0)
                return false;
            MethodInfo chosen = null;
            object[] args = s_noArgs;
            if (hasValue)
            {
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && Accepts(ps[0].ParameterType, value))
                    {
                        chosen = m;
                        args = new object[] { value };
                        break;
                    }
                }
            }
            if (chosen == null)
            {
                foreach (MethodInfo m in ms)
                {
                    if (m.GetParameters().Length == 0)
                    {
                        chosen = m;
                        break;
                    }
                }
            }
            if (chosen == null && !hasValue)
            {
                Type pt = ms[0].GetParameters()[0].ParameterType;
                chosen = ms[0];
                args = new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
            }
            if (chosen == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name
                    + ": calling function " + name + " with a " + (value == null ? "null" : value.GetType().Name) + " parameter that it does not take.");
                return true;
            }
            object result = Invoke(chosen, mb, args);
            if (result is IEnumerator && mb.gameObject.activeInHierarchy)
                CoroutineRunner.Start(mb, (IEnumerator)result, null);
            return true;
        }

        static bool Accepts(Type pt, object value)
        {
            if (value == null)
                return !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null;
            return pt.IsInstanceOfType(value);
        }

        static bool SendTo(GameObject go, string name, object value, bool hasValue)
        {
            bool received = false;
            if (go == null || !go.activeInHierarchy)
                return false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || c.m_destroyed)
                    continue;
                if (Deliver(mb, name, value, hasValue))
                    received = true;
            }
            return received;
        }

        static void NoReceiver(string name, SendMessageOptions options)
        {
            if (options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!SendTo(go, name, value, hasValue))
                NoReceiver(name, options);
        }

        internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (!BroadcastTo(go, name, value, hasValue))
                NoReceiver(name, options);
        }

        static bool BroadcastTo(GameObject go, string name, object value, bool hasValue)
        {
            bool received = SendTo(go, name, value, hasValue);
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (BroadcastTo(child.gameObject, name, value, hasValue))
                    received = true;
            }
            return received;
        }

        // StartCoroutine(string[, value]): calls the IEnumerator method of that name and returns its routine.
        internal static IEnumerator CreateRoutine(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            MethodInfo chosen = null;
            object[] args = s_noArgs;
            foreach (MethodInfo m in Find(mb.GetType(), name))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    continue;
                ParameterInfo[] ps = m.GetParameters();
                if (hasValue && ps.Length == 1 && Accepts(ps[0].ParameterType, value))
                {
                    chosen = m;
                    args = new object[] { value };
                    break;
                }
                if (ps.Length == 0 && chosen == null)
                    chosen = m;
            }
            if (chosen == null)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return Invoke(chosen, mb, args) as IEnumerator;
        }
    }
}
