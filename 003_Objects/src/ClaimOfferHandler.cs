/*
 * Drives one card in a shop panel. It is either an offer card whose claim button and title follow
 * a time-limited offer, or, when isRefreshButton is set, a card that re-rolls the mystery offers.
 * Init must run first with the owning shop handler and the offer; until then Update does nothing,
 * because offer is null. Update then rewrites the countdown each frame and switches to an expired
 * view once the offer runs out. ClaimOffer sends the claim to the server when online or applies it
 * locally otherwise, and both it and RefreshUnopenedOffers hand reward, reload and dialog work
 * back to the shop handler, while isClaiming lets Update keep the claim button locked during a
 * claim.
 */
using System.Collections.Generic;
using Assets.Scripts.Objects;
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClaimOfferHandler : MonoBehaviour
{
    [Header("Offer")]
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private TMP_Text purchaseText;
    [SerializeField] private Button claimButton;

    [Header("Refresh")]
    [SerializeField] private Button refreshButton;
    [SerializeField] private bool isRefreshButton;

    [Header("Gamepad")]
    [SerializeField] private Image highlight;

    /// <summary>
    /// Null until Init is given an offer; Update checks it, so a card that was never set up stays
    /// untouched.
    /// </summary>
    private PlayerOffers offer;
    private GooseShop.GooseShopHandler handler;
    /// <summary>
    /// True from a claim tap until the server answers (or straight away offline); Update reads it
    /// to keep the claim button non-interactable in between.
    /// </summary>
    private bool isClaiming;

    private void Update()
    {
        // Refresh cards show static text, so only offer cards get per-frame updates.
        if (this.offer == null || this.isRefreshButton == true)
            return;
        
        // The claim button belongs only to mystery offers with an empty offerKey; for every other
        // offer Update only handles expiry.
        bool showClaimButton = this.offer.IsMysteryShop() && this.offer.offerKey.Length <= 0;

        // Expiry is checked before the countdown, so a finished offer hides its button and
        // purchase text on the same frame it runs out.
        if (this.offer.GetExpirationTimeSpan().totalMinutes <= 0)
        {
            this.claimButton.gameObject.SetActive(false);
            this.purchaseText.enabled = false;

            // With small formatting a different title string is shown in place of "EXPIRED!".
            this.titleText.SetText(this.handler.IsSmallFormatting() ? "UP TO{0:0}% OFF" : "EXPIRED!");
            this.titleText.color = this.handler.GetTitleColor();
            return;
        }

        if (showClaimButton == true)
        {
            // PadLeft counts the unit letter, so 5 minutes gives "5m" → "05m" while 12 stays
            // "12m"; the joined result reads like "05m 09s".
            string min = $"{this.offer.GetExpirationTimeSpan().minutes}m".PadLeft(3, '0');
            string sec = $"{this.offer.GetExpirationTimeSpan().seconds}s".PadLeft(3, '0');
            string countdown = $"{min} {sec}";

            // The comparison is inclusive: with an allowance of 5 and 5 ads watched today the
            // button still shows, while at 6 it hides and the purchase text takes its place.
            bool underAdLimit = this.handler.GetTotalAdToday() <= CloudOnceServices.serverProperties.AllowedDailyAdForCoins;
            this.claimButton.gameObject.SetActive(underAdLimit);
            this.claimButton.interactable = this.isClaiming == false;

            this.purchaseText.enabled = underAdLimit == false;

            this.titleText.SetText($"ENDS IN\n{countdown}");
            this.titleText.color = this.handler.GetTitleColor();
        }
    }

    /// <summary>
    /// Sets the card up once: it stores the handler and offer, then picks which of button, purchase
    /// text and title to show. A null offer leaves every element as it is, and an expired offer
    /// only hides the button and purchase text, leaving the title for Update to fill.
    /// </summary>
    public void Init(GooseShop.GooseShopHandler handler, PlayerOffers offer)
    {
        this.handler = handler;
        this.offer = offer;

        if (offer == null)
            return;
        else if (this.offer.GetExpirationTimeSpan().totalMinutes <= 0)
        {
            this.claimButton.gameObject.SetActive(false);
            this.purchaseText.enabled = false;
            return;
        }

        bool isMystery = this.offer.IsMysteryShop();
        bool showClaimButton = isMystery && this.offer.offerKey.Length <= 0;
        int totalAds = this.handler.GetTotalAdToday();

        this.claimButton.gameObject.SetActive(this.isRefreshButton == false && showClaimButton == true && totalAds <= CloudOnceServices.serverProperties.AllowedDailyAdForCoins);
        // Interactable is reset here unconditionally, whatever isClaiming holds.
        this.claimButton.interactable = true;
        // && binds tighter than ||, so this reads (not refresh && no claim button) || (claim
        // button && over the ad limit). For example, a non-mystery offer shows its purchase text,
        // and a mystery offer past the daily ad allowance shows it in place of the hidden button.
        this.purchaseText.enabled = this.isRefreshButton == false && showClaimButton == false || (showClaimButton == true && totalAds > CloudOnceServices.serverProperties.AllowedDailyAdForCoins);

        // Refresh cards and normal offers get a fixed title. Mystery offers get a countdown
        // instead, which Update keeps current only while the claim button applies.
        if (this.isRefreshButton == true || isMystery == false)
        {
            this.titleText.gameObject.SetActive(true);
            this.titleText.SetText(this.isRefreshButton == true ? "REFRESH SHOP" : (
                                    this.handler.IsSmallFormatting() ? this.offer.title : this.offer.description));
        }
        else
        {
            string min = $"{this.offer.GetExpirationTimeSpan().minutes}m".PadLeft(3, '0');
            string sec = $"{this.offer.GetExpirationTimeSpan().seconds}s".PadLeft(3, '0');
            string countdown = $"{min} {sec}";

            this.titleText.gameObject.SetActive(true);
            this.titleText.SetText($"ENDS IN\n{countdown}");
            this.titleText.color = this.handler.GetTitleColor();
        }
    }

    // @ui_onclick : For "Claim" button.
    public void ClaimOffer()
    {
        // The button is locked and isClaiming set before any call, so a second tap can't start
        // another claim and Update won't re-enable the button mid-request.
        this.claimButton.interactable = false;
        this.isClaiming = true;

        bool kb_mode = InputHandler.IsUsable<GameInput>();
        int tab = (int)this.handler.GetCurrentTab();

        this.handler.GetCoinsMachineController().TriggerAdsFillMeter();
        VivoxHandler.Instance.PlaySFX("MachineCoinClaim");

        if (CustomGameManager.CurrentNetworkState == CustomGameManager.NetworkState.Online)
        {
            // The local ad count is raised before the server answers; the coin context is used for
            // coin offers and the title context for every other offer type.
            OfflineCloudPlayerDataHandler.IncreaseAdCount(this.offer.offerType == PlayerOffers.OFFER_TYPE_COIN ?
                                                            LocalCloudPlayerDataHandler.RewardMysteryContext.Coins :
                                                            LocalCloudPlayerDataHandler.RewardMysteryContext.Title);

            // The callback runs once the server answers and unlocks the button whatever the
            // outcome.
            CloudOnceServices.matchActor.GetPlayer<CloudPlayerData>().AcceptOffer(this.offer.offerKey, (bool s) => {
                this.isClaiming = false;
                this.claimButton.interactable = true;

                if (s == true)
                {
                    this.purchaseText.enabled = false;

                    // Reward, currency UI, reload and loot opening run only after this inventory
                    // download completes.
                    CloudOnceServices.playerInvActor.ForceDownloadUpdate((List<CloudPlayerData.PlayerInventory> results) => {
                        this.handler.ClaimOfferReward(this.offer);
                        this.handler.RefreshCurrencyStatsUI();
                        
                        // Refresh cards rebuild the whole catalog; otherwise the current tab
                        // reloads only while the main overlay is active.
                        if (this.isRefreshButton == true)
                            this.handler.InitiateCatalogs();
                        else if (UIButtonHelper.MAIN_OVERLAY_INSTANCE.gameObject.active == true)
                            this.handler.ReloadCurrentTab();
                        
                        this.handler.Mystery_OpenLoot(claimOfferHandler: this);
                    });
                }
                else
                    this.handler.DialogLog(DialogBoxIDs.DIALOG_TYPE_GENERIC_ERROR, content: "Unable to claim offer, please try again later.");
                
                // Runs on success and failure alike, replacing the locally raised count with the
                // player's AdCount as it stands after the request.
                OfflineCloudPlayerDataHandler.SetAdCount(CloudOnceServices.matchActor.GetPlayer<CloudPlayerData>().AdCount);
            });
        }
        else
        {
            OfflineCloudPlayerDataHandler.IncreaseAdCount(this.offer.offerType == PlayerOffers.OFFER_TYPE_COIN ?
                                                            LocalCloudPlayerDataHandler.RewardMysteryContext.Coins :
                                                            LocalCloudPlayerDataHandler.RewardMysteryContext.Title);

            // Offline, the reward is granted locally and the UI reset at once, with no inventory
            // download.
            this.handler.ClaimOfferReward(this.offer, isOnline: false);

            this.isClaiming = false;
            this.claimButton.interactable = true;
            this.purchaseText.enabled = false;

            this.handler.ReloadCurrentTab();
            this.handler.RefreshCurrencyStatsUI();

            this.handler.Mystery_OpenLoot(claimOfferHandler: this);
        }

        // These run right after the request is sent, not after the server answers, so catalog
        // progress and analytics are recorded even if the claim later fails.
        this.handler.ProgressCatalogTab(this.offer);

        AnalyticsHelper.LogButtonClickEvent("ShopClaimMysteryItem");
        // The offer key is appended to the event name, e.g. key "7" logs
        // "ShopClaimMystery/Offer7".
        GameAnalytics.NewDesignEvent(AnalyticsHelper.ACTION_BUTTON_TAP, $"ShopClaimMystery/Offer{this.offer.offerKey}");
    }

    /// <summary>
    /// Asks the server to re-roll the mystery offers, locking the refresh button first. On success
    /// the button is hidden, the mystery status is cleared both in the handler and in offline
    /// storage, and a success dialog is shown; when online, this waits for an inventory download.
    /// </summary>
    public void RefreshUnopenedOffers()
    {
        this.refreshButton.interactable = false;

        CloudOnceServices.matchActor.GetPlayer<CloudPlayerData>().RefreshMysteryOffers((bool s) => {
            if (s == true)
            {
                this.handler.ShowLoadingPanel(true, handleUiNavigation: true);

                if (CustomGameManager.CurrentNetworkState == CustomGameManager.NetworkState.Online)
                {
                    // The loading panel shown above stays up until this download finishes.
                    CloudOnceServices.playerInvActor.ForceDownloadUpdate((List<CloudPlayerData.PlayerInventory> _) => {
                        this.handler.SetShowMysteryStatus(false);
                        OfflineCloudPlayerDataHandler.SetShowMysteryStatus(false);

                        this.handler.DialogLog(DialogBoxIDs.DIALOG_TYPE_SUCCESS_REFRESH_UNOPENED_OFFERS, content: "The shop has been refreshed.");

                        this.refreshButton.interactable = false;
                        this.refreshButton.gameObject.SetActive(false);

                        this.handler.ShowLoadingPanel(false);
                    });
                    // This sits outside the download callback, so the refresh is counted as soon
                    // as the download starts.
                    OfflineCloudPlayerDataHandler.IncreaseAdCount(LocalCloudPlayerDataHandler.RewardMysteryContext.Refresh);
                }
                else
                {
                    this.handler.SetShowMysteryStatus(false);
                    OfflineCloudPlayerDataHandler.SetShowMysteryStatus(false);

                    this.handler.DialogLog(DialogBoxIDs.DIALOG_TYPE_SUCCESS_REFRESH_UNOPENED_OFFERS, content: "The shop has been refreshed.");

                    this.refreshButton.interactable = false;
                    this.refreshButton.gameObject.SetActive(false);

                    OfflineCloudPlayerDataHandler.IncreaseAdCount(LocalCloudPlayerDataHandler.RewardMysteryContext.Refresh);

                    this.handler.ShowLoadingPanel(false);
                }
            }
            else
            {
                // On failure only the error dialog is shown; the refresh button stays
                // non-interactable.
                this.handler.DialogLog(DialogBoxIDs.DIALOG_TYPE_GENERIC_ERROR, content: "Unable to refresh offers, please try again later.");
            }
        });

        // Logged when the request is sent, whatever its outcome.
        AnalyticsHelper.LogButtonClickEvent("ShopRefreshOffers");
        GameAnalytics.NewDesignEvent(AnalyticsHelper.ACTION_BUTTON_TAP, $"Buy/Refresh");
    }

    public Button GetClaimButton()
    {
        return this.claimButton;
    }

    public Button GetRefreshButton()
    {
        return this.refreshButton;
    }

    public bool IsRefreshButton()
    {
        return this.isRefreshButton;
    }

    public Image GetHighlight()
    {
        return this.highlight;
    }
}
