using TMPro;
using UnityEngine.EventSystems;

/// <summary>
/// The item of the list the player settled on, and the list's return to its top.
/// </summary>
public partial class SimpleScrollingHelper
{
	/// <summary>The text of the item focused (null when none is).</summary>
	public string focused;

	/// <summary>Focuses the item selected now: its text becomes the focused one.</summary>
	public void Focus()
	{
		var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
		var label = selected != null ? selected.GetComponentInChildren<TMP_Text>() : null;
		focused = label != null ? label.text : null;
	}

	/// <summary>Scrolls back to the top and drops the focus.</summary>
	public void ResetScroll()
	{
		focused = null;
		if (scrollRect != null)
			scrollRect.verticalNormalizedPosition = 1f;
	}
}
