using GameAnalyticsSDK;

namespace PrivaVo.Runtime
{
    /// <summary>Sends the quests the player achieves to the analytics.</summary>
    public static class AnalyticsConnector
    {
        public static void SendAchievementQuest(int achievementId) => GameAnalytics.NewDesignEvent("Achievement:Quest:" + achievementId);
    }
}
