namespace Objects
{
    public partial class LoginBonusXPBoost
    {
        private const long DayMs = 24L * 60 * 60 * 1000;
        private const long HourMs = 60L * 60 * 1000;

        /// <summary>The hours of boost left once tomorrow starts (the remaining time past one day).</summary>
        public int GetRemainingPostBoostsTomorrow() => (int)(System.Math.Max(0L, xpBoostRemainingTime - DayMs) / HourMs);
    }
}
