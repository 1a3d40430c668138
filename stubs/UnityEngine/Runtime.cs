// Stand-in for Unity's runtime services: Time, Debug, Application, Screen, QualitySettings, SystemInfo and Input with the touches the host sends.
using System;
using System.Globalization;

namespace UnityEngine
{
    public static class Time
    {
        internal static float scaledTime, unscaled, frameDelta = 1f / 60f;
        internal static bool inFixedStep;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta * timeScale;
        public static float unscaledDeltaTime => frameDelta;
        public static float time => scaledTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("[log] " + message);

        public static void LogWarning(object message) => Engine.Print("[warning] " + message);

        public static void LogError(object message)
        {
            Engine.errorCount++;
            Engine.Print("[error] " + message);
        }
    }

    public enum SystemLanguage
    {
        Basque,
        Catalan,
        English,
        Spanish,
        Unknown
    }

    public static class Application
    {
        public static string version => Engine.Settings.Version;

        public static string persistentDataPath => Engine.Settings.DataDir;

        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "es": return SystemLanguage.Spanish;
                    case "ca": return SystemLanguage.Catalan;
                    case "eu": return SystemLanguage.Basque;
                    case "en": case "iv": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url) => Engine.Print("[url] " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub. Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the machine name in this stub. Unity takes the identifier from the device's
        /// hardware or system.
        /// </summary>
        public static string deviceUniqueIdentifier => "device-" + Environment.MachineName.ToLowerInvariant();
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Escape = 27,
        O = 111,
        P = 112,
        R = 114,
        Joystick1Button0 = 350,
        Joystick1Button1 = 351,
        Joystick1Button4 = 354,
        Joystick1Button5 = 355
    }

    public enum TouchPhase
    {
        Began,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.input.Held(key);

        public static bool GetKeyDown(KeyCode key) => Engine.input.Down(key);

        public static int touchCount => Engine.input.touches.Length;

        public static Touch[] touches => (Touch[])Engine.input.touches.Clone();
    }
}
