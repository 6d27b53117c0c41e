using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The members the handler panels use to steer a panel's gamepad navigation.
/// </summary>
public partial class GamepadNavHelper
{
	/// <summary>The panel's list of players changed; its selectables are to be set up again.</summary>
	public bool updatePlayers;

	/// <summary>Whether this panel is the top layer of navigation (gets the input first).</summary>
	public bool topLayer = true;

	/// <summary>While set, the cancel button does not close the panel.</summary>
	public bool cancelLock;

	/// <summary>The selectables under this panel, in hierarchy order (active ones only).</summary>
	public Selectable[] GetSelectables() => GetComponentsInChildren<Selectable>();

	/// <summary>Selects the panel's selectable at the index (none when out of range).</summary>
	public void MoveToGameObject(int index)
	{
		var selectables = GetSelectables();
		if (index < 0 || index >= selectables.Length)
			return;
		currentIndex = index;
		currentSelectedObject = selectables[index].gameObject;
		EventSystem.current?.SetSelectedGameObject(currentSelectedObject);
	}

	/// <summary>Drops the panel's selection.</summary>
	public void ResetUI()
	{
		currentIndex = 0;
		currentSelectedObject = null;
		EventSystem.current?.SetSelectedGameObject(null);
	}

	/// <summary>The panel's navigation events.</summary>
	public class NavigationEvents
	{
		/// <summary>Raised when the use button is pressed on the panel.</summary>
		public event System.Action onClick;

		public void Click() => onClick?.Invoke();
	}

	public readonly NavigationEvents NavEvents = new NavigationEvents();

	/// <summary>Whether the player steers the menus with a gamepad (one is connected and was used last).</summary>
	public bool IsUsingGamepad() => Gamepad.current != null && (gamepadBeingUsed || gamepadDetected);

	/// <summary>Turns the panel's gamepad navigation on or off.</summary>
	public void SetGamepadNavigationActive(bool active)
	{
		canNavigate = active;
		canClick = active;
		if (!active)
			ResetUI();
	}

	/// <summary>
	/// Takes the panel's selectables again (with setup), and selects the first one unless asked
	/// not to; without setup the panel keeps no selection.
	/// </summary>
	public void SetupSelectables(bool setup, bool select = true)
	{
		gamepadDetected = Gamepad.current != null;
		if (!setup)
		{
			ResetUI();
			return;
		}
		if (select)
			SelectSelectables();
	}

	/// <summary>Selects the panel's current selectable (the first when none is current).</summary>
	public void SelectSelectables() => MoveToGameObject(currentIndex < GetSelectables().Length ? currentIndex : 0);

	/// <summary>Whether the panel is steered with the gamepad now.</summary>
	public bool gamepadActive;
}
