// Stand-in for Unity's Screen (UnityEngine): the window size, set by the host; nothing is shown.
namespace UnityEngine
{
    public static class Screen
    {
        internal const int DefaultWidth = 1280;
        internal const int DefaultHeight = 720;

        static int s_width = DefaultWidth;
        static int s_height = DefaultHeight;

        public static int width
        {
            get { return s_width; }
        }

        public static int height
        {
            get { return s_height; }
        }

        internal static void Reset()
        {
            s_width = DefaultWidth;
            s_height = DefaultHeight;
        }
    }

    // Host API (not Unity): puts the rendering and media side of the stand-in (screen, GUI, shader keywords,
    // render settings, asset bundles, movies, input, the Lua layer's touches) back to its start state.
    public static class RenderHost
    {
        public static void Reset()
        {
            Screen.Reset();
            GUI.ResetState();
            Shader.ResetGlobals();
            RenderSettings.Reset();
            RenderTexture.active = null;
            AssetBundle.ResetRegistry();
            Caching.Reset();
            Handheld.Reset();
            Input.Reset();
            AudioListener.Reset();
            SwfInputReset();
        }

        // SwfInput lives in the global namespace, in the same assembly.
        static void SwfInputReset()
        {
            global::SwfInput.Clear();
            global::swf2D.is3DTo2DEnable = true;
        }
    }
}
