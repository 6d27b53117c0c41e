using System.Collections.Generic;
using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    /// <summary>
    /// A tab of the contents screen; its achievements part keeps the rewards its tiles show.
    /// </summary>
    public class TOCContentTab : MonoBehaviour
    {
        /// <summary>The rewards shown on an achievement tile, each with its completed mark.</summary>
        public class RewardContainer
        {
            public readonly List<KeyValuePair<GameObject, AchievementDeposit>> rewards = new List<KeyValuePair<GameObject, AchievementDeposit>>();

            public void AddReward(GameObject completedIcon, AchievementDeposit reward) =>
                rewards.Add(new KeyValuePair<GameObject, AchievementDeposit>(completedIcon, reward));
        }

        /// <summary>The achievement data beside a tile.</summary>
        public class AchievementsData : MonoBehaviour
        {
            public RewardContainer Reward = new RewardContainer();
        }
    }
}
