/*
 * Stands in for UnityEngine.Application (an Android player: language from UNITY_SYSTEM_LANGUAGE,
 * reachability settable by the stand-in-only SetInternetReachable, OpenURL printed) and
 * UnityEngine.Input (the mouse, set by the player through the stand-in-only Input.SetMouse;
 * positions are in root canvas space, origin at its centre), and UnityEngine.Screen (the size of
 * that space, 720x1280).
 */
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static bool reachable = true;

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                var setting = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                return Enum.TryParse(setting, true, out language) ? language : SystemLanguage.English;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return reachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        /// <summary>Stand-in only: turns the device's network on or off.</summary>
        public static void SetInternetReachable(bool value)
        {
            reachable = value;
        }

        public static string bundleIdentifier
        {
            get { return "com.example.oneline"; }
        }

        public static void OpenURL(string url)
        {
            StandInLog.Write("app", "OpenURL " + url);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public static class Input
    {
        private static Vector2 position;
        private static bool pressed, wasPressed, down, up;

        /// <summary>Stand-in only: moves the pointer; the pressed state counts from the next frame on.</summary>
        public static void SetMouse(Vector2 mousePosition, bool isPressed)
        {
            position = mousePosition;
            pressed = isPressed;
        }

        internal static void BeginFrame()
        {
            down = pressed && !wasPressed;
            up = !pressed && wasPressed;
            wasPressed = pressed;
        }

        public static Vector3 mousePosition
        {
            get { return position; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && wasPressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }
}
