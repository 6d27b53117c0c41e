/*
 * Works on the Navigation struct of a GameObject's Selectable. The four FindSelectableOn methods
 * all return the same whole Navigation value, not a neighbour, so callers read the direction they
 * need from it. Set edits a copy and assigns it back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Reads and sets the UI navigation between objects (their selectables' explicit navigation).</summary>
public static class SimulateNavigationUI
{
	/// <summary>
	/// An object without a Selectable yields a default Navigation.
	/// </summary>
	private static Navigation NavigationOf(GameObject from)
	{
		Selectable selectable = from != null ? from.GetComponent<Selectable>() : null;
		return selectable != null ? selectable.navigation : new Navigation();
	}

	public static Navigation FindSelectableOnUp(GameObject from) => NavigationOf(from);

	public static Navigation FindSelectableOnDown(GameObject from) => NavigationOf(from);

	public static Navigation FindSelectableOnLeft(GameObject from) => NavigationOf(from);

	public static Navigation FindSelectableOnRight(GameObject from) => NavigationOf(from);

	/// <summary>Moving the direction from the first object leads to the second.</summary>
	public static void Set(GameObject from, GameObject to, Direction direction)
	{
		Selectable selectable = from != null ? from.GetComponent<Selectable>() : null;
		if (selectable == null)
			return;
		// A null or non-selectable target clears that direction.
		Selectable target = to != null ? to.GetComponent<Selectable>() : null;
		// Navigation is a struct, so changes apply only once they are assigned back below.
		Navigation navigation = selectable.navigation;
		// Explicit mode makes the stored neighbours take effect; the other directions keep their
		// stored values.
		navigation.mode = Navigation.Mode.Explicit;
		switch (direction)
		{
			case Direction.Left: navigation.selectOnLeft = target; break;
			case Direction.Right: navigation.selectOnRight = target; break;
			case Direction.Up: navigation.selectOnUp = target; break;
			// Any other Direction value, Down included, sets the down neighbour.
			default: navigation.selectOnDown = target; break;
		}
		selectable.navigation = navigation;
	}
}
