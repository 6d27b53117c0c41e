using System;
using System.Collections.Generic;
using Shop;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's HUD: its panels (menu, shop, loading, user, info help), the battle pass it shows, its
/// message panels, its tutorial and license panels, its popup queue and the store's purchase state.
/// </summary>
public class HUDManager : MonoBehaviour
{
	/// <summary>A message panel (error or confirmation), shown in the game's message box.</summary>
	public class MessagePanel
	{
		private readonly string title;

		public MessagePanel(string title) => this.title = title;

		/// <summary>The text shown last; empty before any.</summary>
		public string CurrentText { get; private set; } = string.Empty;

		public void Open(string message, string button1Label, Action button1Action, string button2Label = "", Action button2Action = null, bool single = false)
		{
			CurrentText = message;
			MessageBox box = MessageBox.Instance;
			if (box == null)
				return;
			bool secondButton = !single && !string.IsNullOrEmpty(button2Label);
			box.InitializeFields(title, message, button1Label, button1Action, button2Label, button2Action, false, true, secondButton);
			box.gameObject.SetActive(true);
		}

		public string GetCurrentCanvasText() => CurrentText;
	}

	/// <summary>A panel of the HUD, open while its object shows.</summary>
	[Serializable]
	public class HUDPanel
	{
		public GameObject gameObject;

		public bool IsPanelOpen() => gameObject != null && gameObject.activeInHierarchy;

		public void ClosePanel()
		{
			if (gameObject != null)
				gameObject.SetActive(false);
		}
	}

	/// <summary>Starts a tutorial once: each is marked seen in the player's preferences.</summary>
	public class TutorialPanelHandler
	{
		public TutorialSequenceName? CurrentSequence { get; private set; }

		public object CurrentData { get; private set; }

		public bool CheckToStart(TutorialSequenceName sequence, bool force = false, object data = null)
		{
			string key = "tutorial_" + sequence;
			if (!force && PlayerPrefs.GetInt(key, 0) == 1)
				return false;
			PlayerPrefs.SetInt(key, 1);
			CurrentSequence = sequence;
			CurrentData = data;
			return true;
		}
	}

	/// <summary>Shows what an auto claim gave.</summary>
	public class LicensePanelHandler
	{
		public FlightLicenseConfirmation Shown { get; private set; }

		public void ShowLicenses(FlightLicenseConfirmation confirmation) => Shown = confirmation;
	}

	/// <summary>The popups waiting to be shown, in order.</summary>
	public class PopupQueue
	{
		public class Entry
		{
			public string text;
			public string subtitle;
			public bool positive;
			public PopupSubtype subtype;
		}

		public readonly Queue<Entry> Entries = new Queue<Entry>();

		public void Add(string text, string subtitle, bool positive = true, PopupSubtype subtype = PopupSubtype.INFO) =>
			Entries.Enqueue(new Entry { text = text, subtitle = subtitle, positive = positive, subtype = subtype });
	}

	/// <summary>Whether a store purchase is running, shown by its indicator.</summary>
	public class PurchaseState
	{
		public GameObject indicator;

		public bool IsPurchasing { get; set; }

		public void SetPurchasing()
		{
			IsPurchasing = true;
			UpdateVisibility();
		}

		public void UpdateVisibility()
		{
			if (indicator != null)
				indicator.SetActive(IsPurchasing);
		}
	}

	private static HUDManager instance;

	[SerializeField] private GameObject menuPanel;
	[SerializeField] private GameObject shopPanel;
	[SerializeField] private GameObject loadingPanel;
	[SerializeField] private GameObject infoHelpPanel;
	[SerializeField] private Toggle profileTab;

	public HUDPanel UserPanel = new HUDPanel();

	public GameObject SecondBattlePassSummaryContainer;

	public readonly MessagePanel ErrorPanel = new MessagePanel("Error");

	public readonly MessagePanel ConfirmationPanel = new MessagePanel("Confirm");

	public readonly TutorialPanelHandler TutorialPanel = new TutorialPanelHandler();

	public readonly LicensePanelHandler LicensePanel = new LicensePanelHandler();

	private readonly PopupQueue popupQueue = new PopupQueue();

	private readonly PurchaseState hasPurchased = new PurchaseState();

	/// <summary>The store's catalogue of items the HUD sells.</summary>
	[SerializeField] private List<IAPCatalog> storeInventoryItems = new List<IAPCatalog>();

	private FlightPass currentBattlePass;

	/// <summary>The panel shown over the menu; closed by ClosePanel.</summary>
	public GameObject CurrentPanel;

	/// <summary>Whether the player is switching profiles (the battle pass waits).</summary>
	public bool changingProfile;

	public static HUDManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<HUDManager>();
				if (instance == null)
					instance = new GameObject(nameof(HUDManager)).AddComponent<HUDManager>();
			}
			return instance;
		}
	}

	private void Awake()
	{
		instance = this;
		if (SecondBattlePassSummaryContainer == null)
		{
			SecondBattlePassSummaryContainer = new GameObject(nameof(SecondBattlePassSummaryContainer));
			SecondBattlePassSummaryContainer.transform.SetParent(transform, false);
		}
	}

	/// <summary>The battle pass shown: the one set, or the player's current flight.</summary>
	public FlightPass GetPlayerBattlePass() =>
		currentBattlePass ?? CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight;

	public void SetCurrentBattlePass(FlightPass pass) => currentBattlePass = pass;

	public bool IsDoingTransition() => Main.UIManager.IsFading;

	public bool IsChangingProfile() => changingProfile;

	public bool IsInfoHelpOpen() => infoHelpPanel != null && infoHelpPanel.activeInHierarchy;

	public List<IAPCatalog> GetStoreInventoryItems() => storeInventoryItems;

	public PurchaseState GetHasPurchased() => hasPurchased;

	/// <summary>The purchase ended: the indicator goes.</summary>
	public void UpdatePlayerPurchases()
	{
		hasPurchased.IsPurchasing = false;
		hasPurchased.UpdateVisibility();
	}

	public PopupQueue GetPopupQueue() => popupQueue;

	public void ClosePanel()
	{
		if (CurrentPanel != null)
			CurrentPanel.SetActive(false);
		CurrentPanel = null;
	}

	public void OpenMenu(bool animate) => SetActive(menuPanel, true);

	public void OpenMenuWithoutAnimation() => SetActive(menuPanel, true);

	public void OpenShopPanelOnly()
	{
		SetActive(menuPanel, false);
		SetActive(shopPanel, true);
		CurrentPanel = shopPanel;
	}

	public void OpenLoading(bool open) => SetActive(loadingPanel, open);

	public void SelectProfileTab()
	{
		if (profileTab != null)
			profileTab.isOn = true;
	}

	private static void SetActive(GameObject panel, bool active)
	{
		if (panel != null)
			panel.SetActive(active);
	}
}
