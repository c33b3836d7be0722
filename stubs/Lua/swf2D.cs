// Stand-in for the game's Lua/Flash UI layer outlet (swf2D, global namespace): messages from C# to the UI layer
// are handed to the host, which prints or records them.
using System;

public static class swf2D
{
    // Whether the 3D scene is drawn into the 2D (Flash) layer; the battle camera switches it off while it moves.
    public static bool is3DTo2DEnable = true;

    // The host hears every message sent to the UI layer here.
    public static event Action<string, string> MessageToLua;

    public static void SendMessageToLua(string cmd, string arg)
    {
        Action<string, string> handler = MessageToLua;
        if (handler != null)
            handler(cmd, arg);
    }
}
