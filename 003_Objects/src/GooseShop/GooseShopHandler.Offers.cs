using System.Collections.Generic;
using Assets.Scripts.Objects;
using Objects;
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

	/// <summary>The catalogue starts again, empty, and the tab shown is shown again.</summary>
	public void InitiateCatalogs()
	{
		catalog = new Dictionary<string, Dictionary<string, ShopPackHandler>>();
		isInitialized = true;
		ReloadCurrentTab();
	}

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
