// Stand-in for Unity's Input (UnityEngine): keys, mouse and touches that the host sets; nothing is read from a
// device (the game takes its touches from SwfInput).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static int s_keyFrame = -1;
        static Vector3 s_mousePosition;

        public static bool multiTouchEnabled { get; set; }

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static bool anyKey
        {
            get { return s_held.Count > 0; }
        }

        // Host API (not Unity): press or release a key; GetKeyDown/GetKeyUp see it during the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            ExpireEdges();
            if (down)
            {
                if (s_held.Add(key))
                    s_down.Add(key);
            }
            else if (s_held.Remove(key))
                s_up.Add(key);
            s_keyFrame = -1;
        }

        // Host API (not Unity): where the mouse is, in screen pixels.
        public static void SetMousePosition(Vector3 position)
        {
            s_mousePosition = position;
        }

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
                s_up.Clear();
                s_keyFrame = frame;
            }
        }

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            ExpireEdges();
            return s_down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            ExpireEdges();
            return s_up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static Touch GetTouch(int index)
        {
            throw new System.IndexOutOfRangeException("Index out of bounds.");
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_down.Clear();
            s_up.Clear();
            s_keyFrame = -1;
            s_mousePosition = Vector3.zero;
        }
    }
}
