using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Managers;
using Managers.InfoManagers;
using Objects;
using UnityEngine;

namespace Handlers.LobbyHandlers;

/// <summary>
/// The customization panel as the menu opens it: on a tab (or the sub-tab of one), closed by its back button or the
/// gamepad's back; the items the player owns, a tile each, listed when it shows; and the outfit the player wears, by
/// slot type.
/// </summary>
public partial class PlayerCustomizationPanelHandler
{
	private const string BACK_ACTION_PANEL = "Customization";

	/// <summary>The item the player wears in each slot type (the outfit presets compare against it).</summary>
	public static readonly Dictionary<string, string> EquippedUnlockables = new Dictionary<string, string>();

	private void Awake()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		if (backButton != null)
			backButton.onClick.AddListener(ClosePanel);
	}

	/// <summary>Opens the panel on the tab holding the sub-tab (its first tab when none is named or none holds it).</summary>
	public void OpenPanel(string subTab)
	{
		gameObject.SetActive(true);
		CollectablesTabHandler tab = tabs?.Values.FirstOrDefault(t => !string.IsNullOrEmpty(subTab) && (t.id == subTab || t.GetSubTab(subTab) != null))
			?? tabs?.Values.OrderBy(t => t.tabIndex).FirstOrDefault();
		foreach (CollectablesTabHandler other in tabs?.Values ?? Enumerable.Empty<CollectablesTabHandler>())
			if (other != tab)
				other.OnValueChanged(false, "", false);
		tab?.OnValueChanged(true, tab.id == subTab ? "" : subTab, false);
	}

	/// <summary>Shown, the panel is what the gamepad's back button closes; the tab's toggle picked shows its tab (the others hidden).</summary>
	private void OnEnable()
	{
		if (canvasGroup != null)
		{
			canvasGroup.alpha = 1f;
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		}
		ShowBalance();
		ShowAchievements();
		if (InputManager.HasInstance)
			InputManager.Instance.AddUiBackAction(new InputManager.GamepadUIBackAction(ClosePanel, true, BACK_ACTION_PANEL));
		StartCoroutine(ShowOwnedUnlockables());
	}

	/// <summary>The tiles of the items the player owns, by item id.</summary>
	private readonly Dictionary<string, BaseUnlockablePrefabHandler> ownedTiles = new Dictionary<string, BaseUnlockablePrefabHandler>();

	/// <summary>
	/// The player's unlockables are loaded again from the backend; then the tab holding a kind's sub-tab lists the items
	/// of that kind the player owns, a tile each (the unlockable prefab), and a tile picked equips its item.
	/// </summary>
	private IEnumerator ShowOwnedUnlockables()
	{
		yield return UnlockablesManager.I.LoadUnlockables();
		foreach (CollectablesTabHandler tab in tabs.Values)
			tab.ClearScrollRects();
		ownedTiles.Clear();
		UnlockablesManager.OwnedUnlockables owned = UnlockablesManager.I.unlockables;
		foreach (var (type, items) in new[] { (BaseUnlockablePrefabHandler.UnlockableType.Hats, owned.Hats), (BaseUnlockablePrefabHandler.UnlockableType.Clothes, owned.Clothes) })
		{
			string kind = type.ToString();
			CollectablesTabHandler tab = tabs.Values.FirstOrDefault(t => t.GetSubTabFromUnlockableType(kind) != null);
			if (tab == null)
				continue;
			foreach (UnlockablesManager.OwnedUnlockable item in items.Where(item => item.unlocked))
			{
				BaseUnlockablePrefabHandler tile = Instantiate(unlockablePrefab).GetComponent<BaseUnlockablePrefabHandler>();
				tile.unlockableInfo = new UnlockableInfo { id = item.metadataId, uniqueName = item.metadataId, type = type };
				tile.selectedToggle.group = collectibleToggleGroup;
				tile.selectedToggle.onValueChanged.AddListener(on => { if (on) Equip(kind, item.metadataId); });
				ownedTiles[item.metadataId] = tile;
				tab.SetUnlockable(tab.id, kind, item.metadataId, ownedTiles);
			}
		}
	}

	private void OnDisable()
	{
		if (InputManager.HasInstance)
			InputManager.Instance.RemoveLastBackAction(BACK_ACTION_PANEL);
	}

	public void ClosePanel() => gameObject.SetActive(false);

	/// <summary>
	/// The player wears the item in its slot type ("Hats", "Clothes"): the main manager keeps it in the player's cosmetics
	/// (made first from its temporary ones, when the player has none yet) and in the player's Photon properties.
	/// </summary>
	public void Equip(string unlockableType, string unlockableId)
	{
		EquippedUnlockables[unlockableType] = unlockableId;
		MainManager main = MainManager.I;
		if (UserInfoManager.I.Cosmetics == null)
			main.ChangeCosmetics(new CosmeticsData(main));
		if (unlockableType == nameof(BaseUnlockablePrefabHandler.UnlockableType.Hats))
			main.ChangeHat(unlockableId, true);
		else if (unlockableType == nameof(BaseUnlockablePrefabHandler.UnlockableType.Clothes))
			main.ChangeClothes(unlockableId, true);
	}

	/// <summary>The tab open now; null when none is.</summary>
	public CollectablesTabHandler GetActiveTab() => tabs?.Values.FirstOrDefault(t => t.IsActive());
}
