/*
 * Stands in for UnityEngine.Debug and its logger (LogType, ILogHandler, ILogger, Logger): every
 * message goes to StandInLog, channel "log", "warning", "error" or "exception". A release build:
 * isDebugBuild is false.
 */
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);

        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        void Log(LogType logType, object message);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler)
        {
            this.logHandler = logHandler;
            logEnabled = true;
            filterLogType = LogType.Log;
        }

        public ILogHandler logHandler { get; set; }

        public bool logEnabled { get; set; }

        public LogType filterLogType { get; set; }

        public bool IsLogTypeAllowed(LogType logType)
        {
            return logEnabled && (logType == LogType.Exception || logType <= filterLogType);
        }

        public void Log(LogType logType, object message)
        {
            if (IsLogTypeAllowed(logType))
            {
                logHandler.LogFormat(logType, null, "{0}", message);
            }
        }

        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            if (IsLogTypeAllowed(logType))
            {
                logHandler.LogFormat(logType, context, format, args);
            }
        }

        public void LogException(Exception exception, Object context)
        {
            if (logEnabled)
            {
                logHandler.LogException(exception, context);
            }
        }
    }

    public static class Debug
    {
        private sealed class StandInLogHandler : ILogHandler
        {
            public void LogFormat(LogType logType, Object context, string format, params object[] args)
            {
                var channel = logType == LogType.Log ? "log" : logType == LogType.Warning ? "warning" : "error";
                StandInLog.Write(channel, args == null || args.Length == 0 ? format : string.Format(format, args));
            }

            public void LogException(Exception exception, Object context)
            {
                StandInLog.Write("exception", exception.ToString());
            }
        }

        public static ILogger unityLogger { get; } = new Logger(new StandInLogHandler());

        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            unityLogger.Log(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            unityLogger.LogFormat(LogType.Log, null, format, args);
        }

        public static void LogWarning(object message)
        {
            unityLogger.Log(LogType.Warning, message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            unityLogger.LogFormat(LogType.Warning, null, format, args);
        }

        public static void LogError(object message)
        {
            unityLogger.Log(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            unityLogger.LogFormat(LogType.Error, null, format, args);
        }

        public static void LogException(Exception exception)
        {
            unityLogger.LogException(exception, null);
        }
    }
}
