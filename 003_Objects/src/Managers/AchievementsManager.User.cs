using System.Collections.Generic;

namespace Managers
{
    public partial class AchievementsManager
    {
        /// <summary>The player's achievements, by achievement name.</summary>
        public readonly Dictionary<string, UserAchievement> userAchievements = new Dictionary<string, UserAchievement>();

        /// <summary>The player's progress on the named achievement, or null when none is recorded.</summary>
        public UserAchievement GetAchievement(string achievementName) =>
            achievementName != null && userAchievements.TryGetValue(achievementName, out var achievement) ? achievement : null;
    }
}
