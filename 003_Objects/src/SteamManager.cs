using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam API once and holds the player's Steam stats and achievements; Initialized tells
/// whether Steam is running for this session.
/// </summary>
public class SteamManager : MonoBehaviour
{
	private static bool? initialized;

	public static bool Initialized => initialized ??= SteamAPI.Init();

	public SteamStatsAndAchievements steamStatsAndAchievements = new SteamStatsAndAchievements();
}
