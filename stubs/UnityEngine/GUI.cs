// Stand-in for Unity's immediate-mode GUI (UnityEngine): what OnGUI draws is recorded per frame for the host,
// and a button returns true when the host has queued a click on its text; nothing is shown.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = new Color(0f, 0f, 0f, 1f);
    }

    public class GUIStyle
    {
        GUIStyleState m_normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        public int fontSize;

        public GUIStyleState normal { get { return m_normal; } set { m_normal = value ?? new GUIStyleState(); } }
    }

    public static class GUI
    {
        // Host-readable record (not Unity): one control drawn by OnGUI.
        public struct Drawn
        {
            public string kind;       // "Label", "Box", "Button", "RepeatButton", "Toolbar", "DrawTexture"
            public Rect position;
            public string text;       // for a Toolbar: its texts joined with '|'
            public GUIStyle style;

            public override string ToString()
            {
                return kind + " '" + text + "' at " + position;
            }
        }

        class PendingClick
        {
            public string text;
            public int seenFrame = -1;     // the first frame whose GUI calls saw it
        }

        static readonly List<Drawn> s_drawn = new List<Drawn>();
        static readonly List<PendingClick> s_clicks = new List<PendingClick>();
        static int s_frame = -1;
        static Color s_color = new Color(1f, 1f, 1f, 1f);
        static Color s_contentColor = new Color(1f, 1f, 1f, 1f);
        static Color s_backgroundColor = new Color(1f, 1f, 1f, 1f);
        static bool s_enabled = true;

        // Host API (not Unity): the controls drawn by OnGUI in the current (or last) frame that drew any.
        public static List<Drawn> DrawnThisFrame
        {
            get { return new List<Drawn>(s_drawn); }
        }

        // Host API (not Unity): the next Button/RepeatButton drawn with this text returns true (a Toolbar entry
        // with this text is selected). The click is dropped if the next frame's OnGUI draws no such control.
        public static void Click(string text)
        {
            s_clicks.Add(new PendingClick { text = text ?? "" });
        }

        internal static void ResetState()
        {
            s_drawn.Clear();
            s_clicks.Clear();
            s_frame = -1;
            s_color = s_contentColor = s_backgroundColor = new Color(1f, 1f, 1f, 1f);
            s_enabled = true;
        }

        // A new frame's first GUI call: clear the record, drop clicks that a whole earlier GUI frame did not use.
        static void BeginCall()
        {
            int frame = Time.frameCount;
            if (frame == s_frame)
                return;
            s_frame = frame;
            s_drawn.Clear();
            s_clicks.RemoveAll(c => c.seenFrame != -1 && c.seenFrame != frame);
            foreach (PendingClick c in s_clicks)
            {
                if (c.seenFrame == -1)
                    c.seenFrame = frame;
            }
        }

        static void Record(string kind, Rect position, string text, GUIStyle style)
        {
            BeginCall();
            s_drawn.Add(new Drawn { kind = kind, position = position, text = text ?? "", style = style });
        }

        static bool TakeClick(string text)
        {
            if (!s_enabled)
                return false;
            for (int i = 0; i < s_clicks.Count; i++)
            {
                if (s_clicks[i].text == (text ?? ""))
                {
                    s_clicks.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public static void Label(Rect position, string text) { Record("Label", position, text, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, style); }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", position, text, style);
            return TakeClick(text);
        }

        // A held button is true each frame it is held; a queued click holds it for one frame.
        public static bool RepeatButton(Rect position, string text) { return RepeatButton(position, text, null); }

        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            Record("RepeatButton", position, text, style);
            return TakeClick(text);
        }

        public static int Toolbar(Rect position, int selected, string[] texts)
        {
            return Toolbar(position, selected, texts, null);
        }

        public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
        {
            texts = texts ?? new string[0];
            Record("Toolbar", position, string.Join("|", texts), style);
            for (int i = 0; i < texts.Length; i++)
            {
                if (TakeClick(texts[i]))
                    return i;
            }
            return selected;
        }
    }
}
