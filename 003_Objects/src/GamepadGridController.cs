using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A grid the gamepad moves over: its elements (taken from under an object), the element it stands
/// on, and the first element that has nothing to select (a free slot).
/// </summary>
public class GamepadGridController
{
	private readonly List<GamepadNavigationGridElement> elements = new List<GamepadNavigationGridElement>();

	public GamepadNavigationGridElement currentGridElement;

	/// <summary>The grid's elements: those under the object's layout groups, or those among its children.</summary>
	public void SetGridElementsFromInitial(GameObject root, GameObjectType type)
	{
		elements.Clear();
		if (root == null)
			return;
		if (type == GameObjectType.LAYOUTGROUP)
		{
			foreach (LayoutGroup group in root.GetComponentsInChildren<LayoutGroup>())
				foreach (Transform child in group.transform)
					if (child.TryGetComponent(out GamepadNavigationGridElement element) && !elements.Contains(element))
						elements.Add(element);
		}
		else
		{
			foreach (Transform child in root.transform)
				if (child.TryGetComponent(out GamepadNavigationGridElement element))
					elements.Add(element);
		}
	}

	public List<GamepadNavigationGridElement> GetElements() => elements;

	/// <summary>The first element with nothing to select; null when every element has something.</summary>
	public GamepadNavigationGridElement GetFirstEmptyTemp() => elements.Find(e => e != null && e.UISelectable == null);
}
