using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A grid built from links: each element's selectable steers to its linked neighbours.</summary>
public partial class GamepadNavHelper
{
	/// <summary>The grid's links, as last set up.</summary>
	public List<GamepadNavigationGridLink> gridElements = new List<GamepadNavigationGridLink>();

	/// <summary>The navigation helper of each linked element (null while an element is not built yet).</summary>
	public List<GamepadNavigationHelper> navigationElements = new List<GamepadNavigationHelper>();

	/// <summary>
	/// Links the elements' selectables to their neighbours (explicit navigation; a disabled element can't be
	/// selected) and gathers their navigation helpers (adding one where an element has none).
	/// </summary>
	public void SetupNavigationGrid(List<GamepadNavigationGridLink> links)
	{
		gridElements = links;
		navigationElements = new List<GamepadNavigationHelper>();

		foreach (GamepadNavigationGridLink link in links)
		{
			if (link.element == null)
			{
				navigationElements.Add(null);
				continue;
			}

			if (link.element.TryGetComponent(out Selectable selectable))
			{
				selectable.navigation = new UnityEngine.UI.Navigation
				{
					mode = UnityEngine.UI.Navigation.Mode.Explicit,
					selectOnUp = SelectableOf(link.up),
					selectOnDown = SelectableOf(link.down),
					selectOnLeft = SelectableOf(link.left),
					selectOnRight = SelectableOf(link.right)
				};
				selectable.interactable = !link.disabled;
			}

			navigationElements.Add(link.element.TryGetComponent(out GamepadNavigationHelper helper)
				? helper
				: link.element.gameObject.AddComponent<GamepadNavigationHelper>());
		}
	}

	private static Selectable SelectableOf(RectTransform element) =>
		element != null && element.TryGetComponent(out Selectable selectable) ? selectable : null;
}
