/*
 * Fills one shop pack card from a PlayerOffers record and runs its purchase flow. SetupPack stores
 * the shop handler, confirmation handler, sprite data and offer. SetupOffer then writes the texts,
 * lays out the inner cards, shows the discount, starts the countdown and decides how the purchase
 * button is priced. Update redraws the countdown each frame and destroys the card when it runs
 * out. AttemptPurchase checks the balance or ownership, sends the buy request behind the loading
 * screen, and hands the result to the confirmation handler and the shop menu.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Menus.LevelSelect;
using Assets.Scripts.Objects;
using Assets.Scripts.Stats;
using GooseShop;
using PlayerLegacyArcade;
using NetworkArcade;
using NetworkArcade.Request.Backend;
using NetworkArcade.Response;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using ProductType = Assets.Scripts.Objects.ProductType;
using Samsung;
using Utilities;

public class ShopPackHandler : MonoBehaviour
{
    [Header("Main Card")] 
    [SerializeField]
    private TMP_Text headerText;
    [SerializeField]
    private TMP_Text descriptionText;
    [SerializeField]
    private TMP_Text availabilityText;
    [SerializeField]
    private Image frame;
    [SerializeField]
    private Image card;
    [SerializeField]
    private Image tile;

    [Header("Inner Cards")]
    [SerializeField]
    private OfferCardHandler[] offerCards;

    [Header("Discount")]
    [SerializeField]
    private GameObject discount; 
    [SerializeField]
    private TMP_Text discountText;

    [Header("Timer")] 
    [SerializeField]
    private Image timer; 
    [SerializeField]
    private TMP_Text timerText;
    /// <summary>
    /// Held in local time. Update redraws the timer only while both timerStarted and timerSet are
    /// true.
    /// </summary>
    private DateTime countdownTime;
    private bool timerStarted;
    private bool timerSet;

    [Header("Mystery Offers")]
    [SerializeField]
    private Button mysteryInfoButton;
    
    public Button MysteryInfoButton => mysteryInfoButton;
    
    [Header("IAP")]
    [SerializeField]
    private ShopPurchaseButton purchaseButton;
    public ShopPurchaseButton PurchaseButton => purchaseButton;

    /// <summary>
    /// Passed to VerifyIAPPurchase after a store purchase succeeds; nothing in this class assigns
    /// it.
    /// </summary>
    public string purchaseTarget;
    public UnityEngine.Purchasing.ProductType productType;

    private bool isProductAvailable;
    private GooseShopHandler handler;
    private ShopConfirmationHandler confirmationHandler;
    private PlayerOffers offer;
    private OfferSpriteData offerSpriteData;
    public PlayerOffers Offer => offer;

    void Update()
    {
        if (timerStarted && timerSet)
        {
            // Formatting example: with 26h 5m 3s left the first branch prints 26:05:03, with 1h 2m
            // 3s the second prints 1:02:03, and under an hour only mm:ss is shown, e.g. 04:09.
            TimeSpan time = countdownTime - DateTime.Now;

            if (time.TotalHours >= 24)
                timerText.text = $"{Mathf.FloorToInt((float) time.TotalHours)}{time.ToString(@"\:mm\:ss")}";
            else if (time.TotalSeconds >= 3600)
                timerText.text = $"{Mathf.FloorToInt((float) time.TotalSeconds / 3600)}{time.ToString(@"\:mm\:ss")}";
            else
                timerText.text = $@"{time.ToString(@"mm\:ss")}";

            // The card removes itself once the countdown reaches zero or goes past it.
            if (!(time.TotalSeconds <= 0))
                return;

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Must run before AttemptPurchase or ShowAllUnlockablesInMysteryOffer, which rely on the
    /// stored handlers and offer.
    /// </summary>
    public void SetupPack(GooseShopHandler handler, ShopConfirmationHandler confirmationHandler,
        OfferSpriteData offerSpriteData, PlayerOffers offer)
    {
        this.handler = handler;
        this.confirmationHandler = confirmationHandler;
        this.offerSpriteData = offerSpriteData;
        this.offer = offer;

        SetupOffer();
    }

    /// <summary>
    /// Swaps only the offer and rebuilds the card; the handlers and sprite data from SetupPack
    /// stay.
    /// </summary>
    public void RefreshOfferData(PlayerOffers offer)
    {
        this.offer = offer;
        SetupOffer();
    }
        
    private void SetupOffer()
    {
        // Empty fields leave the prefab's existing text in place rather than blanking it.
        if (!string.IsNullOrEmpty(offer.name))
            headerText.text = offer.name;

        if (!string.IsNullOrEmpty(offer.Description))
            descriptionText.text = offer.Description;

        if (!string.IsNullOrEmpty(offer.AvailabilityText))
        {
            availabilityText.gameObject.SetActive(true);
            availabilityText.text = offer.AvailabilityText;
        }

        // Create cards
        for (int i = 0; i < offer.Cosmetics.Count; i++)
        {
            PlayerOfferCosmetic cosmetic = offer.Cosmetics[i];
            // A missing or unknown rarity string falls back to Common, so a banner is still looked
            // up.
            EUnlockableTier tier = 
                Enum.TryParse(cosmetic.RarityTier, out EUnlockableTier tierOut) ? 
                tierOut : EUnlockableTier.Common;

            // For a mystery offer every card is Secret; otherwise only cosmetics that carry secret
            // text are hidden. offerCards needs at least as many slots as the offer has cosmetics.
            offerCards[i].Setup(offer.MysteryOffer || !string.IsNullOrEmpty(cosmetic.SecretText)
                ? ECosmeticOfferCardType.Secret
                : ECosmeticOfferCardType.Reveal, offerSpriteData.GetTierSprite(tier), cosmetic.Type,
                offerSpriteData.GetCosmeticSprite(cosmetic.Id), cosmetic.SecretText);

        }

        // Order cards
        bool tileVisible = false;
        // Used slots get their index, the cosmetic count and a position from CardPositions, or 0
        // when that list is shorter. Unused slots are hidden. A single cosmetic is scaled by 3.
        // The tile shows only if at least one slot is used.
        for (int i = 0; i < offerCards.Length; i++)
        {
            if (i < offer.Cosmetics.Count)
            {
                offerCards[i].SetPosition(i, offer.Cosmetics.Count,
                    offer.CardPositions.Count > i ? offer.CardPositions[i] : 0);
                tileVisible = true;

                if (offer.Cosmetics.Count == 1)
                    offerCards[i].ScaleCard(3);
            }
            else
                offerCards[i].gameObject.SetActive(false);
        }
        tile.gameObject.SetActive(tileVisible);

        if (offer.DiscountPercent > 0)
        {
            discount.SetActive(true);
            discountText.text = offer.DiscountText;
        }

        // Subscriptions never get a timer. There are three cases. With no dates, the timer counts
        // down to the next local midnight. With a start date still ahead, it holds the start time
        // and stays unstarted. Otherwise it counts down to the end date, if one exists.
        if (offer.offerType != (int) ProductType.Subscription && MarketplaceManagerNew.Instance.IsOfferTimeBased(offer))
        {
            timer.gameObject.SetActive(true);
            timer.fillAmount = 1;

            if (string.IsNullOrEmpty(offer.DateStart) && string.IsNullOrEmpty(offer.DateEnd))
            {
                countdownTime = DateTime.Today.AddDays(1);
                timerStarted = true;
            }
            else if (!string.IsNullOrEmpty(offer.DateStart) &&
                     DateTime.UtcNow - Convert.ToDateTime(offer.DateStart) < TimeSpan.Zero)
            {
                countdownTime = DateTime.SpecifyKind(Convert.ToDateTime(offer.DateStart), DateTimeKind.Utc).ToLocalTime();
                timerStarted = false;
            }
            else
            {
                timerStarted = true;

                // Without an end date timerSet stays false, so Update never redraws the timer or
                // destroys the card.
                timerSet = !string.IsNullOrEmpty(offer.DateEnd);
                if (timerSet)
                    countdownTime = DateTime.SpecifyKind(Convert.ToDateTime(offer.DateEnd), DateTimeKind.Utc).ToLocalTime();
            }
        }

        // The button starts disabled; only the pricing branches below or SetProduct enable it.
        purchaseButton.SetInteractable(false);
        mysteryInfoButton.gameObject.SetActive(offer.offerType == (int) ProductType.MysteryOffer);
        mysteryInfoButton?.onClick.AddListener(ShowAllUnlockablesInMysteryOffer);
        
        purchaseButton.gameObject.SetActive(offer.offerType != (int) ProductType.MysteryOffer); // Hide the purchase button for the mystery offers

        // Both SetCentsPrice and the price branch reactivate the purchase button, so they override
        // the mystery-offer hide above.
        if (!string.IsNullOrEmpty(offer.Currency))
        {
            availabilityText.gameObject.SetActive(false);
            SetCentsPrice();
        }
        else
        {
            // Member offers and offers with no price are handled by SetProductNonMobile.
            if (!string.IsNullOrEmpty(offer.price) && !(offer.offerType == (int)LevelSelect.EType.MemberOffer))
            {
                purchaseButton.gameObject.SetActive(true);
                purchaseButton.SetInteractable(true);

                purchaseButton.SetText(offer.price);
            }
            else
                SetProductNonMobile();
        }
    }

    private void SetCentsPrice()
    {
        purchaseButton.gameObject.SetActive(true);
        purchaseButton.SetInteractable(true);

        purchaseButton.SetText(offer.DisplayPrice);
    }

    private void Purchased()
    {
        if (LocalPlayerStats.Instance != null)
            LocalPlayerStats.Instance.VerifyIAPPurchase(purchaseTarget);
    }

    /// <summary>
    /// The amount checked and sent is Cost plus CostDiscount; for example, Cost 80 with
    /// CostDiscount 20 gives 100. When that sum is 0 or less, the offer must instead appear in the
    /// coded equipment or gem id lists.
    /// </summary>
    public async void AttemptPurchase()
    {
        bool canPurchase = false;

        if (offer.Cost + offer.CostDiscount > 0)
            canPurchase = MarketplaceManagerNew.Instance.CheckBalance(offer.Currency, offer.Cost + offer.CostDiscount);
        else
            canPurchase = CanPurchase();

        if (canPurchase)
        {
            LoadingScreenBehaviour.Instance?.StartLoader(1);
            // The loader's progress is truncated to an int and sent along; with no loading screen
            // it is 0.
            Objects.RequestResponse<Objects.BackendResponse> response = await RequestBuyOffer.Submit(offer.id, offer.Cost + offer.CostDiscount, (int) (LoadingScreenBehaviour.Instance?.Progress ?? 0));
            LoadingScreenBehaviour.Instance?.Stop(false);

            if (response.Success)
            {
                // The response's currency, offers and unlocked cosmetics replace the local state.
                // UIShopMenu is found by scene search, so one must exist.
                LocalPlayerStats.Instance.UpdateCurrency(response.response.Currency);
                confirmationHandler.UpdateOfferBundle(response.response.CurrentOffers, offer);
                FindObjectOfType<UIShopMenu>().DemuxCosmeticUnlockableData(response.response.UnlockedCosmetics, response.response.CurrentOffers);
            }
            else
                confirmationHandler.ShowFailPurchase();
        }
        else
            confirmationHandler.ShowFailPurchase();
    }

    public void OnPurchaseSuccess()
    {
        Purchased();
    }

    public void OnPurchaseFail()
    {
        confirmationHandler.ShowFailPurchase();
    }

    /// <summary>
    /// Both overloads ignore their arguments and only mark the product available and enable the
    /// button.
    /// </summary>
    public void SetProduct(bool available, Product product, bool hasReceipt)
    {
        isProductAvailable = true;
        purchaseButton.SetInteractable(true);
    }

    public void SetProduct(bool available, ProductVo product, bool hasReceipt)
    {
        isProductAvailable = true;
        purchaseButton.SetInteractable(true);
    }

    /// <summary>
    /// Does nothing unless a UIShopItem sits on this object; mystery offers and items with an
    /// earned-currency cost are left untouched.
    /// </summary>
    public void SetProductNonMobile()
    {
        if (TryGetComponent(out UIShopItem itemData))
        {
            if (itemData.FitItem.productType == (int) ProductType.MysteryOffer) return;
            if (itemData.FitItem.earnedCurrencyCost > 0) return;

            // IAP items show their store price and hide the availability text.
            if (MarketplaceManagerNew.Instance.IsProductIAP(itemData))
            {
                PurchaseButton.gameObject.SetActive(true);
                PurchaseButton.SetText(itemData.FitItem.price);

                availabilityText.gameObject.SetActive(false);
            }
            else if (itemData.FitItem.priceType == (int) BackendType.EITCost)
            {
                // There are three scenarios for an item:
                // 1. Not Purchased - purchase is always possible
                // 2. Partially Purchased - purchase is possible for a limit amount beyond which even if affordable is impossible
                // 3. Fully Purchased - when maximum amount is reached purchase is not possible
                if (MarketplaceManagerNew.Instance
                        .IsFullyPurchased(LocalPlayerStats.Instance, itemData.FitItem.bundleConditions))
                {
                    PurchaseButton.gameObject.SetActive(true);
                    PurchaseButton.SetInteractable(false);
                    PurchaseButton.SetText("Maxed Out");

                    availabilityText.gameObject.SetActive(false);
                }
                else
                {
                    PurchaseButton.gameObject.SetActive(true);
                    // When not maxed, the button keeps its current label if it is interactable and
                    // shows Maxed Out if it is not.
                    PurchaseButton.SetText(PurchaseButton.GetInteractableState()
                        ? PurchaseButton.GetButton().GetComponentInChildren<TMP_Text>().text
                        : "Maxed Out");
                }
            }
            else
            {
                PurchaseButton.gameObject.SetActive(true);
                PurchaseButton.SetText(itemData.FitItem.price);
            }
        }
    }

    /// <summary>
    /// Serves free offers: true only when the offer id is in the coded equipment or gem id lists.
    /// </summary>
    private bool CanPurchase()
    {
        return EquipmentInventory.CodedEquipmentIDList.Contains(offer.id) ||
               PlayerInventory.CodedGemIDList.Contains(offer.id);
    }

    public void ShowAllUnlockablesInMysteryOffer()
    {
        // Raycast blocking on the misc list is turned on over one second before this offer's
        // contents are shown; handler comes from SetupPack.
        handler.miscItemsList.gameObject.GetComponent<CanvasGroup>().ActivateBlocksRaycastOverTime(1.0f);
        handler.miscItemsList.ShowMysteryOfferContent(offer.id);
    }
}
