using UnityEngine;

/// <summary>
/// The player's values stored on this device (player prefs), by their storage key.
/// </summary>
public static class StorageManager
{
	/// <summary>The stored value of the key; empty when none was stored.</summary>
	public static string Store(string _key)
	{
		return PlayerPrefs.GetString(_key, string.Empty);
	}
}
