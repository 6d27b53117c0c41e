/*
 * Sends design events and error events to GameAnalytics; errors also go to the Unity console with
 * their details appended.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The game's telemetry: events, and errors with their details.</summary>
    public static class TWAGManager
    {
        public static void LogEvent(string eventName) => GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);

        public static void LogError(string message, params KeyValuePair<string, string>[] details)
        {
            // With details ("id", "7"), the message "Load failed" becomes "Load failed (id: 7)";
            // with no details, it is unchanged.
            string text = details.Length == 0 ? message : message + " (" + string.Join(", ", details.Select(d => d.Key + ": " + d.Value)) + ")";
            GameAnalyticsSDK.GameAnalytics.NewErrorEvent(GameAnalyticsSDK.GAErrorSeverity.Error, text);
            Debug.LogError(text);
        }
    }
}
