public partial class PlayerData
{
    /// <summary>The white stars the player held before the last leaderboard refresh.</summary>
    public static int PreviousWhiteStar;
}
