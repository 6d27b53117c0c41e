using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's achievements: each one's progress kept between its minimum and maximum.
/// </summary>
public class AchievementsHandler : Singleton<AchievementsHandler>
{
    [Serializable]
    public class Achievement
    {
        public string id;
        public int progress;
        public int min;
        public int max = 1;
    }

    public List<Achievement> achievements = new List<Achievement>();

    /// <summary>Sets the achievement's progress (when both are given), and keeps every progress within its bounds.</summary>
    public void MinMaxCheck(string achievementId, int? progress)
    {
        if (achievementId != null && progress != null)
        {
            Achievement found = achievements.Find(a => a.id == achievementId);
            if (found != null) found.progress = progress.Value;
        }
        foreach (Achievement achievement in achievements)
            achievement.progress = Mathf.Clamp(achievement.progress, achievement.min, achievement.max);
    }
}
