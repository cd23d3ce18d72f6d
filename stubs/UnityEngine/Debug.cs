// Stand-in for UnityEngine.Debug: each message is a line on standard output and goes to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert, with the value 1, between Error and Warning; this stub has
    /// no such member, so nothing here can be logged or received as an assertion.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        /// False unless the host sets it, as in a release build.
        public static bool isDebugBuild { get; set; }

        private static void Write(LogType type, string message, string stackTrace = "")
        {
            if (!unityLogger.logEnabled)
            {
                return;
            }
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.RaiseLog(message, stackTrace, type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message?.ToString() ?? "Null");
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message?.ToString() ?? "Null");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message?.ToString() ?? "Null");
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
        }
    }
}
