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
    public readonly StringWriter Out = new StringWriter();

    public Harness()
    {
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        ResetStatics(typeof(LuaMessageMgr).Assembly);
        GameHost.Boot(Out, () =>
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
    /// Sets every static field of the project's classes back to its start value (static initializers run again),
    /// so that each test boots a fresh process state.
    /// </summary>
    static unsafe void ResetStatics(Assembly assembly)
    {
        foreach (Type type in assembly.GetTypes())
        {
            if (type.ContainsGenericParameters)
                continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
            if (type.TypeInitializer != null)
                ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
    }
}
