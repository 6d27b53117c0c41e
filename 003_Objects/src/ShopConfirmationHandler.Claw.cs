using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using UnityEngine;

/// <summary>
/// The confirmation as the claw machine shows its winnings: the currency won as an offer, and the
/// unlockables won, one card after another.
/// </summary>
public partial class ShopConfirmationHandler
{
    /// <summary>The dust total shown under the winnings.</summary>
    public GameObject dustTotalObj;

    /// <summary>The offer and unlockables shown now, and where the claw machine shows them.</summary>
    public PlayerOffers shownOffer;

    public List<OfferUnlockable> shownUnlockables = new List<OfferUnlockable>();

    public GameObject shownIn;

    /// <summary>An offer of an amount of a currency.</summary>
    public PlayerOffers CreateAssetOffer(string currencyType, int amount)
    {
        return new PlayerOffers { currency1 = new OfferCurrency { currencyType = currencyType, value = amount } };
    }

    /// <summary>Shows the offer as won, in the container, with its tooltip.</summary>
    public void ShowPremiumSpecial(PlayerOffers offer, GameObject container, string tooltip, PlayerEquippedItems.OfferSource source)
    {
        shownOffer = offer;
        shownIn = container;
        gameObject.SetActive(true);
        TooltipHandler.Instance.AddAlert(container, tooltip.AsLocalizedKey());
    }

    /// <summary>Shows the unlockables won, one card at a time.</summary>
    public IEnumerator ShowOfferUnlockable(List<OfferUnlockable> unlockables, GameObject container, string header, PlayerEquippedItems.OfferSource source)
    {
        shownIn = container;
        shownUnlockables.Clear();
        gameObject.SetActive(true);
        foreach (OfferUnlockable unlockable in unlockables)
        {
            shownUnlockables.Add(unlockable);
            yield return new WaitForSeconds(eachCardDelay);
        }
    }
}
