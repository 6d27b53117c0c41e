using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Handlers.LobbyHandlers;

/// <summary>
/// The customization panel as the menu opens it: on a tab (or the sub-tab of one), closed by its back button or the
/// gamepad's back; and the outfit the player wears, by slot type.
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
	}

	private void OnDisable()
	{
		if (InputManager.HasInstance)
			InputManager.Instance.RemoveLastBackAction(BACK_ACTION_PANEL);
	}

	public void ClosePanel() => gameObject.SetActive(false);

	/// <summary>The player wears the item in its slot type.</summary>
	public void Equip(string unlockableType, string unlockableId) => EquippedUnlockables[unlockableType] = unlockableId;

	/// <summary>The tab open now; null when none is.</summary>
	public CollectablesTabHandler GetActiveTab() => tabs?.Values.FirstOrDefault(t => t.IsActive());
}
