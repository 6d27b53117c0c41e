using System.Linq;
using UnityEngine;

/// <summary>
/// The cosmetics the player owns, saved in the player prefs as a comma-separated list of ids.
/// </summary>
public class CosmeticsDatabase
{
    public const string OwnedKey = "ownedCosmetics";

    public bool HasCosmetic(string id) => PlayerPrefs.GetString(OwnedKey, string.Empty).Split(',').Contains(id);
}
