// Stand-in for the Unity engine: Debug writes to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true in this stub; in Unity it is true in the editor and in development builds
        /// and false in release players.
        /// </summary>
        public static bool isDebugBuild => true;
        public static ILogger unityLogger { get; } = new Logger(new ConsoleLogHandler());

        // Every Debug call goes through unityLogger, whose handler (by default the console) may be replaced.
        static void Write(LogType type, object message, Exception exception = null)
        {
            if (exception != null) unityLogger.LogException(exception, null);
            else unityLogger.Log(type, message);
        }

        internal static void Emit(LogType type, object message, Exception exception = null)
        {
            string text = exception != null ? exception.GetType().Name + ": " + exception.Message : message?.ToString() ?? "Null";
            switch (type)
            {
                case LogType.Log: Console.WriteLine(text); break;
                case LogType.Warning: Console.WriteLine("Warning: " + text); break;
                case LogType.Exception: Console.Error.WriteLine("Exception: " + exception); break;
                default: Console.Error.WriteLine(type + ": " + text); break;
            }
            Application.RaiseLog(text, exception?.StackTrace ?? "", type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogFormat(Object context, string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        // The option only says whether a stack trace goes with the line; this console writes none.
        public static void LogFormat(LogType logType, LogOption logOptions, Object context, string format, params object[] args) => Write(logType, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogErrorFormat(Object context, string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, null, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, null, exception);

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Write(LogType.Assert, message); }
        public static void LogAssertion(object message) => Write(LogType.Assert, message);

        // Drawing is for the editor's scene view, which this host has none of.
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
        /// <summary>
        /// Does nothing here; in Unity it pauses the editor.
        /// </summary>
        public static void Break() { }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum LogOption { None = 0, NoStacktrace = 1 }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(LogType logType, object message, Object context);
        void LogFormat(LogType logType, string format, params object[] args);
    }

    sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args) => Debug.Emit(logType, string.Format(format, args));
        public void LogException(Exception exception, Object context) => Debug.Emit(LogType.Exception, null, exception);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; }
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;

        public bool IsLogTypeAllowed(LogType logType) =>
            logEnabled && (logType == LogType.Exception || filterLogType == LogType.Exception || logType <= filterLogType);
        public void Log(LogType logType, object message) => Log(logType, message, null);
        /// <summary>
        /// A null message formats to an empty string through "{0}", so Debug.Log(null) prints an
        /// empty line here where Unity prints "Null"; the ?? "Null" fallback in Emit is never
        /// reached on this path.
        /// </summary>
        public void Log(LogType logType, object message, Object context) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, "{0}", message); }
        public void LogFormat(LogType logType, string format, params object[] args) => LogFormat(logType, null, format, args);
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, format, args); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
    }
}
