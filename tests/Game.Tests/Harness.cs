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
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            if (type.TypeInitializer != null && !Array.Exists(type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), f => f.IsInitOnly))
            {
                // Invoking a type initializer through reflection does not run it again once it has run, so it is
                // called from IL.
                var rerun = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
                var il = rerun.GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }
    }
}
