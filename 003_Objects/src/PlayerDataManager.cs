using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the local player's saved record and writes it to the player prefs.
/// </summary>
public static partial class PlayerDataManager
{
	private const string PlayerDataKey = "playerData";

	public static PlayerData playerData = new PlayerData();

	public static void SaveData()
	{
		PlayerPrefs.SetString(PlayerDataKey, JsonConvert.SerializeObject(playerData, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
		PlayerPrefs.Save();
	}
}
