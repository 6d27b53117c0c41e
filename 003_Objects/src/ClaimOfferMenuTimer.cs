/*
 * Drives the claim offer badge. Load collects each claim offer that passes a date and index filter
 * and counts down on them, or stops the timer and drops its callback when none pass. CanShow uses
 * the same filter.
 */
using System;
using Handlers;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Claim Offer Menu Timer, checks for specific ClaimOffers
/// </summary>
public class ClaimOfferMenuTimer : MainMenuTimer
{
    /// <summary>
    /// Overriden load to check if claim offer is valid
    /// </summary>
    public override void Load()
    {
        base.Load();

        // Count Claim Offers
        var claimOffers = new List<string>();
        foreach (var offer in DataHandler.externalData.offers)
        {
            if (offer.Value.offerType != (int) ShopOfferType.ClaimOffer)
                continue;

            // An offer is skipped only when it is not Active and either its index has reached 5 or
            // its dates are invalid, so an Active offer always counts.
            if ((offer.Value.currentIndex >= 5 || !TutorialsHelper.Instance.IsDateValid(offer.Value.startDate, offer.Value.endDate)) && offer.Value.state != (int) OfferState.Active)
                continue;
            
            claimOffers.Add(offer.Value.offerType + string.Empty + offer.Value.currentIndex);
        }
        
        // Math.Max keeps the end timestamp at 1 or more.
        if (claimOffers.Count > 0)
            RunTimer(Math.Max(TutorialsHelper.Instance.GetDateFromOffer(claimOffers), 1), null);
        else
            StopTimer(false);
    }
    
    public override bool CanShow()
    {
        var baseValid = base.CanShow();
        if (!baseValid)
            return false;
        
        foreach (var offer in DataHandler.externalData.offers)
        {
            if (offer.Value.offerType != (int) ShopOfferType.ClaimOffer)
                continue;
            
            if ((offer.Value.currentIndex >= 5 || !TutorialsHelper.Instance.IsDateValid(offer.Value.startDate, offer.Value.endDate)) && offer.Value.state != (int) OfferState.Active)
                continue;

            return true;
        }

        return false;
    }
}
