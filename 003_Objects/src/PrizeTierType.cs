/// <summary>
/// The tiers of a mystery item's prizes.
/// </summary>
public enum PrizeTierType
{
    NONE,
    BRONZE,
    SILVER,
    GOLD,
    DIAMOND
}

/// <summary>
/// The tiers' names.
/// </summary>
public static class PrizeTierTypeExtensions
{
    /// <summary>The tier's name in the current language (key "PRIZE_TIER_" and the tier).</summary>
    public static string GetString(this PrizeTierType tier) => Managers.LocalizationManager.Ins.GetEntry("PRIZE_TIER_" + tier, tier.ToString());
}
