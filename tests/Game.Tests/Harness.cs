using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the program as the example does, with the project's static state fresh, and records what it logs and
/// what it sends to the Lua layer.
/// </summary>
public class Harness
{
    public readonly List<string> Logs = new List<string>();
    public readonly List<string> ToLua = new List<string>();

    public Harness()
    {
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        ResetStatics(typeof(LuaMessageMgr).Assembly);
        GameHost.Boot(TextWriter.Null, () =>
        {
            EngineHost.LogWritten += (type, msg) => Logs.Add(type + ": " + msg);
            swf2D.MessageToLua += (cmd, arg) => ToLua.Add(cmd + " " + arg);
        });
    }

    public Harness Do(params string[] lines)
    {
        foreach (string line in lines)
            GameHost.Handle(line);
        return this;
    }

    public bool Logged(string part)
    {
        return Logs.Exists(l => l.Contains(part));
    }

    public bool Sent(string start)
    {
        return ToLua.Exists(m => m.StartsWith(start));
    }

    /// <summary>
    /// Sets every static field of the project's classes back to its start value, so that each test boots a fresh
    /// process state.
    /// </summary>
    static readonly Dictionary<FieldInfo, object> s_startValues = new Dictionary<FieldInfo, object>();

    static void ResetStatics(Assembly assembly)
    {
        foreach (Type type in assembly.GetTypes())
        {
            if (type.ContainsGenericParameters)
                continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsLiteral)
                    continue;
                if (field.IsInitOnly)
                {
                    System.Collections.IDictionary dict = field.GetValue(null) as System.Collections.IDictionary;
                    if (dict != null)
                        dict.Clear();
                    continue;
                }
                // A value or string keeps the value it first had (its initializer); the type initializer cannot be re-run.
                object start;
                if (!s_startValues.TryGetValue(field, out start))
                    s_startValues[field] = start = field.FieldType.IsValueType || field.FieldType == typeof(string) ? field.GetValue(null) : null;
                field.SetValue(null, start);
            }
            if (type.TypeInitializer != null && !Array.Exists(type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), f => f.IsInitOnly))
                type.TypeInitializer.Invoke(null, null);
        }
    }
}
