using System.Collections.Generic;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The bug logger: it keeps the last log messages, and can submit them once a report is made.
    /// </summary>
    public static class BugLog
    {
        /// <summary>A log message and when it was written.</summary>
        public class LogEntry
        {
            public string msg;
            public float time;
        }

        /// <summary>The last two log messages.</summary>
        public class LogPair
        {
            public LogEntry x = new LogEntry();
            public LogEntry y = new LogEntry();
        }

        private static readonly Queue<LogEntry> recent = new Queue<LogEntry>();
        private static bool hooked;

        /// <summary>Whether a report was submitted in this session.</summary>
        public static bool HasSubmitted { get; private set; }

        /// <summary>Whether there is anything to submit.</summary>
        public static bool CanSubmit => recent.Count > 0;

        /// <summary>The last two messages of the last two seconds (null when there are none).</summary>
        public static LogPair Last2s
        {
            get
            {
                Hook();
                float now = Time.realtimeSinceStartup;
                var pair = new LogPair();
                var entries = recent.ToArray();
                if (entries.Length == 0) return null;
                if (now - entries[entries.Length - 1].time <= 2f) pair.y = entries[entries.Length - 1];
                if (entries.Length > 1 && now - entries[entries.Length - 2].time <= 2f) pair.x = entries[entries.Length - 2];
                return pair;
            }
        }

        /// <summary>Starts keeping the log's messages.</summary>
        public static void Hook()
        {
            if (hooked) return;
            hooked = true;
            Application.logMessageReceived += (message, stackTrace, type) =>
            {
                recent.Enqueue(new LogEntry { msg = message, time = Time.realtimeSinceStartup });
                while (recent.Count > 50) recent.Dequeue();
            };
        }

        /// <summary>Hands the messages kept over to the report, and starts a new log.</summary>
        public static void Submit()
        {
            Hook();
            HasSubmitted = true;
            ClientLogger.Append(recent);
            recent.Clear();
        }
    }

    /// <summary>The client's log as a bug report attaches it.</summary>
    public static class ClientLogger
    {
        private static readonly List<BugLog.LogEntry> submitted = new List<BugLog.LogEntry>();

        public static void Append(IEnumerable<BugLog.LogEntry> entries) => submitted.AddRange(entries);

        /// <summary>The messages of the last seconds submitted, one a line.</summary>
        public static string GetLastSeconds(float seconds = 2f)
        {
            float now = Time.realtimeSinceStartup;
            var lines = new List<string>();
            foreach (var entry in submitted)
                if (now - entry.time <= seconds)
                    lines.Add(entry.msg);
            return string.Join("\n", lines);
        }
    }
}
