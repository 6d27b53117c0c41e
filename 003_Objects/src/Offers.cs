using System;
using Assets.Scripts.Objects;
using UnityEngine;

/// <summary>The store's rules for buying an offer.</summary>
public static class Offers
{
    /// <summary>
    /// Whether the offer can be bought now: it is on sale (active, or within its start and end dates).
    /// The reason it can't is handed to onInvalid, and logged unless silent.
    /// </summary>
    public static bool CheckValidityForPurchase(string offerName, PlayerOffers offer, Action<string> onInvalid, bool silent)
    {
        string reason = null;
        long now = TutorialsHelper.Instance.GetDate();

        if (offer == null)
            reason = "unknown offer";
        else if (!offer.active && (offer.startDate > now || offer.endDate < now))
            reason = "not on sale now";

        if (reason == null)
            return true;

        onInvalid?.Invoke(reason);
        if (!silent)
            Debug.LogWarning($"Offer {offerName} can't be bought: {reason}");
        return false;
    }
}
