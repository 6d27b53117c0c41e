using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The gamepad grid shared by the settings panels: one grid item is current at a time, and a
/// panel may mark the item to come back to (its panel target).
/// </summary>
public partial class GamepadNavHelper
{
	/// <summary>The current grid item, or null when the grid is empty.</summary>
	public static Transform GridItem { get; private set; }

	/// <summary>The item that ResetToPanelTarget returns to.</summary>
	public static Transform PanelTarget { get; private set; }

	/// <summary>Whether the grid follows the gamepad (set by InitComponent).</summary>
	public static bool GridActive { get; private set; } = true;

	/// <summary>
	/// Makes the item current; with asPanelTarget it also becomes the panel's target.
	/// </summary>
	public static void SelectGridItem(Transform item, bool asPanelTarget = false)
	{
		GridItem = item;
		if (asPanelTarget)
			PanelTarget = item;
		Tick();
	}

	public static void SetGridEmpty() => GridItem = null;

	/// <summary>Puts the event system's selection on the current grid item.</summary>
	public static void Tick()
	{
		if (!GridActive || GridItem == null || EventSystem.current == null)
			return;
		EventSystem.current.SetSelectedGameObject(GridItem.gameObject);
	}

	public static void InitComponent(bool active)
	{
		GridActive = active;
		Tick();
	}

	/// <summary>Empties the grid and forgets the panel target.</summary>
	public static void Reset()
	{
		GridItem = null;
		PanelTarget = null;
	}

	public static void ResetToPanelTarget()
	{
		GridItem = PanelTarget;
		Tick();
	}
}
