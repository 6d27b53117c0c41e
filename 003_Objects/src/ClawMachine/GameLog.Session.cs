using System;
using System.Collections.Generic;

namespace ClawMachine
{
    /// <summary>
    /// The session's log as the bug reports send it: its entries (segments), each with its source,
    /// its text, its level and when it was written.
    /// </summary>
    public partial class GameLogs
    {
        /// <summary>One entry of the log.</summary>
        [Serializable]
        public class LogSegment
        {
            public string source;
            public string message;
            public int level;
            public long timestamp;
        }

        /// <summary>The log's entries, oldest first.</summary>
        public List<LogSegment> Segments = new List<LogSegment>();

        /// <summary>An empty log.</summary>
        public GameLogs()
        {
        }

        /// <summary>Adds an entry from the source with its text and level, stamped with the time now (Unix ms).</summary>
        public void NewLogEntry(string source, string message, int level)
        {
            Segments.Add(new LogSegment
            {
                source = source,
                message = message,
                level = level,
                timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            });
        }
    }

    /// <summary>The device a bug report comes from: its system, model, kind and screen.</summary>
    public partial class ReportSystemInfo
    {
        public string OSPlatform;
        public string OSVersion;
        public string OSBuild;
        public string DevicePlatform;
        public string DeviceModel;
        public string DeviceType;
        public int DeviceWidth;
        public int DeviceHeight;
        public int DeviceRefreshRate;
    }
}
