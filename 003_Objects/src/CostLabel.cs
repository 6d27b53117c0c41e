using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// A button's cost label: shows a price with thousands separators once the frame's text is built.
/// </summary>
public class CostLabel : MonoBehaviour
{
	[SerializeField]
	private TMP_Text text;

	public IEnumerator C_FormatCost(int cost)
	{
		yield return null;
		TMP_Text label = this.text != null ? this.text : this.GetComponentInChildren<TMP_Text>();
		if (label != null)
		{
			label.text = cost.ToString("N0");
		}
	}
}
