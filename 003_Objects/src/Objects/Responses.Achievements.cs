using System.Collections.Generic;
using System.Linq;

namespace Objects
{
    public partial class AchievementsBackendResponse
    {
        /// <summary>Every achievement of the catalogue, out of its groups.</summary>
        public IEnumerable<Achievement> backendAchievements => body?.Achievements?.Values.SelectMany(group => group.Values);
    }

    public partial class UserAchievementsResponse
    {
        /// <summary>The player's records out of their groups, by achievement id.</summary>
        public Dictionary<string, UserAchievement> backendAchievements => body?.achievements?.Values
            .SelectMany(group => group.Values)
            .GroupBy(record => record.id.ToString())
            .ToDictionary(record => record.Key, record => record.Last());
    }
}
