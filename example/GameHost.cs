using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the host's part, as Unity and the Lua UI layer would: registers the scenes and prefabs that the code asks
/// for, boots Game_01_test_start, hands typed messages to LuaMessageMgr and runs the frames.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Boot replaces this writer, so printing and dumps after a boot go to the writer passed in.
    /// </summary>
    public static TextWriter Out = Console.Out;

    /// <summary>
    /// Where the example's data files lie (rendersetting files, map data, camera settings).
    /// </summary>
    public static string DataDir
    {
        get { return Path.Combine(AppContext.BaseDirectory, "data"); }
    }

    /// <summary>
    /// Boots a fresh engine; listen, if given, is called once the engine is fresh, before the first scene loads.
    /// </summary>
    public static void Boot(TextWriter output, Action listen = null)
    {
        // Out is set before anything else so output from the reset, the listener and the first
        // scene goes to the new writer. Reset runs before listen, so the listener hooks into the
        // fresh engine.
        Out = output;
        EngineHost.Reset();
        if (listen != null)
            listen();
        EngineHost.ResourceDir = DataDir;
        // Removing the handler before adding it keeps exactly one subscription when Boot runs more
        // than once; removing a handler that was never added does nothing.
        swf2D.MessageToLua -= PrintMessage;
        swf2D.MessageToLua += PrintMessage;
        Scenes.Register();
        Application.LoadLevel("Game_01_test_start");
        EngineHost.Frame();
    }

    static void PrintMessage(string cmd, string arg)
    {
        Out.WriteLine("ToLua: " + cmd + " " + (arg ?? "").Replace("\u0001", "\\1"));
    }

    public static void Handle(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are skipped, so the input can carry comments.
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        // Runs of spaces collapse because empty entries are dropped; the line is non-empty after
        // Trim, so words[0] always exists.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case ":frames":
                    EngineHost.RunFrames(int.Parse(words[1]));
                    return;
                case ":touch":
                    Touches.Touch(F(words[1]), F(words[2]));
                    return;
                case ":drag":
                    // The optional sixth word defaults to 10; for example ":drag 0 0 100 50" calls
                    // Drag(0, 0, 100, 50, 10). :pinch below does the same.
                    Touches.Drag(F(words[1]), F(words[2]), F(words[3]), F(words[4]), words.Length > 5 ? int.Parse(words[5]) : 10);
                    return;
                case ":pinch":
                    Touches.Pinch(F(words[1]), F(words[2]), F(words[3]), F(words[4]), words.Length > 5 ? int.Parse(words[5]) : 10);
                    return;
                case ":release":
                    Touches.Release();
                    return;
                case ":call":
                    Call(words);
                    return;
                case ":show":
                    // :show and :click take the rest of the line, so names containing spaces work,
                    // unlike :call, which splits into words.
                    Show(line.Substring(words[0].Length).Trim());
                    return;
                case ":gui":
                    foreach (GUI.Drawn drawn in GUI.DrawnThisFrame)
                        Out.WriteLine(drawn);
                    return;
                case ":click":
                    GUI.Click(line.Substring(words[0].Length).Trim());
                    return;
            }
            // The raw line is split here rather than words, so spacing inside the argument
            // survives: "login a  b" gives command "login" and argument "a  b".
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string arg = space < 0 ? "" : line.Substring(space + 1);
            LuaMessageMgr.ReceiveMessage(cmd, arg.Replace("\\1", "\u0001"));
        }
        catch (Exception e)
        {
            // A bad line, such as a missing argument or a number that won't parse, is logged and
            // the next line still runs.
            Debug.LogException(e);
        }
    }

    static float F(string s)
    {
        // The invariant culture makes "1.5" parse the same under any system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A typed argument of :call: a whole number is an int, a number with a point a float, true/false a bool,
    /// @name the GameObject of that name, anything else a string.
    /// </summary>
    public static object ParseArg(string s)
    {
        // An argument such as @Loading yields whatever GameObject.Find returns for Loading, which
        // is null when no such object exists.
        if (s.StartsWith("@"))
            return GameObject.Find(s.Substring(1));
        int i;
        float f;
        bool b;
        // The order of the checks decides the type: "3" is an int, "3.0" a float, and "1e5" a
        // string, because it is not an integer and has no point. bool.TryParse ignores case, so
        // "True" is a bool.
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            return i;
        if (s.Contains(".") && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            return f;
        if (bool.TryParse(s, out b))
            return b;
        return s;
    }

    /// <summary>
    /// The words are :call, the object name, the script name, the function name, then any
    /// arguments.
    /// </summary>
    static void Call(string[] words)
    {
        GameObject go = GameObject.Find(words[1]);
        if (go == null)
        {
            Debug.LogError("No object " + words[1]);
            return;
        }
        LuaMono mono = Common.GetLuaMonoComp(go, words[2]);
        if (mono == null)
        {
            Debug.LogError("No script " + words[2] + " on " + words[1]);
            return;
        }
        // Arguments start at the fifth word, so ":call Obj Script Func" passes an empty array.
        object[] args = new object[words.Length - 4];
        for (int i = 4; i < words.Length; i++)
            args[i - 4] = ParseArg(words[i]);
        // The return value is printed only when the script's function list has that name;
        // otherwise the function is called as void.
        if (mono.m_script != null && mono.m_script.m_funcList.ContainsKey(words[3]))
            Out.WriteLine(words[3] + " returned " + mono.CallFunction(words[3], args));
        else
            mono.CallVoidFunction(words[3], args);
    }

    static void Show(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Out.WriteLine("No object " + name);
            return;
        }
        Transform t = go.transform;
        string text = go.name + " position " + t.position + " rotation " + t.eulerAngles + " scale " + t.lossyScale
            + " active " + go.activeInHierarchy + " layer " + go.layer;
        Camera cam = go.GetComponent<Camera>();
        if (cam != null)
            text += " fov " + cam.fieldOfView.ToString(CultureInfo.InvariantCulture) + " cullingMask " + cam.cullingMask;
        foreach (AudioSource source in go.GetComponents<AudioSource>())
            text += " | clip " + (source.clip != null ? source.clip.name : "none") + " playing " + source.isPlaying + " loop " + source.loop
                + " volume " + source.volume.ToString(CultureInfo.InvariantCulture);
        Out.WriteLine(text);
    }
}
