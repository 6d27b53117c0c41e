using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.UI;
using TMPro;
using I2.Loc;
using Handlers.GameHandlers.PlayerHandlers;

public class InputRebindUIHandler : MonoBehaviour
{
	[Header("Input to Rebind")]
	public InputActionReference inputActionReference;
	[SerializeField]
	private bool inGame;
	[SerializeField]
	private bool inLobby;
	[Range(0, 10)]
	[SerializeField]
	private int selectedBinding;
	[SerializeField]
	private SchemeOverrideBinding[] schemeOverrideBindings;

	[Serializable]
	public struct SchemeOverrideBinding
	{
		public InputManager.EInputScheme inputScheme;
		public int bindingIndex;
	}

	[Header("Shared Inputs")]
	[SerializeField]
	private string[] sharedBindings;

	[Header("Binding Info - DO NOT EDIT")]
	[SerializeField]
	private InputBinding inputBinding;
	private int bindingIndex;
	private string actionName;
	private string bindingDisplayName;

	[Header("UI Fields")]
	[SerializeField]
	private TMP_Text actionText;
	[SerializeField]
	private string translationFallback;
	[SerializeField]
	private string translationKey;
	[SerializeField]
	private Button rebindButton;
	[SerializeField]
	private TMP_Text rebindText;
	[SerializeField]
	private Button resetButton;

	#region Getters and Setters
	public bool IsBindingInGame()
	{
		return inGame;
	}

	public bool IsBindingInLobby()
	{
		return inLobby;
	}

	public void SetBindingDisplayName(string name)
	{
		bindingDisplayName = name;
	}

	public Button GetRebindButton()
	{
		return rebindButton;
	}

	public Button GetResetButton()
	{
		return resetButton;
	}

	public string GetActionText()
	{
		return actionText.text;
	}

	public string GetTranslationFallback()
	{
		return translationFallback;
	}

	public string GetActionName()
	{
		return actionName;
	}

	public int GetSelectedBinding()
	{
		return selectedBinding;
	}

	public string[] GetSharedBindings()
	{
		return sharedBindings;
	}
	#endregion

	private void OnEnable()
	{
		if (LocalizationManager.HasData())
		{
			string translation = LocalizationManager.GetTranslation(translationKey);
			actionText.text = string.IsNullOrEmpty(translation) ? translationFallback : translation;
		}

		InputMappings.Instance.onInputSchemeChange += UpdateBindingInfo;

		UpdateBindingInfo();

		rebindButton.onClick.AddListener(DoRebind);
		resetButton.onClick.AddListener(ResetBinding);
	}

	private void OnDisable()
	{
		InputMappings.Instance.onInputSchemeChange -= UpdateBindingInfo;

		rebindButton.onClick.RemoveListener(DoRebind);
		resetButton.onClick.RemoveListener(ResetBinding);
	}

	#region Binding methods
	public void UpdateBindingInfo()
	{
		GetBindingInfo();

		UpdateUI();
	}

	void GetBindingInfo()
	{
		if (inputActionReference == null)
			return;

		bindingIndex = GetBindingIndex();

		if (bindingIndex == -1)
		{
			Debug.LogError("No parameter will be changed. " + InputManager.GetInputScheme() + " binding for " + inputActionReference.action.name + " could not be found.");
			return;
		}

		actionName = inputActionReference.action.name;

		BindingInfo bindingInfo = new BindingInfo();

		if (inputActionReference.action.bindings[bindingIndex].isComposite)
		{
			string action = "";
			int index = bindingIndex + 1;

			int lastBinding = 0;
			if (InputManager.GetGamepadInputs() || InputManager.GetSteamDeckInputs())
			{
				lastBinding = InputMappings.Instance.playerGamepadControlsAsset.FindAction(actionName).bindings.Count - 1;
			}
			else if (InputManager.GetKeyboardInputs())
			{
				lastBinding = InputMappings.Instance.playerControlsAsset.FindAction(actionName).bindings.Count - 1;
			}

			for (int i = index; i <= lastBinding; i++)
			{
				action += bindingInfo.GetActionName(inputActionReference, i);

				if (i < lastBinding)
				{
					action += " ";
				}
			}

			actionName = action;
		}
	}

	int GetBindingIndex()
	{
		if (inputActionReference == null)
			return -1;

		for (int j = 0; j < schemeOverrideBindings.Length; j++)
		{
			if (InputManager.GetInputScheme() == schemeOverrideBindings[j].inputScheme)
			{
				return schemeOverrideBindings[j].bindingIndex;
			}
		}

		string controlScheme = InputMappings.Instance.keyboardScheme.bindingGroup;

		if (InputManager.GetGamepadInputs())
			controlScheme = InputMappings.Instance.gamepadScheme.bindingGroup;
		else if (InputManager.GetSteamDeckInputs())
			controlScheme = InputMappings.Instance.steamDeckGamepadScheme.bindingGroup;

		for (int i = 0; i < inputActionReference.action.bindings.Count; i++)
		{
			if (inputActionReference.action.bindings[i].isPartOfComposite)
			{
				if (i + 1 < inputActionReference.action.bindings.Count && inputActionReference.action.bindings[i + 1].groups.Contains(controlScheme))
				{
					return i + 1;
				}
				else
					continue;
			}
			else if (inputActionReference.action.bindings[i].groups.Contains(controlScheme))
			{
				return i;
			}
		}

		Debug.LogError("No expected binding for " + InputManager.GetInputScheme() + "  for action " + actionName);

		return -1;
	}

	void UpdateUI()
	{
		bool found = false;

		if (inputActionReference == null)
			return;
			
		if (inputActionReference.action == null)
			return;

		if (inputActionReference.action.bindings.Count <= 1)
			return;

		if (bindingIndex < 0)
			return;

		if (rebindButton != null)
		{
			if (inputActionReference.action.bindings[bindingIndex].path == null)
			{
				return;
			}

			if (rebindText != null)
			{
				if (bindingDisplayName == null)
					SetBindingDisplayName(InputControlPath.ToHumanReadableString(
						inputActionReference.action.bindings[GetSelectedBinding()].effectivePath,
						InputControlPath.HumanReadableStringOptions.OmitDevice
					));

				if (string.IsNullOrEmpty(bindingDisplayName))
					SetBindingDisplayName(InputControlPath.ToHumanReadableString(
						inputActionReference.action.bindings[GetSelectedBinding()].effectivePath,
						InputControlPath.HumanReadableStringOptions.OmitDevice
					));


				string currentBinding = InputRebindManager.Instance.GetBindingName(inputActionReference, bindingIndex);
				found = (Array.Exists(InputController.GetAllInputActions(), element => element == actionName)) ? true : false;

				rebindText.text = "< " + LocalizationManager.GetTranslation("Press Input to bind") + " >";
				rebindText.color = rebindText.color.SetAlpha(0.4f);

				// Mouse isn't detecting properly, so manually check for it
				if ( (!string.IsNullOrWhiteSpace(bindingDisplayName)  && currentBinding.Contains(bindingDisplayName)) ||
					(string.IsNullOrWhiteSpace(bindingDisplayName) && bindingIndex == 0) ||
					(currentBinding.Contains("Left Button") && UnityEngine.Input.mousePresent && found))
				{
						rebindText.text = currentBinding;
						rebindText.color = rebindText.color.SetAlpha(1);
				}
			}
		}

		if (resetButton != null)
		{
			// Not working for composite parts
			if (inputActionReference.action.bindings[bindingIndex].hasOverrides)
				resetButton.interactable = true;
			else
				resetButton.interactable = false;
		}
	}

	void DoRebind()
	{
		if (inputActionReference == null)
			return;

		if (!InputRebindManager.CanRebind())
		{
			Debug.LogWarning("Cannot rebind " + actionName + " as another rebind is already in progress.");
			return;
		}

		TMP_Text rebindText = rebindButton.GetComponentInChildren<TMP_Text>();

		InputRebindManager.Instance.StartRebind(inputActionReference, bindingIndex, rebindText);
	}

	void CheckForDuplicateBinding()
	{	
		if (inputActionReference == null)
			return;
			
		if (inputActionReference.action == null)
			return;

		if (MyControlsManager.GetPlayerCount() > 1)
		{
			for (int i = 0; i < MyControlsManager.GetPlayerCount(); i++)
			{
				LocalPlayer player = LocalPlayer.AllPlayers[i];

				bool doesMatch = player.playerObject.GetComponentInChildren<PlayerInput>().currentActionMap.FindAction(inputActionReference.action.name) != null;
				
				if (doesMatch && inGame && !player.playerObject.GetComponentInChildren<PlayerController>().IsInMenu())
				{
					continue;
				}
				else if (doesMatch && inLobby && player.playerObject.GetComponentInChildren<PlayerController>().IsInMenu())
				{
					continue;
				}
				else
				{
					return;
				}
			}
		}

		string currentBinding = InputRebindManager.Instance.GetBindingName(inputActionReference, bindingIndex);

		if (currentBinding == string.Empty)
		{
			return;
		}
		else
		{
			InputManager.CheckForNewControlGlyphs(actionText.text, bindingIndex);

			InputRebindManager.SetLastRebindHandler(this);
			InputRebindManager.SetLastRebindActionName(bindingDisplayName);

			if (InputRebindManager.Instance.DoDuplicateBindingsExist(bindingDisplayName))
			{
				ResolveConflictingBinding(bindingDisplayName);
			}

			// If this is a menu binding, change overridden binding in player map as well
			if (actionName == "Navigate")
			{
				MyEventSystem.Instance.menuControlsAsset.FindAction("SubmitHorizontal").ApplyBindingOverride(1, inputActionReference.action.bindings[bindingIndex].effectivePath);
				Debug.Log("Navigate changed: Updated SubmitHorizontal.");
			}
			InputRebindManager.Instance.ResolveDuplicateMenuMapBindings(InputRebindManager.GetLastRebindHandler().inputActionReference.action);
		}
	}


	// This func checks the override, and if not null, sets override path to new binding
	public void ResolveConflictingBinding(string path)
	{
		foreach(string rebind in sharedBindings)
		{
			// Ignores shared bindings that will trigger multi-binding resolves
			if (rebind == InputRebindManager.GetLastRebindHandler().inputActionReference.action.name)
			{
				return;
			}
		}
		
		if (inputActionReference == null)
			return;
			
		if (inputActionReference.action == null)
			return;

		string currentBinding = InputRebindManager.Instance.GetBindingName(inputActionReference, bindingIndex);

		if (currentBinding == string.Empty)
		{
			return;
		}
		else if (currentBinding == path)
		{
			LocalPlayer localPlayer = MyControlsManager.GetLocalPlayerFromInputDevice(MyControlsManager.GetActiveDevice());

			// Disables system messages so only one displays
			if (MyControlsManager.GetPlayerCount() > 1)
			{
				foreach (LocalPlayer player in LocalPlayer.AllPlayers)
				{
					player.playerObject.GetComponentInChildren<PlayerController>().canDisplayConflictingMessage = 
						(player.playerObject.GetComponentInChildren<PlayerInput>().currentActionMap.FindAction(inputActionReference.action.name) != null);
				}
			}

			localPlayer.playerObject.GetComponentInChildren<PlayerController>().DisplayConflictingControlsMessage(
				actionText.text, InputRebindManager.GetLastRebindActionName()
			);

			// Reverts if not equal to first binding
			if (!Array.Exists(sharedBindings, element => element.Contains(InputRebindManager.GetLastRebindHandler().inputActionReference.action.name)) &&
				currentBinding.Contains(InputRebindManager.GetLastRebindActionName()))
			{
				inputActionReference.action.RemoveBindingOverride(bindingIndex);
				bindingDisplayName = InputControlPath.ToHumanReadableString(
					inputActionReference.action.bindings[GetSelectedBinding()].effectivePath,
					InputControlPath.HumanReadableStringOptions.OmitDevice
				);

				UpdateBindingInfo();
				InputController.CheckActionForInputDevices(inputActionReference.action);
			}
		}
	}

	public void ResetBinding()
	{
		if (inputActionReference == null)
			return;
			
		if (inputActionReference.action == null)
			return;

		SetBindingDisplayName(InputControlPath.ToHumanReadableString(
			inputActionReference.action.bindings[GetSelectedBinding()].effectivePath,
			InputControlPath.HumanReadableStringOptions.OmitDevice
		));

		inputActionReference.action?.RemoveBindingOverride(bindingIndex);

		Debug.LogWarning("Binding Reset: " + inputActionReference.action.bindings[GetSelectedBinding()].name);

		// Updates the actionMap from the overrides
		(MyEventSystem.Instance.eventSystem.currentInputModule as InputSystemUIInputModule)?.AssignDefaultActions();
		MyEventSystem.Instance.eventSystem.currentInputModule.UpdateModule();

		InputRebindManager.Instance.SaveBindingOverride(inputActionReference.action);

		InputRebindManager.Instance.ResetToDefaults(InputManager.GetGamepadInputs() || InputManager.GetSteamDeckInputs());
	}
	#endregion
}
