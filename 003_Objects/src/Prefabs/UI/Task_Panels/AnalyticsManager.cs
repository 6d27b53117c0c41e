using System.Collections.Generic;
using GameAnalyticsSDK;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>The tutorial steps the power panels report.</summary>
    public static class Values
    {
        public const string TUTORIAL_POWER_BEGINNER_FREQUENCIES = "power_beginner_frequencies";
        public const string TUTORIAL_POWER_BEGINNER_FREQUENCIES_START = "power_beginner_frequencies_start";
        public const string TUTORIAL_POWER_BEGINNER_BINARY = "power_beginner_binary";
        public const string TUTORIAL_POWER_BEGINNER_BINARY_START = "power_beginner_binary_start";
        public const string TUTORIAL_POWER_BEGINNER_BINARY_END = "power_beginner_binary_end";
    }

    /// <summary>Reports a tutorial step reached (Values) to the analytics.</summary>
    public static class AnalyticsManager
    {
        public static void OnTutorial(string step) => analytics.Instance.PostTutorialEvent(step);
    }

    /// <summary>The tutorial's analytics: each event posted once a session, in the order reached.</summary>
    public class analytics
    {
        public static readonly analytics Instance = new analytics();

        private readonly List<string> posted = new List<string>();

        /// <summary>The tutorial events posted this session, in order.</summary>
        public IReadOnlyList<string> Posted => posted;

        public void PostTutorialEvent(string eventName)
        {
            if (posted.Contains(eventName)) return;
            posted.Add(eventName);
            GameAnalytics.NewDesignEvent("Tutorial:" + eventName);
        }
    }
}
