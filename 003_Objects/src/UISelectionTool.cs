using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The gamepad's selection over the UI: the panel it works in, that panel's selectables, and the one selected.
/// </summary>
public class UISelectionTool : MonoBehaviour
{
	public static UISelectionTool Instance => StaticInstanceHandler<UISelectionTool>.Instance;

	public GameObject currentPanel;

	public List<Selectable> selectableChildren = new List<Selectable>();

	/// <summary>Works in the panel from now on.</summary>
	public void SetPanelChanged(GameObject panel)
	{
		this.currentPanel = panel;
		this.selectableChildren = panel != null ? panel.GetComponentsInChildren<Selectable>().ToList() : new List<Selectable>();
	}

	/// <summary>Reads the panel's selectables again once the frame's UI is built.</summary>
	public IEnumerator C_RefreshCurrentSelectables(GameObject panel)
	{
		yield return null;
		this.SetPanelChanged(panel);
	}

	/// <summary>The panel's selectables, nearest the point first.</summary>
	public IEnumerable<Selectable> FindClosestSelectable(Vector2 point)
	{
		return this.selectableChildren.Where(s => s != null).OrderBy(s => Vector2.Distance(s.transform.position, point));
	}

	public void SelectSelectableGameObject(Selectable selectable)
	{
		if (EventSystem.current != null)
		{
			EventSystem.current.SetSelectedGameObject(selectable.gameObject);
		}
	}
}
