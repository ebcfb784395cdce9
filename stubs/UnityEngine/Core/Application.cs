// Stand-in for UnityEngine's Application (no Unity here): the PC (Steam) build's platform, a data folder that tests can move, Quit/OpenURL recorded for the host.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug message.</summary>
        public static event LogCallback logMessageReceived;

        /// <summary>The last URL OpenURL was given (no browser is opened).</summary>
        public static string lastOpenedUrl;

        public static int targetFrameRate = -1;

        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static string version { get { return "1.0"; } }

        /// <summary>ESPORTS_DATA_DIR when set, else ~/.esports-legend (read on every access; the folder is created).</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("ESPORTS_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".esports-legend");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

        public static void Quit()
        {
            Engine.SendApplicationQuit();
            Engine.quitRequested = true;
        }

        public static void OpenURL(string url) { lastOpenedUrl = url; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers != null) handlers(condition, stackTrace, type);
        }

        internal static void ResetState()
        {
            lastOpenedUrl = null;
            targetFrameRate = -1;
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        static bool inHandler;

        static void Write(LogType type, string message, string stack)
        {
            if (Environment.GetEnvironmentVariable("ESPORTS_LOG") == "1")
                Console.Error.WriteLine("[" + type + "] " + message + (string.IsNullOrEmpty(stack) ? "" : "\n" + stack));
            if (inHandler) return;
            inHandler = true;
            try
            {
                Application.RaiseLog(message, stack ?? "", type);
            }
            catch (Exception e)
            {
                if (Environment.GetEnvironmentVariable("ESPORTS_LOG") == "1") Console.Error.WriteLine("[log handler failed] " + e);
            }
            finally
            {
                inHandler = false;
            }
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), ""); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", ""); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Text(message), ""); }
    }
}
