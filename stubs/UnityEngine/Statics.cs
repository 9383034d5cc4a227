// Plain stand-in of the Unity engine: Time, Random, Debug, Application, Screen, SystemInfo, Input, Handheld and their enums.
using System;
using System.IO;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void ResetClock()
        {
            deltaTime = time = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        public static void InitState(int seed) => s_Rng = new System.Random(seed);
        public static float value => (float)s_Rng.NextDouble();
        /// <summary>
        /// Range never returns max here, since NextDouble stays below 1. Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
    }

    public static class Debug
    {
        /// <summary>
        /// Nothing is written unless Engine.LogToConsole is set, whereas Unity always records the
        /// log.
        /// </summary>
        static void Write(TextWriter w, string prefix, object message) { if (Engine.LogToConsole) w.WriteLine(prefix + (message ?? "Null")); }
        public static void Log(object message) => Write(Console.Out, "", message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(Console.Error, "Warning: ", message);
        public static void LogError(object message) => Write(Console.Error, "Error: ", message);
        public static void LogException(Exception exception) => Write(Console.Error, "Exception: ", exception);
    }

    public static class Application
    {
        public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
        public static SystemLanguage systemLanguage => Engine.Language;
        public static RuntimePlatform platform => Engine.Platform;
        public static void OpenURL(string url) => Engine.OpenedUrls.Add(url);
        public static void Quit() => Engine.QuitRequested = true;
        [Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }

    public static class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
        /// <summary>
        /// This is a fixed 320 here. Unity reports the device's own dpi.
        /// </summary>
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        public static string deviceModel => "StandIn Device";
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.KeysDown.Contains(key);
    }

    public static class Handheld
    {
        /// <summary>
        /// This does nothing here. On Unity handhelds it vibrates the device.
        /// </summary>
        public static void Vibrate() { }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

    public enum SystemLanguage { English = 10, Korean = 23 }
}
