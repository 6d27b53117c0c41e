using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The console's collapse: a line logged again and again in a row (such as one a player's Update logs each frame)
    /// is written once, then the count of its repeats once another line comes. Exceptions are always written.
    /// </summary>
    public sealed class CollapsedLog : ILogHandler
    {
        readonly ILogHandler console;
        LogType lastType;
        string last;
        int repeats;

        CollapsedLog(ILogHandler console) => this.console = console;

        /// <summary>Collapses the repeats of the game's log from now on.</summary>
        public static void Install() => Debug.unityLogger.logHandler = new CollapsedLog(Debug.unityLogger.logHandler);

        public void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args)
        {
            string text = string.Format(format, args);
            if (logType == lastType && text == last)
            {
                repeats++;
                return;
            }
            Flush();
            lastType = logType;
            last = text;
            console.LogFormat(logType, context, "{0}", text);
        }

        public void LogException(Exception exception, UnityEngine.Object context)
        {
            Flush();
            last = null;
            console.LogException(exception, context);
        }

        /// <summary>Writes the count of the last line's repeats, if it had any.</summary>
        public void Flush()
        {
            if (repeats > 0) console.LogFormat(lastType, null, "{0}", $"({last}: {repeats} more time(s))");
            repeats = 0;
        }
    }
}
