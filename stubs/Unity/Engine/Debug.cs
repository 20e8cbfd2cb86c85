/*
 * Stands in for UnityEngine.Debug and its logger (LogType, ILogger, Logger): every message goes to
 * StandInLog, channel "log", "warning", "error" or "exception". A release build: isDebugBuild is
 * false.
 */
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public interface ILogger
    {
        void Log(LogType logType, object message);
    }

    public class Logger : ILogger
    {
        public void Log(LogType logType, object message)
        {
            Debug.Write(logType, "{0}", new[] { message });
        }
    }

    public static class Debug
    {
        internal static void Write(LogType logType, string format, object[] args)
        {
            var channel = logType == LogType.Log ? "log" : logType == LogType.Warning ? "warning" : "error";
            StandInLog.Write(channel, args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public static bool isDebugBuild
        {
            // Fixed false; Unity returns true in the editor and in development builds.
            get { return false; }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, "{0}", new[] { message });
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, format, args);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, "{0}", new[] { message });
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, format, args);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, "{0}", new[] { message });
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, format, args);
        }

        public static void LogException(Exception exception)
        {
            StandInLog.Write("exception", exception.ToString());
        }
    }
}
