using UnityEngine;

/// <summary>
/// The player's statistics, saved in the player prefs.
/// </summary>
public static class PlayerStatisticsHandler
{
    public class PlayerStatistics
    {
        private const string DailyRewardsKey = "stat_dailyRewards";

        public int DailyRewards => PlayerPrefs.GetInt(DailyRewardsKey, 0);

        /// <summary>Counts that many more daily rewards claimed.</summary>
        public void SetDailyRewards(int claimed) => PlayerPrefs.SetInt(DailyRewardsKey, DailyRewards + claimed);
    }

    public static readonly PlayerStatistics Statistics = new PlayerStatistics();
}
