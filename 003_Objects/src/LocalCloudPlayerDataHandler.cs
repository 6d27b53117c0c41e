/// <summary>
/// The player's data kept on this device for the cloud: the goose's look and what a mystery reward was for.
/// </summary>
public static class LocalCloudPlayerDataHandler
{
    /// <summary>
    /// The goose's look: the default one, or one of the outfitted geese.
    /// </summary>
    public enum GooseState
    {
        Default,
        Goose01,
        Goose02,
        Goose03
    }

    /// <summary>
    /// What a mystery reward was given for.
    /// </summary>
    public enum RewardMysteryContext
    {
        Coins,
        Title,
        Refresh
    }
}
