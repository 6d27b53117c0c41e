using System;

/// <summary>
/// Game-wide events that systems raise and others listen to.
/// </summary>
public static partial class GameEvents
{
    /// <summary>Raised when the local player earns an achievement.</summary>
    public static event Action<EarnedAchievementEvent> OnEarnedAchievement;

    /// <summary>Records the achievement as earned on the player's profile and tells the listeners.</summary>
    public static void DispatchEarnedAchievement(EarnedAchievementEvent _event)
    {
        PlayerProfileManager.SetAchievementStatus(_event.AchievementId, true);
        OnEarnedAchievement?.Invoke(_event);
    }
}
