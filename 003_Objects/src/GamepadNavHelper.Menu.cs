using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The members the menus use to hand the gamepad from one panel's helper to another: the panel's buttons,
/// whether it is the active one, and its back button.
/// </summary>
public partial class GamepadNavHelper
{
	/// <summary>The panel's buttons, in navigation order.</summary>
	public List<Selectable> buttons = new List<Selectable>();

	/// <summary>The object that shows where the gamepad cursor is.</summary>
	public GameObject cursorObject;

	/// <summary>The gamepad button selected now.</summary>
	public GamepadNavButton currentlySelected;

	/// <summary>Raised when the back button is pressed while this helper is the active one.</summary>
	public event Action onBackButtonPressed;

	/// <summary>The game mode bubbles the gamepad moves between, by mode.</summary>
	public Dictionary<EGameMode, SelectableData> selectableDatas = new Dictionary<EGameMode, SelectableData>();

	/// <summary>Whether this panel's helper has the gamepad.</summary>
	public bool IsHelperActive { get; private set; }

	/// <summary>The panel's first button (the first of buttons, else the first selectable under the panel).</summary>
	public Selectable firstButton => buttons.Count > 0 ? buttons[0] : GetComponentInChildren<Selectable>();

	/// <summary>Whether the helper has the gamepad (as SetThisHelperActive sets it).</summary>
	public bool active
	{
		get => IsHelperActive;
		set => SetThisHelperActive(value);
	}

	public void SetThisHelperActive(bool active)
	{
		IsHelperActive = active;
		canNavigate = active;
	}

	/// <summary>Gives the gamepad to the selectables, starting on the one at index.</summary>
	public void OpenGamepad(Selectable[] selectables, int index)
	{
		buttons = new List<Selectable>(selectables);
		currentIndex = index;
		SetThisHelperActive(true);
		if (index >= 0 && index < buttons.Count && buttons[index] != null)
		{
			currentlySelected = buttons[index] as GamepadNavButton;
			EventSystem.current?.SetSelectedGameObject(buttons[index].gameObject);
		}
	}

	/// <summary>Takes the gamepad from the panel.</summary>
	public void CloseGamepad()
	{
		SetThisHelperActive(false);
		buttons.Clear();
		currentlySelected = null;
	}

	/// <summary>Drops the panel's navigation: no button, nothing selected.</summary>
	public void ClearNav()
	{
		CloseGamepad();
		EventSystem.current?.SetSelectedGameObject(null);
	}

	/// <summary>Gives the gamepad to the panel and selects its first button.</summary>
	public void FocusToFirst()
	{
		SetThisHelperActive(true);
		Selectable first = firstButton;
		if (first != null)
			EventSystem.current?.SetSelectedGameObject(first.gameObject);
	}

	/// <summary>Raises onBackButtonPressed (the back button of the active helper).</summary>
	public void BackButtonPressed()
	{
		if (IsHelperActive)
			onBackButtonPressed?.Invoke();
	}

	private void Update()
	{
		if (IsHelperActive && Gamepad.current != null && Gamepad.current.buttonEast.wasPressedThisFrame)
			BackButtonPressed();
	}
}
