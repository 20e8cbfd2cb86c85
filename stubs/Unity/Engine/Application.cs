/*
 * Stands in for Application (language and reachability from settings, OpenURL printed) and
 * Input (the mouse, set by the player with Input.SetMouse, in root canvas space).
 */
using System;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        Japanese
    }

    public enum NetworkReachability
    {
        NotReachable,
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

        // Stand-in only: turns the device's network on or off.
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

    public static class Input
    {
        private static Vector2 position;
        private static bool pressed, wasPressed;

        // Stand-in only: moves the pointer; the pressed state counts from the next frame on.
        public static void SetMouse(Vector2 mousePosition, bool isPressed)
        {
            position = mousePosition;
            pressed = isPressed;
        }

        internal static void BeginFrame()
        {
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
    }
}
