using UnityEngine;

/// <summary>What the player did with the store's offers, kept in the player prefs by offer name.</summary>
public static class OfferHelper
{
    private const string OpenedKey = "offer_opened_";
    private const string BlockedKey = "offer_blocked_";

    /// <summary>Whether the player already opened the offer's popup.</summary>
    public static bool HasOfferBeenOpened(string offerName) => PlayerPrefs.GetInt(OpenedKey + offerName, 0) == 1;

    /// <summary>Whether the player asked not to be shown the offer again.</summary>
    public static bool HasOfferBeenBlocked(string offerName) => PlayerPrefs.GetInt(BlockedKey + offerName, 0) == 1;
}
