// Stand-in for Unity's IMGUI class GUI (engine not available here): draws are kept as the frame's text; Host.ClickGui presses a button.
using System.Text;

namespace UnityEngine
{
    public static class GUI
    {
        static GUISkin _skin;
        static StringBuilder text = new StringBuilder();
        internal static string clicked, clicking;

        public static GUISkin skin { get { return _skin ?? (_skin = new GUISkin()); } set { _skin = value; } }
        public static Color color = Color.white;

        internal static void BeginPass() { text.Clear(); clicking = clicked; clicked = null; }
        internal static string EndPass() { clicking = null; return text.ToString().TrimEnd(); }
        internal static void Reset() { _skin = null; color = Color.white; text.Clear(); clicked = clicking = null; }

        public static void Label(Rect position, string s, GUIStyle style) { text.AppendLine(s); }
        public static void Box(Rect position, string s) { text.AppendLine(s); }
        /// <summary>
        /// True when the caption matches the last Host.ClickGui, whatever the rectangle; Unity
        /// checks the mouse inside the rectangle.
        /// </summary>
        public static bool Button(Rect position, string s) { text.AppendLine("[" + s + "]"); return s == clicking; }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }
}
