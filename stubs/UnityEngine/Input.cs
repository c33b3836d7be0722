// Stand-in for Unity's Input (UnityEngine): key presses; nothing is read from a
// device (the game takes its touches from SwfInput).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static int s_keyFrame = -1;

        // Edges (down/up) last for the first frame that looks at them.
        static void ExpireEdges()
        {
            int frame = Time.frameCount;
            if (s_keyFrame == -1)
            {
                s_keyFrame = frame;
                return;
            }
            if (frame != s_keyFrame)
            {
                s_down.Clear();
                s_keyFrame = frame;
            }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            ExpireEdges();
            return s_down.Contains(key);
        }

        internal static void Reset()
        {
            s_down.Clear();
            s_keyFrame = -1;
        }
    }
}
