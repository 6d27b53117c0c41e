/// <summary>
/// Whether the player has taken the achievement's rewards.
/// </summary>
public partial class UserAchievement
{
    public bool redeemed;
}
