// Stands in for Unity's Application, SystemInfo, Screen, Time, Debug and Random on the headless player (an Android build stand-in).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static string dataPath { get { return Engine.DataPath; } }
        public static string persistentDataPath { get { return Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsPath)); } }
        public static string streamingAssetsPath { get { return Path.Combine(Engine.DataPath, "StreamingAssets"); } }
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string version = "1.0";
        /// <summary>
        /// Always ChineseSimplified here, while Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
        /// <summary>
        /// Does nothing, so the host keeps running, whereas in a Unity player Quit closes the
        /// application.
        /// </summary>
        public static void Quit() { }
    }

    public static class SystemInfo
    {
        internal static string id;

        // A stable id kept in a file beside the prefs, created once.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                string f = Engine.PrefsPath + ".deviceid";
                if (File.Exists(f)) id = File.ReadAllText(f).Trim();
                if (string.IsNullOrEmpty(id))
                {
                    id = Guid.NewGuid().ToString("N");
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(f)));
                    File.WriteAllText(f, id);
                }
                return id;
            }
        }
        public static string deviceModel { get { return "Headless"; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 750 by 1334, unlike Unity, where width and height follow the actual window or
        /// display.
        /// </summary>
        public static int width { get { return 750; } }
        public static int height { get { return 1334; } }
        public static int sleepTimeout;
    }

    // One step is 0.02 s: deltaTime and time scale with timeScale, realtimeSinceStartup does not.
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return 0.02f * Engine.timeScale; } }
        public static float unscaledDeltaTime { get { return 0.02f; } }
        /// <summary>
        /// Writes are ignored and the value stays 0.02, whereas Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } set { } }
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
        public static float unscaledTime { get { return (float)Engine.realtime; } }
        public static int frameCount { get { return Engine.frame; } }
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.LogHandler?.Invoke(message == null ? "Null" : message.ToString()); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        /// <summary>
        /// Warnings and errors reach the log handler as plain text with a prefix, not as separate
        /// log types as in Unity.
        /// </summary>
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogException(Exception e) { Engine.Report(e); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
        Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
        Hugarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
        Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
        Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
        ChineseTraditional = 41, Unknown = 42, Hungarian = 18
    }
}
