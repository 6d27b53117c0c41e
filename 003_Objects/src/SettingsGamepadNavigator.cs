/*
 * Builds gamepad navigation for each settings tab. Every Setup method gathers one tab's
 * Selectables in order and passes them to SelectableSelector.AutomaticNavigation or
 * NavigationPolicy to link them. The controls tab picks one of four layouts from the platform, the
 * touch toggle and the standalone dropdown's interactable state. The file also wires the
 * controller sensitivity sliders to a sticky bus message and restores the selection after a
 * gameplay icon change leaves none active. It tracks whether tab switching is allowed.
 */
using System.Collections;
using System.Collections.Generic;
using Handlers;
using Handlers.CommonHandlers;
using Interactive;
using Objects.UI;
using TMPro;
using UI.Settings;
using UI.Settings.NanoObjects;
using UI.Settings.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

public partial class SettingsGamepadNavigator : MonoBehaviour
{
	[Header("Sound Settings")]
	[SerializeField]
	private ScrollRect soundScrollRect;
	[SerializeField]
	private List<Selectable> soundSelectables;
	private GameObject soundFirstSelected;
	private bool soundNavSetup;
	[Header("Gameplay Settings")]
	[SerializeField]
	private Transform miscContent;
	[SerializeField]
	private Transform videoContent;
	[SerializeField]
	private Button gameplayDefault;
	[Header("Controls Settings Mobile")]
	public ScrollRect mobileGamepadScrollRect;
	[SerializeField]
	private Selectable controlsMobileDropdown;
	[SerializeField]
	private List<Selectable> mobileToggles;
	[SerializeField]
	private Button mobileTouchDefault;
	[SerializeField]
	private Slider mobileControllerSensitivitySlider;
	[SerializeField]
	private TMP_Text mobileControllerSensitivityValue;
	[SerializeField]
	private Selectable infoMobileButton;
	[Header("Controls Settings Standalone")]
	public ScrollRect standaloneGamepadScrollRect;
	[SerializeField]
	private Selectable controlsStandaloneDropdown;
	[SerializeField]
	private Selectable movementStandaloneDropdown;
	[SerializeField]
	private Selectable kbmDefaultKeybindsButton;
	[SerializeField]
	private ScrollRect standaloneKbmScrollRect;
	[SerializeField]
	private Slider standaloneControllerSensitivitySlider;
	[SerializeField]
	private TMP_Text standaloneControllerSensitivityValue;
	[Header("Players Settings")]
	[SerializeField]
	private Transform playersContent;
	[Header("Account Settings")]
	[SerializeField]
	private Button showButtonUserId;
	[SerializeField]
	private Button showButtonEmail;
	[SerializeField]
	private Button hideButtonEmail;
	[SerializeField]
	private Button changeNickname;
	[SerializeField]
	private Transform targetProviders;
	[Header("Bug Report")]
	[SerializeField]
	private Selectable categoryDropdown;
	[SerializeField]
	private Selectable subCategoryDropdown;
	[SerializeField]
	private Selectable description;
	[Header("Leave Settings")]
	[SerializeField]
	private Button mainMenuButton;
	[SerializeField]
	private Button quitButton;
	[SerializeField]
	private ClientSettings clientSettings;
	public InputRebindManager rebindManager;
	/// <summary>
	/// Starts true on each enable and becomes false when an action map other than "UI" is active;
	/// SetCanSwitchTabs can override it.
	/// </summary>
	private bool enableTabs;

	private void OnEnable()
	{
		enableTabs = true;
		if (SelectableSelector.currentActionMap != null)
		{
			enableTabs = SelectableSelector.currentActionMap.name == "UI";
		}
		// Paired with the unsubscribe in OnDisable, so a disabled navigator gets no callbacks and
		// re-enabling adds no duplicate handler.
		GameplayIconSettingValue.OnValueChanged += OnGameplayIconValueChanged;
	}

	private void OnDisable()
	{
		GameplayIconSettingValue.OnValueChanged -= OnGameplayIconValueChanged;
	}

	private void OnGameplayIconValueChanged(GameplaySettingsPack pack)
	{
		ReactivateSelectionIfInactive();
	}

	/// <summary>
	/// Replaces the first four list slots with the toggles held by OriginalUISetting, in the order
	/// SFX, music, mute in game, mute end camera.
	/// </summary>
	public void SetupSoundSettingsNavigation()
	{
		Selectable toggleSFXButton = clientSettings.OriginalUISetting.ToggleSify.ToggleSFXButton;
		Selectable toggleMusicButton = clientSettings.OriginalUISetting.ToggleSify.ToggleMusicButton;
		Selectable muteIngame = clientSettings.OriginalUISetting.muteIngame;
		Selectable muteEndCamera = clientSettings.OriginalUISetting.muteEndCamera;
		soundSelectables[0] = toggleSFXButton;
		soundSelectables[1] = toggleMusicButton;
		soundSelectables[2] = muteIngame;
		soundSelectables[3] = muteEndCamera;
		soundNavSetup = true;
	}

	public void SetupGameplaySettingsNavigation()
	{
		StartCoroutine(GameplaySettingsNavigationCor());
	}

	public void SetupControlsNav()
	{
		// On iPhone the touch-controls toggle chooses the layout. Elsewhere, an interactable
		// standalone dropdown on OriginalUISetting (not this component's field) means keyboard and
		// mouse; otherwise the gamepad layout is used.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (clientSettings.OriginalUISetting.useTouchControls.IsOn)
			{
				SetupControlsMobileTouchNav();
			}
			else
			{
				SetupControlsMobileGamepadNav();
			}
		}
		else if (clientSettings.OriginalUISetting.controlsStandaloneDropdown.interactable)
		{
			SetupControlsStandaloneKbmNav();
		}
		else
		{
			SetupControlsStandaloneGamepadNav();
		}
	}

	private void SetupControlsMobileTouchNav()
	{
		// List order is the order handed to AutomaticNavigation: dropdown, toggles, then the
		// defaults button.
		List<Selectable> list = new List<Selectable>();
		list.Add(controlsMobileDropdown);
		list.AddRange(mobileToggles);
		list.Add(mobileTouchDefault);
		ScrollRectConfigInfo scrollConfig = new ScrollRectConfigInfo(mobileGamepadScrollRect, 450f, 80f);
		// A first child whose LayoutElement ignores layout is added to the scroll config's
		// excluded elements.
		foreach (Selectable item in list)
		{
			if (item.transform.childCount > 0)
			{
				Transform child = item.transform.GetChild(0);
				if (child != null && child.gameObject.TryGetComponent<LayoutElement>(out var component) && component.ignoreLayout)
				{
					scrollConfig.excludeElements.Add(child.gameObject);
				}
			}
		}
		SelectableSelector.AutomaticNavigation(list, clientSettings.OriginalUISetting.toggleActionMode, scrollConfig);
	}

	private void SetupControlsMobileGamepadNav()
	{
		// Same as the touch layout, with the sensitivity slider appended as the last entry.
		List<Selectable> list = new List<Selectable>();
		list.Add(controlsMobileDropdown);
		list.AddRange(mobileToggles);
		list.Add(mobileTouchDefault);
		list.Add(mobileControllerSensitivitySlider);
		ScrollRectConfigInfo scrollConfig = new ScrollRectConfigInfo(mobileGamepadScrollRect, 450f, 80f);
		foreach (Selectable item in list)
		{
			if (item.transform.childCount > 0)
			{
				Transform child = item.transform.GetChild(0);
				if (child != null && child.gameObject.TryGetComponent<LayoutElement>(out var component) && component.ignoreLayout)
				{
					scrollConfig.excludeElements.Add(child.gameObject);
				}
			}
		}
		SelectableSelector.AutomaticNavigation(list, clientSettings.OriginalUISetting.toggleActionMode, scrollConfig);
	}

	private void SetupControlsStandaloneKbmNav()
	{
		List<Selectable> list = new List<Selectable>();
		list.Add(controlsStandaloneDropdown);
		list.Add(movementStandaloneDropdown);
		list.Add(kbmDefaultKeybindsButton);
		// Each binding row's button gets navigation mode None, so Unity's built-in navigation does
		// not move from it. Null rows are skipped.
		foreach (SettingsControlRow row in clientSettings.OriginalUISetting.kbmBindings.Values)
		{
			if (row != null)
			{
				row.button.navigation = new Navigation
				{
					mode = Navigation.Mode.None
				};
				list.Add(row.button);
			}
		}
		ScrollRectConfigInfo scrollConfig = new ScrollRectConfigInfo(standaloneKbmScrollRect, 0f, 80f);
		SelectableSelector.AutomaticNavigation(list, clientSettings.OriginalUISetting.toggleActionMode, scrollConfig);
		if (rebindManager != null)
		{
			// The coroutine runs on rebindManager, so its lifetime follows that object rather than
			// this one.
			rebindManager.StartCoroutine(rebindManager.InitializeBindingAction());
		}
	}

	private void SetupControlsStandaloneGamepadNav()
	{
		// Uses the sensitivity slider in place of the default-keybinds button, and lists the
		// gamepad binding rows.
		List<Selectable> list = new List<Selectable>();
		list.Add(controlsStandaloneDropdown);
		list.Add(movementStandaloneDropdown);
		list.Add(standaloneControllerSensitivitySlider);
		foreach (SettingsControlRow row in clientSettings.OriginalUISetting.gamepadBindings.Values)
		{
			if (row != null)
			{
				row.button.navigation = new Navigation
				{
					mode = Navigation.Mode.None
				};
				list.Add(row.button);
			}
		}
		ScrollRectConfigInfo scrollConfig = new ScrollRectConfigInfo(standaloneGamepadScrollRect, 0f, 80f);
		SelectableSelector.AutomaticNavigation(list, clientSettings.OriginalUISetting.toggleActionMode, scrollConfig);
		if (rebindManager != null)
		{
			rebindManager.StartCoroutine(rebindManager.InitializeBindingAction());
		}
	}

	public void SetupAccountSettingsUserIDNavigation()
	{
		// User-ID view: two buttons linked vertically with wrapping. The email view below uses the
		// hide button and nickname instead.
		NavigationPolicy.Build(this).ManageVertically(new Selectable[2] { showButtonUserId, showButtonEmail }, WrapModeEnum.Wrap);
	}

	public void SetupAccountSettingsEmailNavigation()
	{
		NavigationPolicy.Build(this).ManageVertically(new Selectable[3] { showButtonUserId, hideButtonEmail, changeNickname }, WrapModeEnum.Wrap);
	}

	public void SetupLeaveSettingsNavigation()
	{
		NavigationPolicy.Build(this).ManageHorizontally(new Selectable[2] { mainMenuButton, quitButton }, WrapModeEnum.Wrap);
	}

	public void SelectPlayerAtIndex(int index)
	{
		// Only the first child of playersContent is examined. Nothing happens if that child has no
		// PlayerRow or its parent has no EventSystem.
		IEnumerator enumerator = playersContent.GetEnumerator();
		if (!enumerator.MoveNext())
		{
			return;
		}
		PlayerRow component = ((Transform)enumerator.Current).GetComponent<PlayerRow>();
		if (component == null || component.gameObject == null)
		{
			return;
		}
		EventSystem eventSystem = component.gameObject.transform.parent.GetComponent<EventSystem>();
		if (eventSystem == null)
		{
			return;
		}
		// When the first row is not selected, index up-moves are sent to it; for example, index 3
		// sends three, and 0 or less sends none. When it is already selected, the delayed
		// coroutine gets the index.
		if (eventSystem.currentSelectedGameObject != component.gameObject)
		{
			for (int i = index; i > 0; i--)
			{
				AxisEventData eventData = new AxisEventData(eventSystem);
				eventData.moveVector = Vector2.up;
				component.OnMove(eventData);
			}
		}
		else
		{
			StartCoroutine(SelectFirstPlayerAfterDelay(index));
		}
	}

	/// <summary>
	/// Subtracts one for each active sibling before the row that has no PlayerRow. For example,
	/// with children [active header, row, row], the last row has sibling index 2 and returns 1.
	/// </summary>
	public int GetPlayerIndexInPlayersList(PlayerRow row)
	{
		int index = row.GetComponent<RectTransform>().GetSiblingIndex();
		foreach (Transform child in playersContent)
		{
			PlayerRow component = child.GetComponent<PlayerRow>();
			if (component == null && child.GetSiblingIndex() < index && child.gameObject.activeInHierarchy)
			{
				index--;
			}
		}
		return index;
	}

	/// <summary>
	/// Listeners are rewired before the value is set, so a changed value immediately posts the
	/// sensitivity message through the new listener.
	/// </summary>
	public void UpdateSensitivitySlider()
	{
		SetControllerSensitivitySlider();
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if (standaloneControllerSensitivitySlider != null)
			{
				standaloneControllerSensitivitySlider.value = (float)clientSettings.OriginalUISetting.controllerSensitivity;
			}
		}
		else if (mobileControllerSensitivitySlider != null)
		{
			mobileControllerSensitivitySlider.value = (float)clientSettings.OriginalUISetting.controllerSensitivity;
		}
	}

	private void SetControllerSensitivitySlider()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if (standaloneControllerSensitivitySlider != null)
			{
				// Clearing the runtime listeners first keeps repeated calls from stacking
				// handlers. Each change wraps x in rs, posts it sticky on beat.msgBus, and then
				// refreshes UI images.
				standaloneControllerSensitivitySlider.onValueChanged.RemoveAllListeners();
				standaloneControllerSensitivitySlider.onValueChanged.AddListener(delegate(float x)
				{
					beat.msgBus.PostSticky(new ControllerSensitivityChangedMsg(new rs(x)));
					GameUI.RefreshUIImages();
				});
			}
		}
		else if (mobileControllerSensitivitySlider != null)
		{
			mobileControllerSensitivitySlider.onValueChanged.RemoveAllListeners();
			mobileControllerSensitivitySlider.onValueChanged.AddListener(delegate(float x)
			{
				beat.msgBus.PostSticky(new ControllerSensitivityChangedMsg(new rs(x)));
				GameUI.RefreshUIImages();
			});
		}
	}

	/// <summary>
	/// Sets 50. If the value actually changes, the listener from SetControllerSensitivitySlider
	/// posts the new sensitivity.
	/// </summary>
	public void ResetControllerSensitivitySlider()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			if (standaloneControllerSensitivitySlider != null)
			{
				standaloneControllerSensitivitySlider.value = 50f;
			}
		}
		else if (mobileControllerSensitivitySlider != null)
		{
			mobileControllerSensitivitySlider.value = 50f;
		}
	}

	public void SetCanSwitchTabs(bool active)
	{
		enableTabs = active;
	}

	/// <summary>
	/// Also triggers when the selected object has been deactivated, since activeSelf is then false.
	/// </summary>
	private void ReactivateSelectionIfInactive()
	{
		// Selection is also restored when nothing is currently selected.
		GameObject selected = EventSystem.current.currentSelectedGameObject;
		if (selected == null || !selected.activeSelf)
		{
			SelectableNavigationListener.instance.ReactivateSelect();
		}
	}
}
