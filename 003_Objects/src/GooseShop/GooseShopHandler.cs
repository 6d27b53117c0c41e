/*
 * Declares the inspector-wired references and runtime state of a Unity MonoBehaviour shop handler
 * that also implements IStorePurchase. The class is partial, so these fields are shared with the
 * class's other parts. Serialized fields are grouped under Separator headings: managers, panels,
 * layout, shop containers, claim offers, confirmation, mystery offers, popup and gamepad.
 * Unserialized fields hold per-instance state that starts at default values.
 */
using System;
using System.Collections.Generic;
using Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace GooseShop;

public partial class GooseShopHandler : MonoBehaviour, IStorePurchase
{
	[Separator("Managers", true)]
	[SerializeField]
	private IAPManager iapManager;

	[Separator("Panels", true)]
	[SerializeField]
	private GameObject bannedField;

	[SerializeField]
	private GameObject tab;

	[SerializeField]
	private GameObject[] views;

	[Separator("Shop Layout", true)]
	[SerializeField]
	private RectTransform layoutRect;

	[SerializeField]
	private ShopSizeLayout standaloneLayout;

	[SerializeField]
	private ShopSizeLayout mobileLayout;

	[Separator("Shop", true)]
	[SerializeField]
	private RectTransform tabContainer;

	[SerializeField]
	private RectTransform offersTab;

	[SerializeField]
	private RectTransform goldTab;

	[Space(10f)]
	[SerializeField]
	private ScrollRect scrollRect;

	[SerializeField]
	private GameObject shopHorizontalParentPrefab;

	[SerializeField]
	private SerializableDictionary<EShopPackPrefab, ShopPackPrefab> shopPackPrefabs;

	[SerializeField]
	private GameObject claimOfferDivider;

	[SerializeField]
	private Transform claimContainer;

	[SerializeField]
	private Transform offerContainer;

	[SerializeField]
	private GameObject offerContainerEmptyMessage;

	[SerializeField]
	private Transform eventContainer;

	[SerializeField]
	private GameObject eventContainerEmptyMessage;

	[SerializeField]
	private Transform goldContainer;

	[SerializeField]
	private GameObject goldContainerEmptyMessage;

	[SerializeField]
	private RectTransform[] shopTabRects;

	[SerializeField]
	private ClaimOfferHandler refreshButtonMobile;

	/// <summary>
	/// Not serialized, so Unity leaves it null; it has to be assigned before any lookup by string
	/// key.
	/// </summary>
	private Dictionary<string, ShopParent> shopParents;

	[Separator("Claim Offers", true)]
	[SerializeField]
	private GameObject claimOfferHorizontalContainerPrefab;

	[SerializeField]
	private ClaimOfferHandler refreshOffersPrefab;

	[SerializeField]
	private ClaimOfferHandler claimOfferPrefab;

	[SerializeField]
	private ScrollRect webSteamScrollRect;

	[SerializeField]
	private Transform[] claimOfferContainers;

	[SerializeField]
	private Button goToShopButton;

	[SerializeField]
	private ClaimOfferHandler refreshButtonWeb;

	[SerializeField]
	private GameObject refreshButtonContainer;

	[SerializeField]
	private GameObject specialOffersTextContainer;

	[SerializeField]
	private TMP_Text specialOffersText;

	/// <summary>
	/// Not serialized, so it starts at zero on every instance.
	/// </summary>
	private int claimOfferHorizontalCount;

	/// <summary>
	/// Public fields are serialized by Unity without SerializeField and can also be reached from
	/// other classes.
	/// </summary>
	[Separator("Offer Confirmation", true)]
	public ShopConfirmationHandler confirmationHandler;

	[Separator("Mystery Offers", true)]
	public MysteryItemPanelHandler mysteryItemPanelHandler;

	[Separator("Popup", true)]
	[SerializeField]
	private GameObject popup;

	[SerializeField]
	private TMP_Text popupHeader;

	[SerializeField]
	private TMP_Text popupMessage;

	[SerializeField]
	private Button popupButton;

	[SerializeField]
	private TMP_Text popupButtonText;

	[SerializeField]
	private GameObject popupLoadingObj;

	[Separator("Gamepad", true)]
	[SerializeField]
	private GamepadNavHelper gamepadNavHelper;

	[SerializeField]
	private bool bypass;

	[SerializeField]
	private List<GamepadNavigationGridElement> tabToggleElements;

	private int currentSelectedRow;

	private int currentView;

	private bool onGrid;

	/// <summary>
	/// A two-level lookup: an outer string key selects an inner dictionary whose string keys map to
	/// ShopPackHandler instances. Like shopParents, it starts null.
	/// </summary>
	private Dictionary<string, Dictionary<string, ShopPackHandler>> catalog;

	/// <summary>
	/// These flags are not serialized and start false on every new instance.
	/// </summary>
	private bool isInitialized;

	private bool fetchingData;

	private bool firstRefresh;

	private bool isRebuilding;

	/// <summary>
	/// Static, so one value is shared by every instance of the handler; it starts false.
	/// </summary>
	public static bool TriggerReset;

	/// <summary>
	/// Marked Serializable so its two public string fields can be serialized as a plain data
	/// object.
	/// </summary>
	[Serializable]
	private class PurchaseUserData
	{
		public string uid;

		public string steamid;
	}
}
