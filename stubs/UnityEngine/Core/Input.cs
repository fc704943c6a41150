// Stand-in for Unity's Input (engine not available here): keys and mouse fed by Host.PressKey / Host.Tap.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static List<string> queuedKeys = new List<string>();
        internal static Vector3? queuedTap;
        static HashSet<string> down = new HashSet<string>(), up = new HashSet<string>();
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        internal static void NextFrame()
        {
            up = down;
            down = new HashSet<string>(queuedKeys);
            queuedKeys.Clear();
            mouseDown = queuedTap.HasValue;
            if (mouseDown) mousePosition = queuedTap.Value;
            queuedTap = null;
        }

        internal static void Reset() { queuedKeys.Clear(); queuedTap = null; down.Clear(); up.Clear(); mouseDown = false; mousePosition = default; }

        static string Name(KeyCode key)
        {
            string s = key.ToString().ToLowerInvariant();
            return s.EndsWith("arrow") ? s.Substring(0, s.Length - 5) : s.StartsWith("alpha") ? s.Substring(5) : s;
        }

        /// <summary>
        /// An unknown key name just gives false here, whereas Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(Name(key)); }
        /// <summary>
        /// Only button 0 can ever read as held; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
    }
}
