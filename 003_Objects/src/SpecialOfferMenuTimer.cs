using System;
using System.Linq;
using Assets.Scripts.Objects;
using Assets.Scripts.Ui.Popups;
using Handlers;
using Managers;

public class SpecialOfferMenuTimer : MainMenuTimer
{
    public override void Load()
    {
        base.Load();
        SetFirstOffer();
    }

    public override void UnLoad()
    {
        base.UnLoad();
    }

    public void SetFirstOffer()
    {
        // Both markers are cleared first so nothing remains lit when no offer qualifies.
        exclamationSymbol.SetActive(false);
        noticeSymbol.SetActive(false);

        if (DataHandler.externalData == null)
            return;
        
        // Open up a special offer popup that's active and not shown, give the player the chance to look at it first!
        var ordered = DataHandler.externalData.activatedOffers.OrderBy(key => DataHandler.externalData.offers[key].endDate);
        foreach (var offerName in ordered)
        {
            PlayerOffers offer;

            // Don't show if we can't get it
            if (!DataHandler.externalData.offers.TryGetValue(offerName, out offer))
                continue;
            
            // Don't show if offer type doesn't match this offer
            if (offer.offerType != 4)
                continue;
            
            // Don't show if it's opened already
            if (OfferHelper.HasOfferBeenOpened(offerName))
                continue;

            // Don't show if the offer has expired
            if (offer.endDate < TutorialsHelper.Instance.GetDate())
                continue;

            // Don't show if the offer is not in the valid percentage range
            var percentIndex = PlayerManager.Instance.GetData().PlayerInitialPurchasePromoPercent < 0
                ? 0 
                : PlayerManager.Instance.GetData().PlayerInitialPurchasePromoPercent;
            
            if (!offer.percents.Contains(percentIndex))
                continue;
                        
            // Don't show if the gem field isn't valid for client or if the client doesn't have the required balance for it
            if (offer.requiredCurrency == 1 && UnityEngine.PlayerPrefs.GetInt("myGems") < offer.requiredBalance)
                continue;
            if (offer.requiredCurrency == 2 && UnityEngine.PlayerPrefs.GetInt("coins") < offer.requiredBalance)
                continue;
            
            if (OfferHelper.HasOfferBeenBlocked(offerName))
                continue;
            
            // Check if the offer doesn't meet the requirements
            if (!Offers.CheckValidityForPurchase(offerName, offer, null, true))
                continue;
            
            // Bundle Download
            var assetBundleData = AssetBundlesHandler.Instance.GetAssetBundleData(offer.offerThemeId);
            if (assetBundleData == null)
                continue;
            // A locally stored content date equal to this offer's key shows the notice symbol; any
            // other value shows the exclamation symbol.
            var isOfferOfDateInLocal = string.Equals($"{SpecialOfferPopup.PrefKeySOPId}_{offerName}", AssetBundlesHandler.Instance.dlcFolderDate);
            exclamationSymbol.SetActive(!isOfferOfDateInLocal);
            noticeSymbol.SetActive(isOfferOfDateInLocal);
            
            // Assign to timers
            RunTimer(offer.endDate,null);
            border.enabled = true;
            break;
        }
    }

    public override bool CanShow()
    {
        var baseValid = base.CanShow();
        if (!baseValid)
            return false;
        
        // Open up a special offer popup that's active and not shown, give the player the chance to look at it first!
        foreach (var offerName in DataHandler.externalData.activatedOffers)
        {
            PlayerOffers offer;

            // Don't show if we can't get it
            if (!DataHandler.externalData.offers.TryGetValue(offerName, out offer))
                continue;
            
            // Don't show if offer type doesn't match this offer
            if (offer.offerType != 4)
                continue;
            
            // Don't show if it's opened already
            if (OfferHelper.HasOfferBeenOpened(offerName))
                continue;

            // Don't show if the offer has expired
            if (offer.endDate < TutorialsHelper.Instance.GetDate())
                continue;

            // Don't show if the offer is not in the valid percentage range
            var percentIndex = PlayerManager.Instance.GetData().PlayerInitialPurchasePromoPercent < 0
                ? 0 
                : PlayerManager.Instance.GetData().PlayerInitialPurchasePromoPercent;
            
            if (!offer.percents.Contains(percentIndex))
                continue;

            // Don't show if the gem field isn't valid for client or if the client doesn't have the required balance for it
            if (offer.requiredCurrency == 1 && UnityEngine.PlayerPrefs.GetInt("myGems") < offer.requiredBalance)
                continue;
            if (offer.requiredCurrency == 2 && UnityEngine.PlayerPrefs.GetInt("coins") < offer.requiredBalance)
                continue;

            if (OfferHelper.HasOfferBeenBlocked(offerName))
                continue;
            
            return true;
        }

        return false;
    }
}
