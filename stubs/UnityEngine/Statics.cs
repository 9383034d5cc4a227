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
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void ResetClock()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();
        public static void InitState(int seed) => s_Rng = new System.Random(seed);
        public static float value => (float)s_Rng.NextDouble();
        public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : s_Rng.Next(min, max);
    }

    public static class Debug
    {
        static void Write(TextWriter w, string prefix, object message) { if (Engine.LogToConsole) w.WriteLine(prefix + (message ?? "Null")); }
        public static void Log(object message) => Write(Console.Out, "", message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Write(Console.Error, "Warning: ", message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Write(Console.Error, "Error: ", message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Write(Console.Error, "Exception: ", exception);
    }

    public static class Application
    {
        public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
        public static SystemLanguage systemLanguage => Engine.Language;
        public static RuntimePlatform platform => Engine.Platform;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static void OpenURL(string url) => Engine.OpenedUrls.Add(url);
        public static void Quit() => Engine.QuitRequested = true;
        [Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        [Obsolete("Use SceneManager.LoadScene")] public static void LoadLevel(int index) => SceneManager.LoadScene(index);
    }

    public static class Screen
    {
        public static int width => Engine.ScreenWidth;
        public static int height => Engine.ScreenHeight;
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
        public static string deviceUniqueIdentifier => "standin-device-0001";
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.KeysDown.Contains(key);
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }
}
