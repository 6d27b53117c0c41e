using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The gamepad's way between a panel's tabs and its content.
/// </summary>
public partial class GamepadNavHelper
{
	/// <summary>The tab and the first content object the gamepad goes between; the selection starts on the content.</summary>
	public GameObject navigationTab;

	public GameObject navigationContent;

	/// <summary>Sets the way between the tab and the content (back goes to the given object, or to the tab), selecting the content.</summary>
	public void AssignNavigation(GameObject back, GameObject tab, GameObject content)
	{
		this.navigationTab = back != null ? back : tab;
		this.navigationContent = content;
		if (EventSystem.current != null)
		{
			EventSystem.current.SetSelectedGameObject(content);
		}
	}

	/// <summary>Takes the way off: nothing stays selected.</summary>
	public void RemoveSelectable()
	{
		this.navigationTab = null;
		this.navigationContent = null;
		if (EventSystem.current != null)
		{
			EventSystem.current.SetSelectedGameObject(null);
		}
	}
}
