using System;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Utilities;
using TMPro;
using I2.Loc;

/// <summary>
/// Scene-level manager for interactive rebinding. All rebind state and events are static, so every
/// instance and every handler shares one rebind in progress and one set of subscribers.
/// </summary>
public partial class InputRebindManager : Singleton<InputRebindManager>
{
	[SerializeField]
	private InputRebindUIHandler[] keyboardRebinds, gamepadRebinds, mobileGamepadRebinds;
	private readonly string[] forbiddenKeys = new string[]  { "escape", "backspace", "ctrl" };
	
	/// <summary>
	/// Only one interactive rebinding operation exists at a time. DoRebind cancels any existing one
	/// before starting a new one, and both OnCancel and OnComplete dispose it and set it back to
	/// null.
	/// </summary>
	private static InputActionRebindingExtensions.RebindingOperation rebind;
	private static InputRebindUIHandler lastRebindHandler;
	/// <summary>
	/// Counted down in Update with unscaled time, so the timers keep running while the game is
	/// paused with a timeScale of 0. rebindTimer is set to MaxRebindTime, which is 5 seconds, when
	/// a picked control is rejected.
	/// </summary>
	private static float rebindTimer = 0;
	private const int MaxRebindTime = 5;

	private static float rebindCooldownTimer = 0;
	private const float MaxRebindCooldown = 0.4f;

	/// <summary>
	/// CanRebind reads this flag. DoRebind and ApplyRebindOnSharedBindings set it to true, and each
	/// of their exit paths sets it back to false.
	/// </summary>
	private static bool rebinding = false;
	private static string lastRebindActionName;
	private static string previousEffectivePath;
	private static string previousOverridePath;

	public static event Action rebindComplete;
	public static event Action rebindCanceled;
	public static event Action resetComplete;
	public static event Action<InputAction, int> rebindStarted;

#region getters and setters
	public static void SetLastRebindHandler(InputRebindUIHandler handler)
	{
		lastRebindHandler = handler;
	}

	public static InputRebindUIHandler GetLastRebindHandler()
	{
		return lastRebindHandler;
	}

	public static void SetLastRebindActionName(string dName)
	{
		lastRebindActionName = dName;
	}
	public static string GetLastRebindActionName()
	{
		return lastRebindActionName;
	}

	public static void SetPreviousEffectivePath(string path)
	{
		previousEffectivePath = path;
	}

	public static string GetPreviousEffectivePath()
	{
		return previousEffectivePath;
	}

	public static void SetPreviousOverridePath(string path)
	{
		previousOverridePath = path;
	}

	public static string GetPreviousOverridePath()
	{
		return previousOverridePath;
	}
#endregion

	public static bool CanRebind()
	{
		return !rebinding;
	}

#region Unity methods
	/// <summary>
	/// Timers can end slightly below zero because they are only compared with greater than zero,
	/// never clamped.
	/// </summary>
	private void Update()
	{
		if (rebindTimer > 0)
			rebindTimer -= Time.unscaledDeltaTime;

		if (rebindCooldownTimer > 0)
			rebindCooldownTimer -= Time.unscaledDeltaTime;
	}

	private void OnEnable()
	{
		LoadRebinds();
	}

	private void OnDisable()
	{
		// Every active rebinding operation is stopped when disabled, as we need
		// to free all handles to disposed objects.
		rebind?.Dispose();

		// Clears the static subscribers so handlers from a disabled scene are not called by a
		// later instance. resetComplete and rebindStarted are not cleared here.
		rebindComplete = null;
		rebindCanceled = null;
	}
#endregion

#region Rebind methods
	/// <summary>
	/// Returns null when the reference, its action or the index is missing. For a composite, it
	/// joins the names of the part bindings that follow bindingIndex, each followed by a space.
	/// For example, a head with four parts gives four names with a trailing space.
	/// </summary>
	public string GetBindingName(InputActionReference inputActionReference, int bindingIndex)
	{
		if (inputActionReference == null)
			return null;

		if (inputActionReference.action == null)
			return null;

		if (inputActionReference.action.bindings.Count <= bindingIndex)
			return null;

		if (inputActionReference.action.bindings[bindingIndex].isComposite)
		{
			BindingInfo bindingInfo = new BindingInfo();

			string actionName = "";
			// Part bindings directly follow the composite head.
			int start = bindingIndex + 1;

			for (int i = start; i < inputActionReference.action.bindings.Count && inputActionReference.action.bindings[i].isPartOfComposite; i++)
				actionName += bindingInfo.GetActionName(inputActionReference, i) + " ";

			return actionName;
		}

		// IgnoreBindingOverrides shows the default path, not the one the player rebound.
		return inputActionReference.action.GetBindingDisplayString(bindingIndex, InputBinding.DisplayStringOptions.IgnoreBindingOverrides);
	}

	/// <summary>
	/// Picks which asset's action is rebound from the active device. The gamepad Menu map takes
	/// precedence, Steam Deck uses the gamepad Global map, and keyboard uses the keyboard Menu map.
	/// If no map holds the action, nothing happens.
	/// </summary>
	public void StartRebind(InputActionReference actionReference, int bindingIndex, TMP_Text statusText)
	{
		if (actionReference == null)
		{
			return;
		}

		// Get references to the action maps
		InputActionMap playerControlsMenu = InputMappings.Instance.playerControlsAsset.FindActionMap("Menu");
		InputActionMap playerGamepadControlsMenu = InputMappings.Instance.playerGamepadControlsAsset.FindActionMap("Menu");

		InputActionMap playerControlsGlobal = InputMappings.Instance.playerControlsAsset.FindActionMap("Global");
		InputActionMap playerGamepadControlsGlobal = InputMappings.Instance.playerGamepadControlsAsset.FindActionMap("Global");

		// Find the action for the rebind
		var action = actionReference.action;

		// If this is a menu action and we are using a gamepad or Steam Deck, assume we are rebinding the Gamepad version of the action
		// Avoids rebinding UI Actions when a gamepad is connected
		if ((InputManager.GetGamepadInputs() && playerGamepadControlsMenu.FindAction(action.name, false) != null) || 
			(InputManager.GetSteamDeckInputs() && playerGamepadControlsGlobal.FindAction(action.name, false) != null))
		{
			bool allCompositeParts = true;

			// Looked up by id rather than name, so the matching action in the other asset is used.
			if (InputManager.GetSteamDeckInputs())
				action = playerGamepadControlsGlobal.FindAction(actionReference.action.id);
			else
				action = playerGamepadControlsMenu.FindAction(actionReference.action.id);
				
			DoRebind(action, bindingIndex, statusText, allCompositeParts);
		}
		else if (InputManager.GetKeyboardInputs() && playerControlsMenu.FindAction(action.name, false) != null)
		{
			action = playerControlsMenu.FindAction(actionReference.action.id);

			DoRebind(action, bindingIndex, statusText, true);
		}
	}

	/// <summary>
	/// A null action or a negative index returns before any state changes.
	/// </summary>
	private void DoRebind(InputAction actionToRebind, int bindingIndex, TMP_Text statusText, bool allCompositeParts)
	{
		if (actionToRebind == null || bindingIndex < 0)
			return;

		// Cancel rebinding if already in the process of rebinding
		if (rebind != null)
		{
			// Another rebinding setup is already in progress. Cancel.
			rebind.Cancel();
			rebindCanceled?.Invoke();
		}

		// Set before Start so a second click sees CanRebind as false.
		SetIsRebinding(true);

		statusText.text = "< " + LocalizationManager.GetTranslation("Press Input to bind") + " >";

		// The action must be disabled while interactive rebinding runs; both callbacks enable it
		// again.
		actionToRebind.Disable();

		InputBinding bindingBeforeRebind = actionToRebind.bindings[bindingIndex];

		// Start rebinding
		rebind = actionToRebind.PerformInteractiveRebinding(bindingIndex)
			.WithControlsExcluding("<Mouse>")
			.WithAction(actionToRebind)
			.WithCancelingThrough("<Keyboard>/escape")
			.OnCancel(operation =>
			{
				rebindTimer = 0;

				// Cancels the rebinding
				rebind?.Dispose();
				rebind = null;

				// Re-enables actions after rebind finishes
				actionToRebind.Enable();

				SetIsRebinding(false);

				statusText.text = InputControlPath.ToHumanReadableString(
					actionToRebind.bindings[bindingIndex].effectivePath,
					InputControlPath.HumanReadableStringOptions.OmitDevice
				);
				
				rebindCanceled?.Invoke(); 
			})
			.OnComplete(operation =>
			{
				// Saves the binding
				SaveBindingOverride(operation.action);

				// Cancels the rebinding
				rebind?.Dispose();
				rebind = null;

				// Re-enables actions after rebind finishes
				actionToRebind.Enable();

				// Prevents binding to certain control types and devices
				UnityEngine.InputSystem.InputControl control = operation.selectedControl;
				// Rejects non-button axis controls and Gamepad paths on keyboard, delta controls,
				// and any path containing Mouse. This branch restores and saves the previous
				// override, refreshes glyphs and shows the effective path.
				if ((control is AxisControl && !(control is ButtonControl) && InputManager.GetKeyboardInputs()) || control is DeltaControl
					|| (control.path.Contains("Gamepad") && InputManager.GetKeyboardInputs()) || control.path.Contains("Mouse"))
				{
					actionToRebind.ApplyBindingOverride(bindingIndex, bindingBeforeRebind);
					SaveBindingOverride(actionToRebind);

					LoadBindingOverride(InputActionReference.Create(actionToRebind));

					// Starts the 5-second timer after a rejected control.
					rebindTimer = MaxRebindTime;

					statusText.text = InputControlPath.ToHumanReadableString(
						actionToRebind.bindings[bindingIndex].effectivePath,
						InputControlPath.HumanReadableStringOptions.OmitDevice
					);

					SetIsRebinding(false);

					rebindCanceled?.Invoke();
					return;
				}

				// Instant rebind to avoid rebinding bugs, overridden by the timer
				rebindTimer = 0;

				// Updates the UI text on rebind
				statusText.text = InputControlPath.ToHumanReadableString(
					actionToRebind.bindings[bindingIndex].effectivePath,
					InputControlPath.HumanReadableStringOptions.OmitDevice
				);

				// Updates the UI icons on rebind
				bool gamepad = (InputManager.GetSteamDeckInputs() || InputController.isSonyGamePad());
				// Sony glyphs are also used on Steam Deck.
				InputManager.UpdateGlyphs(actionToRebind, bindingIndex, gamepad);

				SetIsRebinding(false);

				// Notify the success
				rebindComplete?.Invoke();
			});

		// If this is a binding, set it on all bindings that have a match (mouse and keyboard share bindings)
		rebindStarted?.Invoke(actionToRebind, bindingIndex);

		// Starts only after the callbacks are attached and rebindStarted has fired.
		rebind.Start();
	}

	/// <summary>
	/// Does nothing when the handler has no shared bindings. Otherwise, for each Menu binding whose
	/// override path appears as a substring of a shared entry, it copies the new path onto other
	/// Menu bindings whose path is contained in this one and saves those actions. Only then does it
	/// apply input to the binding's own action.
	/// </summary>
	public void ApplyRebindOnSharedBindings(InputRebindUIHandler rebindHandler, InputBinding input)
	{
		SetIsRebinding(true);
		
		if(rebindHandler.GetSharedBindings().Length <= 0)
		{
			SetIsRebinding(false);
			return;
		}

		foreach (var binding in InputMappings.Instance.playerControlsAsset.FindActionMap("Menu").bindings)
		{
			InputBinding copy = binding;
			string path = copy.effectivePath;
			string overridePath = copy.overridePath;

			// Contains is a substring match, so an entry matches any override path it includes.
			if (!String.IsNullOrEmpty(overridePath) && Array.Exists(rebindHandler.GetSharedBindings(), element => element.Contains(overridePath)))
			{
				// Apply new binding based on other binding
				foreach (var otherBinding in InputMappings.Instance.playerControlsAsset.FindActionMap("Menu").bindings)
				{
					if (copy.id == otherBinding.id)
						continue;

					if (path.Contains(otherBinding.effectivePath) && 
						Array.Exists(rebindHandler.GetSharedBindings(), element => element.Contains(overridePath)))
					{
						InputMappings.Instance.playerControlsAsset.FindAction(otherBinding.action).ApplyBindingOverride(input.effectivePath, path: otherBinding.path);

						SaveBindingOverride(InputMappings.Instance.playerControlsAsset.FindAction(otherBinding.action));
					}
				}

				// Apply new binding
				InputMappings.Instance.playerControlsAsset.FindAction(copy.action).ApplyBindingOverride(input);

				// Mark the device that applied the change
				InputManager.GetInputScheme();
				InputManager.UpdateGlyphs(InputMappings.Instance.playerControlsAsset.FindAction(copy.action), 0);
			}
		}

		SetIsRebinding(false);
	}

	private void SetIsRebinding(bool set)
	{
		rebinding = set;
	}
#endregion

#region Control Scheme methods
	/// <summary>
	/// Keys are the action name plus Application.version, so overrides saved under one version are
	/// not found after the version changes. All bindings of an action share one key, which is
	/// deleted only when no binding of the action has an override.
	/// </summary>
	public void SaveBindingOverride(InputAction action)
	{
		if (action == null)
			return;

		string overridePath;

		for (int i = 0; i < action.bindings.Count; i++)
		{
			overridePath = action.bindings[i].overridePath;

			if (!String.IsNullOrWhiteSpace(overridePath))
			{
				// PlayerPrefs writes to disk on quit or on PlayerPrefs.Save, not here.
				PlayerPrefs.SetString(action.bindings[i].action + Application.version, overridePath);
			}
			else
			{
				if (PlayerPrefs.HasKey(action.bindings[i].action + Application.version)
					&& !action.bindings.Any(b => !String.IsNullOrWhiteSpace(b.overridePath)))
				{
					PlayerPrefs.DeleteKey(action.bindings[i].action + Application.version);
				}
			}
		}
	}

	// Call on scene change
	public void LoadRebinds()
	{
		// Only refreshes glyphs from the keyboard asset for every listed entry.
		LoadAllRebindsInArray(keyboardRebinds);
		LoadAllRebindsInArray(gamepadRebinds);
		LoadAllRebindsInArray(mobileGamepadRebinds);
	}

	private void LoadAllRebindsInArray(InputRebindUIHandler[] inputs)
	{
		foreach (InputRebindUIHandler input in inputs)
		{
			if (input.inputActionReference == null)
				continue;

			if (input.inputActionReference.action == null)
				continue;

			InputManager.UpdateGlyphs(InputMappings.Instance.playerControlsAsset.FindAction(input.inputActionReference.action.name), 0);
		}
	}

	public void LoadBindingOverride(InputActionReference inputReference)
	{
		InputManager.UpdateGlyphs(InputMappings.Instance.playerControlsAsset.FindAction(inputReference.action.name), 0);
	}

	/// <summary>
	/// A keyboard reset also clears every gamepad entry; that inner loop repeats once per keyboard
	/// entry. A gamepad reset clears only the gamepad entries.
	/// </summary>
	public void ResetToDefaults(bool gamepad)
	{
		// Sets every rebind to its default path
		if (!gamepad)
		{
			foreach (InputRebindUIHandler input in keyboardRebinds)
			{
				if (input.inputActionReference == null)
					continue;

				input.inputActionReference.action?.RemoveAllBindingOverrides();

				foreach (InputRebindUIHandler input2 in gamepadRebinds)
				{
					if (input2.inputActionReference == null)
						continue;

					input2.inputActionReference.action?.RemoveAllBindingOverrides();
				}
			}
		}
		else
		{
			foreach (InputRebindUIHandler input in gamepadRebinds)
			{
				if (input.inputActionReference == null)
					continue;

				input.inputActionReference.action?.RemoveAllBindingOverrides();

			}
		}

		resetComplete?.Invoke();
	}

	/// <summary>
	/// Raises rebindComplete once per entry, not once per call.
	/// </summary>
	private void SetAllRebindsToDefault(InputRebindUIHandler[] inputs)
	{
		foreach (InputRebindUIHandler input in inputs)
		{
			if (input.inputActionReference == null)
				continue;

			if (input.inputActionReference.action == null)
				continue;

			var action = input.inputActionReference.action;
			
			action.RemoveAllBindingOverrides();

			input.SetBindingDisplayName(
				InputControlPath.ToHumanReadableString(
					input.inputActionReference.action.bindings[input.GetSelectedBinding()].effectivePath,
					InputControlPath.HumanReadableStringOptions.OmitDevice
				)
			);

			rebindComplete?.Invoke();
		}
	}
#endregion

#region Binding methods
	/// <summary>
	/// With more than one player, a clash counts only when both entries belong to the same context,
	/// in game or in lobby. With a single player, every entry is checked.
	/// </summary>
	public bool ShouldCheckForDuplicateBinding(InputRebindUIHandler otherHandler)
	{
		if (MyControlsManager.GetPlayerCount() > 1)
		{
			if (lastRebindHandler.IsBindingInGame())
				return otherHandler.IsBindingInGame();

			if (lastRebindHandler.IsBindingInLobby())
				return otherHandler.IsBindingInLobby();
		}

		return true;
	}

	/// <summary>
	/// Compares only against binding 0's effective path and skips entries whose action text equals
	/// currentBinding.
	/// </summary>
	public bool DoDuplicateBindingsExist(string currentBinding)
	{
		foreach (InputRebindUIHandler input in keyboardRebinds)
		{
			if (input.inputActionReference == null)
				continue;

			if (currentBinding == input.GetActionText())
				continue;

			if (ShouldCheckForDuplicateBinding(input) &&
				currentBinding == input.inputActionReference.action.bindings[0].effectivePath)
			{
				return true;
			}
		}

		foreach (InputRebindUIHandler input in gamepadRebinds)
		{
			if (input.inputActionReference == null)
				continue;

			if (currentBinding == input.GetActionText())
				continue;

			if (ShouldCheckForDuplicateBinding(input) &&
				currentBinding == input.inputActionReference.action.bindings[0].effectivePath)
			{
				return true;
			}
		}

		return false;
	}

	public void CheckForMultipleDuplicateBindings(InputRebindUIHandler swappedHandler)
	{
		CheckForMultipleDuplicateBindingsInArray(keyboardRebinds, swappedHandler);
		CheckForMultipleDuplicateBindingsInArray(gamepadRebinds, swappedHandler);
	}

	/// <summary>
	/// Removes the override at binding 0 of the first clashing entry found, then stops.
	/// </summary>
	private void CheckForMultipleDuplicateBindingsInArray(InputRebindUIHandler[] inputs, InputRebindUIHandler swappedHandler)
	{
		foreach(InputRebindUIHandler input1 in inputs)
		{
			if (input1.inputActionReference == null)
				continue;

			foreach(InputRebindUIHandler input2 in inputs)
			{
				if (input2.inputActionReference == null)
					continue;

				if (input1.GetActionText() == input2.GetActionText())
					continue;

				if (ShouldCheckForDuplicateBinding(input2) &&
					input1.inputActionReference.action.bindings[0].effectivePath == input2.inputActionReference.action.bindings[0].effectivePath 
					&& input1.GetActionText() == swappedHandler.GetActionText())
				{
					input2.inputActionReference.action.RemoveBindingOverride(0);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Maps a position among bindings that are neither composite parts nor mouse bindings to the
	/// raw binding index. For example, with [mouse, keyA, keyB], a desired index of 1 gives 2.
	/// Returns 0 when there are too few bindings.
	/// </summary>
	private int GetMapBindingIndex(InputAction action, int desiredBindingIndex)
	{
		int counter = 0;

		for (int i = 0; i < InputMappings.Instance.playerControlsAsset.FindAction(action.name).bindings.Count; i++)
		{
			if (InputMappings.Instance.playerControlsAsset.FindAction(action.name).bindings[i].isPartOfComposite
				|| InputMappings.Instance.playerControlsAsset.FindAction(action.name).bindings[i].path.Contains("<Mouse"))
			{
				continue;
			}

			if (counter == desiredBindingIndex)
				return i;
			
			counter++;
		}

		return 0;
	}

	/// <summary>
	/// counter is the binding's position among bindings that are neither composite parts nor mouse
	/// bindings, and is passed to the helper.
	/// </summary>
	public void ResolveDuplicateMenuMapBindings(InputAction reboundAction)
	{
		int counter = 0;

		if (reboundAction == null)
		{
			return;
		}

		for (int i = 0; i < InputMappings.Instance.playerControlsAsset.FindAction(reboundAction.name).bindings.Count; i++)
		{
			if (InputMappings.Instance.playerControlsAsset.FindAction(reboundAction.name).bindings[i].isPartOfComposite
				|| InputMappings.Instance.playerControlsAsset.FindAction(reboundAction.name).bindings[i].path.Contains("<Mouse"))
			{
				continue;
			}

			foreach (InputAction action in InputMappings.Instance.playerControlsAsset.FindActionMap("Menu"))
			{
				int j = GetMapBindingIndex(action, counter);

				if (reboundAction != action)
				{
					// Double binding
					if (InputMappings.Instance.playerControlsAsset.FindAction(reboundAction.name).bindings[i].path ==
						InputMappings.Instance.playerControlsAsset.FindAction(action.name).bindings[j].path)
					{
						// Changes the path that the left rebound action works with
						if (InputMappings.Instance.playerControlsAsset.Contains(action))
						{
							// If the overwritten action is in Menu, rebind accordingly
							ApplyRebindOnSharedBindings(action.name, counter);
						}
						break;
					}
				}
			}

			counter++;
		}
	}

	/// <summary>
	/// Only Navigate is handled. SubmitHorizontal takes binding k+1 and SubmitVertical takes
	/// binding k, so Navigate needs a binding after k.
	/// </summary>
	private void ApplyRebindOnSharedBindings(string reboundActionName, int counter)
	{
		foreach (InputAction action in InputMappings.Instance.playerControlsAsset.FindActionMap("Menu"))
		{
			if (reboundActionName != action.name)
			{
				int k = GetMapBindingIndex(action, counter);

				switch (action.name)
				{
					case "Navigate":
						foreach (InputAction menuAction in MyEventSystem.Instance.menuControlsAsset.FindActionMap("UI"))
						{
							switch (menuAction.name)
							{
								case "SubmitHorizontal":
									menuAction.ApplyBindingOverride(action.bindings[k + 1].path);
									break;
								case "SubmitVertical":
									menuAction.ApplyBindingOverride(action.bindings[k].path);
									break;
							}
						}
						break;

					default:
						Debug.Log(reboundActionName + " not found in default parameters.");
						break;
				}
			}
		}
	}
#endregion
}
