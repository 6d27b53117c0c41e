/// <summary>
/// The game's analytics names: a cosmetics category as the analytics log it.
/// </summary>
public static class GameAnalyticsHandler
{
    /// <summary>The category key, lower case with underscores for spaces and dashes.</summary>
    public static string GetCorrectCategoryToLog(string categoryKey) =>
        (categoryKey ?? string.Empty).Trim().ToLowerInvariant().Replace(' ', '_').Replace('-', '_');
}
