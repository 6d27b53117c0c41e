using UnityEngine;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// Logs the panels' method calls, up to a level of detail.
    /// </summary>
    public static class APIHandler
    {
        /// <summary>The highest level logged (1: main steps, 3: details).</summary>
        public static int LogLevel = 1;

        public static void MethodLog(string message, int level = 1)
        {
            if (level <= LogLevel)
                Debug.Log("[API] " + message);
        }
    }
}
