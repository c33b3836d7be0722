// Stand-in for the game's Lua script manager (LuaScriptManager, global namespace): a Lua table's function calls go
// out to the UI layer as swf2D messages "<table>.<function>" with the arguments joined by char 1.
using System.Collections.Generic;

public class LuaScriptManager
{
    static readonly LuaScriptManager s_instance = new LuaScriptManager();
    readonly Dictionary<string, LuaTable> m_tables = new Dictionary<string, LuaTable>();

    public static LuaScriptManager instance
    {
        get { return s_instance; }
    }

    public LuaTable GetLuaTable(string name)
    {
        LuaTable t;
        if (!m_tables.TryGetValue(name, out t))
        {
            t = new LuaTable(name);
            m_tables[name] = t;
        }
        return t;
    }
}

public class LuaTable
{
    readonly string m_name;

    public LuaTable(string name)
    {
        m_name = name;
    }

    public void CallVoidFunction(string functionName, params object[] args)
    {
        string[] parts = new string[args != null ? args.Length : 0];
        for (int i = 0; i < parts.Length; i++)
            parts[i] = args[i] != null ? System.Convert.ToString(args[i], System.Globalization.CultureInfo.InvariantCulture) : "";
        swf2D.SendMessageToLua(m_name + "." + functionName, string.Join("\u0001", parts));
    }
}
