/// <summary>An achievement the local player has just earned, by its id.</summary>
public class EarnedAchievementEvent
{
    public EarnedAchievementEvent(int _achievementId) => AchievementId = _achievementId;

    public int AchievementId { get; }
}
