// Stand-in for UnityEngine (Unity engine API): Application, Screen, Debug, Time, SystemInfo, Handheld.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static event Action quitting;

        // Reported to the host; OnApplicationQuit goes to every live behaviour.
        public static void Quit()
        {
            // Unlike Unity, the process keeps running; only the messages and the quitting event
            // are delivered.
            Console.Out.WriteLine("Application.Quit");
            foreach (MonoBehaviour b in Engine.behaviours.ToArray())
                if (!b.destroyed && b.gameObject.inScene) Engine.Call(b, "OnApplicationQuit");
            try { quitting?.Invoke(); }
            catch (Exception e) { Engine.LogException(e); }
        }

        public static void OpenURL(string url) => Console.Out.WriteLine("Application.OpenURL " + url);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10,
        Android = 11, LinuxPlayer = 13, WP8Player = 20, BlackBerryPlayer = 22, TizenPlayer = 23
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        static Screen() => Reset();

        // SCREEN_SIZE=WIDTHxHEIGHT, read at start and at each engine reset; 1024x682 when unset.
        internal static void Reset()
        {
            string[] size = (Environment.GetEnvironmentVariable("SCREEN_SIZE") ?? "1024x682").Split('x');
            width = int.Parse(size[0]);
            height = int.Parse(size[1]);
        }

        /// <summary>
        /// The fullscreen argument is ignored and the new size applies at once, where Unity
        /// switches when the frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine(message);
    }

    // Game time: advances 1/30 s per Engine.RunFrame.
    public static class Time
    {
        public static float deltaTime => 1f / 30;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class SystemInfo
    {
        // Stable per machine and user: SHA1 of both, 40 lowercase hex chars.
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName))).ToLowerInvariant();
        /// <summary>
        /// A fixed value, where Unity reports the device's actual model.
        /// </summary>
        public static string deviceModel => "PC";
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.Out.WriteLine("Handheld.Vibrate");
    }
}
