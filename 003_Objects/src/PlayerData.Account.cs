using System.Collections.Generic;

/// <summary>
/// The record's PlayFab side: the account, its currencies, the snapshot the menu keeps, the
/// costumes it owns, the localization data loaded for it, and whether it accepted the privacy
/// policy.
/// </summary>
public partial class PlayerData
{
	public PlayerAccountInfo AccountInfo;

	public PlayerCurrencyData CurrencyData = new PlayerCurrencyData();

	public PlayerSnapshotInfo SnapshotInfo = new PlayerSnapshotInfo();

	public List<string> CostumeList = new List<string>();

	/// <summary>The texts loaded for the player's language; null until loaded.</summary>
	public Dictionary<string, string> LocalizationData;

	public bool AcceptedPrivacy;

	/// <summary>The costume the player wears: the first it owns, or null while it owns none.</summary>
	public static string GetOutfitAsCostume() => Instance.CostumeList.Count > 0 ? Instance.CostumeList[0] : null;

	public static PlayerProfileData GetProfileData() => Instance.PlayerProfileData;
}
