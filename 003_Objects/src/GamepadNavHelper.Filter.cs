using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GamepadNavHelper
{
	private readonly List<Selectable> linkedSelectables = new List<Selectable>();

	/// <summary>Links the gamepad from the control to the one below it and the one above it.</summary>
	public void SetNavigation(Component from, Component down, Component up)
	{
		Selectable selectable = from.GetComponentInChildren<Selectable>();
		if (selectable == null) return;
		UnityEngine.UI.Navigation navigation = selectable.navigation;
		navigation.mode = UnityEngine.UI.Navigation.Mode.Explicit;
		navigation.selectOnDown = down != null ? down.GetComponentInChildren<Selectable>() : null;
		navigation.selectOnUp = up != null ? up.GetComponentInChildren<Selectable>() : null;
		selectable.navigation = navigation;
		linkedSelectables.Add(selectable);
	}

	/// <summary>Gives the linked controls their automatic navigation back.</summary>
	public void ClearNavigation()
	{
		foreach (Selectable selectable in linkedSelectables)
			if (selectable != null) selectable.navigation = new UnityEngine.UI.Navigation { mode = UnityEngine.UI.Navigation.Mode.Automatic };
		linkedSelectables.Clear();
	}
}
