/*
 * Gives Unity's global logger a set of tagged, colour-coded static helpers and an ILogHandler that
 * can stand in as that logger's handler. Info, Warn and Error add a rich-text label and pass the
 * text to UnityLogger, which hands back Default only while it has a handler. LogFormat first
 * applies Default's enabled flag and type filter, then either joins the arguments onto the text or
 * forwards them for formatting. ApplyStrictMode installs a new instance as Default's handler, and
 * ReleaseStrictMode assigns the handler from Debug.unityLogger.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Overhaul
{
    public class VelnodexLogger : ILogHandler
    {
        
        /// <summary>
        /// Default is null if Unity's logger is not a Logger, and every member here reads through
        /// it.
        /// </summary>
        public static Logger Default { get; private set; } = Debug.unityLogger as Logger;
        public static bool StrictMode { get; set; } = false;
        
        /// <summary>
        /// Because of these attributes, calls are removed at compile time unless DEBUG or
        /// UNITY_EDITOR is defined, and their arguments are not evaluated.
        /// </summary>
        [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
        public static void Info(object log)
        {
            UnityLogger.Log(
                LogType.Log,
                $"[<color=white>Info</color>] {log}"
            );
        }
        
        
        [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
        public static void Warn(object log)
        {
            UnityLogger.Log(
                LogType.Warning,
                $"[<color=yellow>Warn</color>] {log}"
            );
        }
        
        [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
        public static void Error(object log)
        {
            UnityLogger.Log(
                LogType.Error,
                $"[<color=red>Error</color>] {log}"
            );
        }
        
        
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            if (!Default.logEnabled)
                return;

            // With Unity's enum order (Error 0, Assert 1, Warning 2, Log 3, Exception 4), a filter
            // of Warning drops Log; a filter of Exception lets every type through.
            if (Default.filterLogType != LogType.Exception
                && logType > Default.filterLogType)
                return;

            if (context is not null)
            {
                // Placeholders in format are not filled; each argument is added after a space, so
                // "Hit" with 3 and "x" becomes "Hit  3 x".
                string argStr = "";
                foreach(object arg in args)
                    argStr += $" {arg}";
                    
                UnityLogger.Log(
                    logType,
                    $"{format} {argStr}",
                    context
                );
                
            }
            else
            {
                UnityLogger.LogFormat(
                    logType,
                        format,
                        args
                );
            }

        }
        
        public void LogException(System.Exception exception, Object context) => UnityLogger.LogException(exception, context);
        
        private static ILogger UnityLogger
        {
            get
            {
                // logHandler is typed as ILogHandler, so this passes whenever a handler is set;
                // otherwise callers get null.
                if (Default.logHandler is ILogHandler)
                    return Default;
                return null;
            }
        }
        
        private static void ApplyStrictMode()
        {
            Default.logHandler = new VelnodexLogger();
        }
        
        private static void ReleaseStrictMode()
        {
            Default.logHandler = Debug.unityLogger.logHandler;
        }

    }
}
