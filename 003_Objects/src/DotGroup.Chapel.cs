using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The group as the chapel walks it: the dot it is at, its cover images and line, and the dots next
/// to the current one, by side (0 left, 1 right, 2 below, 3 above).
/// </summary>
public partial class DotGroup
{
	/// <summary>The index of the dot the group is at.</summary>
	public int currentDot;

	/// <summary>The group's line (shown once its path is drawn).</summary>
	public GameObject line;

	/// <summary>The buttons next to the current dot, by side; empty sides are null.</summary>
	[System.NonSerialized]
	public Button[] indexedDots = new Button[4];

	public void EnableImage(bool enable)
	{
		if (coverImgs == null)
			return;
		foreach (Image cover in coverImgs)
			if (cover != null) cover.enabled = enable;
	}

	public void EnableLine(bool enable)
	{
		if (line != null)
			line.SetActive(enable);
	}

	/// <summary>Finds the buttons next to the current dot: the nearest one on each side.</summary>
	public void SetIndex()
	{
		indexedDots = new Button[4];
		if (dotButtons == null || currentDot < 0 || currentDot >= dotButtons.Length || dotButtons[currentDot] == null)
			return;
		Vector3 from = dotButtons[currentDot].transform.position;
		float[] best = { float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue };
		for (int i = 0; i < dotButtons.Length; i++)
		{
			if (i == currentDot || dotButtons[i] == null)
				continue;
			Vector3 delta = dotButtons[i].transform.position - from;
			int side = Mathf.Abs(delta.x) >= Mathf.Abs(delta.y) ? (delta.x < 0 ? 0 : 1) : (delta.y < 0 ? 2 : 3);
			if (delta.sqrMagnitude < best[side])
			{
				best[side] = delta.sqrMagnitude;
				indexedDots[side] = dotButtons[i];
			}
		}
	}

	/// <summary>How many sides, from the first, have a dot next to the current one.</summary>
	public int GetNextDots()
	{
		int count = 0;
		while (count < indexedDots.Length && indexedDots[count] != null)
			count++;
		return count;
	}
}
