using System;
using UnityEngine;

/// <summary>
/// A chooser whose items slide to the sides: when the slide ends, the moving copy is hidden and the
/// selection steps one item left or right, wrapping at both ends.
/// </summary>
public class GenericSelectionHandler : MonoBehaviour
{
	public event Action<int> OnSelectionChanged;

	[SerializeField] private GameObject movingElement;
	[SerializeField] private int itemCount;

	public int Selection { get; private set; }

	/// <summary>The chooser holds that many items (the selection back on the first).</summary>
	public void SetItemCount(int count)
	{
		itemCount = count;
		Selection = 0;
	}

	/// <summary>
	/// A non-zero value means the items moved left.
	/// </summary>
	public void HideMovingAndSetSelection(int left)
	{
		if (movingElement != null)
			movingElement.SetActive(false);

		if (itemCount > 0)
			Selection = (Selection + (left != 0 ? -1 : 1) + itemCount) % itemCount;
		OnSelectionChanged?.Invoke(Selection);
	}
}
