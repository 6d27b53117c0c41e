using System;
using System.Collections.Generic;
using Objects;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// The loot boxes the check-in drops: the streak winners' level thresholds and the streak
    /// prizes by name ("streak_2", "streak_3").
    /// </summary>
    [Serializable]
    public class LootBoxDropData
    {
        /// <summary>The highest level on the last day that keeps the streak of a level-16 player.</summary>
        public int streak_winner_level_16 = 16;

        public int streak_winner_level_17 = 17;

        public int streak_winner_level_25 = 25;

        public Dictionary<string, LootPrize> prizes = new Dictionary<string, LootPrize>();
    }

    /// <summary>
    /// The daily check-in: today's reward data, the drop data and the colours of the box
    /// rarities. The reward is given by AssignRewardToPlayer.
    /// </summary>
    public class DailyCheckinManager
    {
        private static DailyCheckinManager instance;

        public static DailyCheckinManager Instance => instance ??= new DailyCheckinManager();

        public LootBoxDropData LootBoxDropData { get; set; } = new LootBoxDropData();

        /// <summary>Today's reward data (null until the server sent it).</summary>
        public AdRewardData RewardData { get; set; }

        /// <summary>Raised when the reward is given; true when it was the streak's last day.</summary>
        public event Action<bool> OnRewardAssigned;

        /// <summary>The colour of a box of the rarity (the chest colours, white past them).</summary>
        public Color GetStreakColor(int rarity) => TrackAdPanel.CHESTSPRITECOLORS.GetColorByIndex(rarity);

        /// <summary>Marks today's reward as achieved and tells the listeners, who give it.</summary>
        public void AssignRewardToPlayer(bool lastDay)
        {
            if (RewardData != null)
                RewardData.TodayRewardAchieved = true;
            OnRewardAssigned?.Invoke(lastDay);
        }
    }

    /// <summary>The loot boxes of an A/B test: the daily box and the two streak boxes.</summary>
    [Serializable]
    public class ABTestLootBox
    {
        public LootPrize dailyLootBox;

        public LootPrize streakWinner;

        public LootPrize streakWinnerBonus;
    }

    /// <summary>The shop of the game: its loot box data, by loot table.</summary>
    public class InGameShop
    {
        /// <summary>The loot boxes of every loot table.</summary>
        [Serializable]
        public class ShopLootBoxData
        {
            public Dictionary<string, ABTestLootBox> prizes = new Dictionary<string, ABTestLootBox>();
        }

        private static InGameShop instance;

        public static InGameShop Instance => instance ??= new InGameShop();

        public ShopLootBoxData LootBoxData { get; set; } = new ShopLootBoxData();
    }

    /// <summary>The level track: the prize of each level, as set on the scene's object.</summary>
    public class BaseProgressScript : MonoBehaviour
    {
        public static BaseProgressScript Instance { get; private set; }

        private readonly Dictionary<int, LootPrize> prizesByLevel = new Dictionary<int, LootPrize>();

        private void Awake() => Instance = this;

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        public void SetPrizeInLevel(int level, LootPrize prize)
        {
            if (prize != null)
                prize.Level = level;
            prizesByLevel[level] = prize;
        }

        /// <summary>The prize of the level; a prize of no asset (its id empty) when the level has none.</summary>
        public LootPrize GetPrizeInLevel(int level) =>
            prizesByLevel.TryGetValue(level, out LootPrize prize) && prize != null
                ? prize
                : new LootPrize { prizeId = string.Empty, name = string.Empty, Level = level };
    }
}
