using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Objects;
using Assets.Scripts.Stats;
using NetworkArcade.Request.Backend;
using Objects;
using Shop;
using UnityEngine;

namespace GooseShop;

/// <summary>
/// The shop as its offer slots drive it: the layout in use, the tab shown, the day's ads, the
/// coins machine, an offer's reward claimed, the mystery offers, and the shop's dialog and loading.
/// </summary>
public partial class GooseShopHandler
{
	/// <summary>The shop's tabs, in their views' order.</summary>
	public enum ShopTab
	{
		OFFERS,
		GOLD,
		EVENTS
	}

	[SerializeField]
	private Color titleColor = Color.white;

	[SerializeField]
	private CoinsMachineController coinsMachineController;

	/// <summary>Whether the shop shows its mystery offers.</summary>
	public bool ShowMysteryStatus { get; private set; } = true;

	/// <summary>Whether the shop is laid out small (the mobile layout).</summary>
	public bool IsSmallFormatting() => Application.isMobilePlatform;

	public Color GetTitleColor() => titleColor;

	public int GetTotalAdToday() => OfflineCloudPlayerDataHandler.AdCount;

	public ShopTab GetCurrentTab() => (ShopTab)currentView;

	public CoinsMachineController GetCoinsMachineController() =>
		coinsMachineController != null ? coinsMachineController : coinsMachineController = GetComponentInChildren<CoinsMachineController>(true) ?? gameObject.AddComponent<CoinsMachineController>();

	/// <summary>The offer's rewards go to the player: its currencies to the wallets, its unlockables to the player's unlockables.</summary>
	public void ClaimOfferReward(PlayerOffers offer, bool isOnline = true)
	{
		if (offer == null)
			return;
		Dictionary<string, UserWallet> wallets = ClawMachine.CurrencyManager.instance.wallets;
		List<string> unlockables = DataHelper.UserData.userData.unlockableData;
		foreach (OfferUnlockable content in offer.GetOfferContents())
		{
			if (content.type == OfferUnlockable.EOfferUnlockableType.Currency && content.id != null)
			{
				if (!wallets.TryGetValue(content.id, out UserWallet wallet))
					wallets[content.id] = wallet = new UserWallet { currencyName = content.id };
				wallet.value += content.value;
				wallet.lifetimeEarned += content.value;
			}
			else if (content.type == OfferUnlockable.EOfferUnlockableType.Unlockable && content.id != null && !unlockables.Contains(content.id))
			{
				unlockables.Add(content.id);
			}
		}
		offer.opened++;
	}

	/// <summary>The view of the tab shown is shown again (the others hidden).</summary>
	public void ReloadCurrentTab()
	{
		if (views == null)
			return;
		for (int i = 0; i < views.Length; i++)
			if (views[i] != null) views[i].SetActive(i == currentView);
	}

	/// <summary>The shop's currency counters show the player's balances.</summary>
	public void RefreshCurrencyStatsUI()
	{
		foreach (CurrencyCustomizationHandler counter in GetComponentsInChildren<CurrencyCustomizationHandler>(true))
			counter.SetValue(ClawMachine.CurrencyManager.instance.GetBalance(counter.currencyID).ToString());
	}

	/// <summary>The mystery item panel opens on the loot just claimed.</summary>
	public void Mystery_OpenLoot(ClaimOfferHandler claimOfferHandler)
	{
		if (mysteryItemPanelHandler != null)
			mysteryItemPanelHandler.gameObject.SetActive(true);
	}

	/// <summary>The offer's step moves on (the next of its steps is offered).</summary>
	public void ProgressCatalogTab(PlayerOffers offer)
	{
		if (offer != null)
			offer.currentIndex++;
	}

	/// <summary>The sprites the packs show their offers with.</summary>
	[SerializeField]
	private OfferSpriteData offerSpriteData;

	/// <summary>Each time it is shown, the shop lists its offers with the player's balances as the backend holds them.</summary>
	private void OnEnable()
	{
		if (!fetchingData)
			InitiateCatalogs();
	}

	/// <summary>
	/// The catalogue starts again: the backend's offers (with the player's balances) are fetched, and each offer gets a
	/// pack in the offers' container (the pack prefab of its number of cosmetics, when the shop has one), whose purchase
	/// button buys it with the game's currency, or in the store for real money; then the tab shown is shown again.
	/// </summary>
	public async void InitiateCatalogs()
	{
		fetchingData = true;
		ShowLoadingPanel(true);
		RequestResponse<BackendResponse> response = await RequestOffers.Submit();
		fetchingData = false;
		ShowLoadingPanel(false);
		if (!response.Success)
		{
			DialogLog(DialogBoxIDs.DIALOG_TYPE_GENERIC_ERROR, "Unable to load the shop, please try again later.");
			return;
		}
		LocalPlayerStats.Instance?.UpdateCurrency(response.response.Currency);
		foreach (Dictionary<string, ShopPackHandler> packs in catalog?.Values ?? Enumerable.Empty<Dictionary<string, ShopPackHandler>>())
			foreach (ShopPackHandler old in packs.Values)
				Destroy(old.gameObject);
		var offers = new Dictionary<string, ShopPackHandler>();
		catalog = new Dictionary<string, Dictionary<string, ShopPackHandler>> { [ShopTab.OFFERS.ToString()] = offers };
		foreach (PlayerOffers offer in response.response.CurrentOffers ?? new PlayerOffers[0])
		{
			// A kind of pack with no prefab has none to look up: its offers are not listed.
			if (!shopPackPrefabs.TryGetValue(PackPrefab(offer), out ShopPackPrefab packPrefab))
				continue;
			ShopPackHandler pack = Instantiate(packPrefab.prefab, offerContainer).GetComponent<ShopPackHandler>();
			pack.SetupPack(this, confirmationHandler, offerSpriteData, offer);
			pack.purchaseTarget = offer.GetStoreId();
			pack.PurchaseButton.SetListener(string.IsNullOrEmpty(offer.Currency) ? () => BuyInStore(pack) : pack.AttemptPurchase);
			offers[offer.id] = pack;
		}
		if (offerContainerEmptyMessage != null)
			offerContainerEmptyMessage.SetActive(offers.Count == 0);
		isInitialized = true;
		ReloadCurrentTab();
	}

	/// <summary>The pack prefab of an offer: by the number of cosmetics it holds (none: a currency pack).</summary>
	private static EShopPackPrefab PackPrefab(PlayerOffers offer) => offer.Cosmetics.Count switch
	{
		0 => EShopPackPrefab.ShopPackCurrency,
		1 => EShopPackPrefab.ShopPackOne,
		2 => EShopPackPrefab.ShopPackTwo,
		3 => EShopPackPrefab.ShopPackThree,
		_ => EShopPackPrefab.ShopPackFull
	};

	/// <summary>A real-money offer is bought in the store; how it went goes to the pack the purchase is of.</summary>
	private void BuyInStore(ShopPackHandler pack)
	{
		iapManager.OnPurchasedItem -= OnStorePurchase;
		iapManager.OnPurchasedItem += OnStorePurchase;
		iapManager.OnPurchaseItemFailed -= OnStorePurchaseFailed;
		iapManager.OnPurchaseItemFailed += OnStorePurchaseFailed;
		iapManager.AttemptPurchase(new IAPManager.IAPPurchase(pack.purchaseTarget, pack));
	}

	private void OnStorePurchase(IAPManager.IAPPurchase purchase, IAPPurchaseBody body) => purchase.offer?.OnPurchaseSuccess();

	private void OnStorePurchaseFailed(IAPManager.IAPPurchase? purchase, string reason) => purchase?.offer?.OnPurchaseFail();

	/// <summary>Shows the shop's popup: an error or a success, with the text given.</summary>
	public void DialogLog(int dialogType, string content)
	{
		if (popup == null)
			return;
		if (popupHeader != null)
			popupHeader.text = dialogType == DialogBoxIDs.DIALOG_TYPE_GENERIC_ERROR ? "Error" : "Success";
		if (popupMessage != null)
			popupMessage.text = content;
		if (popupLoadingObj != null)
			popupLoadingObj.SetActive(false);
		popup.SetActive(true);
	}

	/// <summary>The loading shows (or goes); with handleUiNavigation the gamepad can't move while it shows.</summary>
	public void ShowLoadingPanel(bool show, bool handleUiNavigation = false)
	{
		if (popupLoadingObj != null)
			popupLoadingObj.SetActive(show);
		if (handleUiNavigation && gamepadNavHelper != null)
			gamepadNavHelper.enabled = !show;
	}

	public void SetShowMysteryStatus(bool show)
	{
		ShowMysteryStatus = show;
		if (specialOffersTextContainer != null)
			specialOffersTextContainer.SetActive(show);
	}
}
