using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The selector's target as the settings panel moves between them.
/// </summary>
public partial class GamepadSelector
{
	public Selectable selectableTarget => selectable;

	/// <summary>Lets the gamepad stop on the target, or not.</summary>
	public void SetSelectableEnabled(bool enabled)
	{
		if (selectable != null)
			selectable.interactable = enabled;
	}

	/// <summary>Makes the target the event system's selection.</summary>
	public void Select()
	{
		if (selectable != null && EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(selectable.gameObject);
	}

	/// <summary>Selects the target and shows its highlight.</summary>
	public void SelectWithSelection()
	{
		Select();
		if (hightlightGraphic && graphic != null)
			graphic.enabled = true;
	}

	/// <summary>Moves the gamepad's focus to the target.</summary>
	public void NavigateTo() => Select();
}
