using System;
using ClawMachine;

namespace Objects
{
    /// <summary>
    /// A bug report as it is sent: where it comes from (the platform, the app and the device), what
    /// the player wrote and picked, the session's log and any extra game data.
    /// </summary>
    [Serializable]
    public class BugReport
    {
        [Serializable]
        public class PlatformInfo
        {
            public string type;
            public long loggedInAt;
        }

        [Serializable]
        public class AppInfo
        {
            public string build;
            public string deployUrl;
            public string environment;
            public string platform;
        }

        [Serializable]
        public class ReportContext
        {
            public PlatformInfo platform;
            public AppInfo app;
            public ReportSystemInfo os;
        }

        [Serializable]
        public class ExtendedReport
        {
            public string service;
            public string startUrl;
        }

        [Serializable]
        public class ReportContent
        {
            public string text;
            public string category;
            public string subCategory;
            public ExtendedReport extendedReport;
        }

        public ReportContext Context;
        public ReportContent Content;
        public GameLogs GameLogs;
        public string Extras;
    }
}
