// Stand-in for the Unity engine's crash reporting: the user metadata that crash reports would carry; no report is sent.
using System.Collections.Generic;

namespace UnityEngine.CrashReportHandler
{
    public static class CrashReportHandler
    {
        static readonly Dictionary<string, string> metadata = new Dictionary<string, string>();

        public static string GetUserMetadata(string key) { return metadata.TryGetValue(key, out var v) ? v : null; }
    }
}
