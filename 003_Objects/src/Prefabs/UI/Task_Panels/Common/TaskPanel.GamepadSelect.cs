using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel's buttons as a gamepad selects them: whether a gamepad plays, the button selected and
/// the one before it, and the indicator drawn around the selection.
/// </summary>
public abstract partial class TaskPanel
{
	/// <summary>The frame drawn around the selected button while a gamepad plays.</summary>
	[SerializeField] protected GameObject gamepadIndicatorObject;

	/// <summary>How much larger than the selected button its frame is drawn.</summary>
	[SerializeField] protected float gamepadIndicatorBorderSize = 10f;

	private Selectable lastSelected;
	private Selectable previousSelected;

	/// <summary>Whether the player plays the panel with a gamepad.</summary>
	protected bool gamepadMode => ControllerHelper.IsUsingGamepad;

	/// <summary>The button the event system has selected (the one selected before it is remembered).</summary>
	protected Selectable selectedButton
	{
		get
		{
			GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
			Selectable current = selected != null ? selected.GetComponent<Selectable>() : null;
			if (current != lastSelected)
			{
				if (lastSelected != null)
					previousSelected = lastSelected;
				lastSelected = current;
			}
			return current;
		}
	}

	/// <summary>The button selected before the current one.</summary>
	protected Selectable previouslySelectedButton => previousSelected;

	/// <summary>Nothing is selected any more, and nothing was before.</summary>
	protected void ClearSelectedButton()
	{
		if (EventSystem.current != null)
			EventSystem.current.SetSelectedGameObject(null);
		lastSelected = null;
		previousSelected = null;
	}
}
