using System;

/// <summary>
/// The player's shared resources: its account and currency totals, and the daily rewards day it
/// is on; SharedResourceUpdated is raised whenever they change.
/// </summary>
public partial class ResourceManager : Singleton<ResourceManager>
{
    public static event Action SharedResourceUpdated;

    public static PlayerInformation PlayerInformation = new PlayerInformation();

    private static int dailyRewards;

    /// <summary>The day of the daily rewards the player has claimed up to.</summary>
    public static int DailyRewards
    {
        get => dailyRewards;
        set
        {
            dailyRewards = value;
            NotifySharedResourceUpdated();
        }
    }

    public static void NotifySharedResourceUpdated() => SharedResourceUpdated?.Invoke();
}
