using Steamworks;

/// <summary>
/// The player's Steam achievements: set and cleared by their Steam names, and sent to Steam by
/// StoreStats.
/// </summary>
public class SteamStatsAndAchievements
{
	public bool SetAchievement(string _name) => SteamUserStats.SetAchievement(_name);

	public bool ClearAchievement(string _name) => SteamUserStats.ClearAchievement(_name);

	public bool StoreStats() => SteamUserStats.StoreStats();
}
