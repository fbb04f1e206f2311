// Stand-in for Unity's engine: Application, Debug (logging to standard output), Screen, Input, Resources.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug log while logging is enabled.</summary>
        public static event LogCallback logMessageReceived;

        // Stand-in addition: settable, the player sets them.
        public static string streamingAssetsPath { get; set; } = "StreamingAssets";
        public static string persistentDataPath { get; set; } = "PersistentData";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Stand-in addition: set by Quit; the player stops running frames.</summary>
        public static bool quitRequested;
        public static void Quit() => quitRequested = true;

        internal static void Raise(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);

        /// <summary>The paths stay as the player set them; the platform goes back to LinuxPlayer.</summary>
        internal static void ResetState()
        {
            logMessageReceived = null;
            quitRequested = false;
            platform = RuntimePlatform.LinuxPlayer;
        }
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    /// <summary>Each log is one line on standard output (errors and exceptions marked).</summary>
    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        static void Write(string prefix, string message, string stackTrace, LogType type)
        {
            if (!unityLogger.logEnabled) return;
            Console.Out.WriteLine(prefix + message);
            Application.Raise(message, stackTrace, type);
        }

        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Write("", Text(message), "", LogType.Log);
        public static void LogWarning(object message) => Write("Warning: ", Text(message), "", LogType.Warning);
        public static void LogError(object message) => Write("Error: ", Text(message), "", LogType.Error);
        public static void LogException(Exception exception)
            => Write("Exception: ", exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        // Stand-in addition: width and height are settable.
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        internal static void ResetState()
        {
            width = 1920;
            height = 1080;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Resources
    {
        /// <summary>Nothing is held that could be unloaded: the operation is done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
    }
}
