namespace Objects
{
    /// <summary>Today's part of the daily check-in: the games of today and the streak's boxes.</summary>
    public partial class AdRewardData
    {
        public int TodayGamesFinished;

        public int TodayGamesWon;

        /// <summary>The player's level when the streak's last day began.</summary>
        public int CurrentTodayLevelOnLastDay;

        public bool TodayRewardAchieved;

        /// <summary>The box today's check-in gives.</summary>
        public LootPrize TodayLootBox = new LootPrize();

        /// <summary>The bonus box of a streak won to its end.</summary>
        public LootPrize StreakWinnerBonusLootBox = new LootPrize();

        /// <summary>The days of the streak so far (without today).</summary>
        public int CurrentDays
        {
            get => consecutiveDayCount;
            set => consecutiveDayCount = value;
        }
    }
}
