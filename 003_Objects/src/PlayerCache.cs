using UnityEngine;

/// <summary>
/// The player's values kept on this device between sessions, by field name (e.g. the stamp of the last
/// daily reward), stored in the player prefs.
/// </summary>
public class PlayerCache
{
	public const string REWARD_UTC = "reward_utc";

	private const string PREFIX = "PlayerCache.";

	public static PlayerCache Instance { get; } = new PlayerCache();

	/// <summary>The field's value; empty when it was never stored.</summary>
	public string GetData(string _field)
	{
		return PlayerPrefs.GetString(PREFIX + _field, string.Empty);
	}
}
