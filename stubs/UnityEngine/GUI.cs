// Stand-in for Unity's immediate-mode GUI (UnityEngine): what OnGUI draws is recorded per frame for the host,
// and a button returns true when the host has queued a click on its text; nothing is shown.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
        MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8
    }

    public class GUIStyleState
    {
        public Color textColor = new Color(0f, 0f, 0f, 1f);
        public Texture2D background;
    }

    public class GUIStyle
    {
        GUIStyleState m_normal = new GUIStyleState();
        GUIStyleState m_hover = new GUIStyleState();
        GUIStyleState m_active = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            if (other == null)
                return;
            name = other.name;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            m_normal.textColor = other.m_normal.textColor;
            m_normal.background = other.m_normal.background;
            m_hover.textColor = other.m_hover.textColor;
            m_active.textColor = other.m_active.textColor;
        }

        public string name = "";
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public bool richText = true;

        public GUIStyleState normal { get { return m_normal; } set { m_normal = value ?? new GUIStyleState(); } }
        public GUIStyleState hover { get { return m_hover; } set { m_hover = value ?? new GUIStyleState(); } }
        public GUIStyleState active { get { return m_active; } set { m_active = value ?? new GUIStyleState(); } }

        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";

        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
        public GUIContent(string text, string tooltip) { this.text = text ?? ""; this.tooltip = tooltip ?? ""; }

        public static GUIContent none { get { return new GUIContent(""); } }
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
        static int s_depth;

        public static Color color { get { return s_color; } set { s_color = value; } }
        public static Color contentColor { get { return s_contentColor; } set { s_contentColor = value; } }
        public static Color backgroundColor { get { return s_backgroundColor; } set { s_backgroundColor = value; } }
        public static bool enabled { get { return s_enabled; } set { s_enabled = value; } }
        public static int depth { get { return s_depth; } set { s_depth = value; } }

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

        // The texts of clicks queued and not yet consumed.
        public static List<string> PendingClicks
        {
            get
            {
                List<string> list = new List<string>();
                foreach (PendingClick c in s_clicks)
                    list.Add(c.text);
                return list;
            }
        }

        internal static void ResetState()
        {
            s_drawn.Clear();
            s_clicks.Clear();
            s_frame = -1;
            s_color = s_contentColor = s_backgroundColor = new Color(1f, 1f, 1f, 1f);
            s_enabled = true;
            s_depth = 0;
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
        public static void Label(Rect position, GUIContent content) { Record("Label", position, content != null ? content.text : "", null); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, content != null ? content.text : "", style); }

        public static void Box(Rect position, string text) { Record("Box", position, text, null); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, style); }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("DrawTexture", position, image != null ? image.name : "", null);
        }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", position, text, style);
            return TakeClick(text);
        }

        public static bool Button(Rect position, GUIContent content) { return Button(position, content != null ? content.text : "", null); }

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

        public static string TextField(Rect position, string text)
        {
            Record("TextField", position, text, null);
            return text;
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            Record("Toggle", position, text, null);
            return TakeClick(text) ? !value : value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Record("HorizontalSlider", position, value.ToString(System.Globalization.CultureInfo.InvariantCulture), null);
            return value;
        }
    }
}
