using GameAnalyticsSDK;
using Objects;

namespace Managers
{
    /// <summary>
    /// Statistics about the player sent to the game's analytics.
    /// </summary>
    public static class PlayerStats
    {
        public static void SendGamePlatformInfo(EGamePlatform platform, bool initialized) =>
            GameAnalytics.NewDesignEvent($"Platform:{platform}:{(initialized ? "Initialized" : "Failed")}");
    }
}
