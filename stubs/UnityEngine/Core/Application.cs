// Stand-in for Unity's Application, Screen and Debug (engine not available here).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static string identifier = "com.example.hop";
        /// <summary>
        /// Only prints the URL; Unity hands it to the platform's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void Quit() { Host.Quit(); }
        internal static void Reset() { platform = RuntimePlatform.WindowsPlayer; systemLanguage = SystemLanguage.English; targetFrameRate = -1; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        internal static void Reset() { width = 1080; height = 1920; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
