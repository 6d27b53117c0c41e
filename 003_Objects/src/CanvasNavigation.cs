using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which canvases the gamepad navigates: the ones added, the ones whose navigation is locked while
/// a panel is open, and the ones turned off for a while (and turned back on after).
/// </summary>
public class CanvasNavigation
{
	public readonly List<CanvasGroup> canvasesToLockNavigationFor = new List<CanvasGroup>();

	public readonly List<CanvasGroup> navigatedCanvases = new List<CanvasGroup>();

	private readonly List<CanvasGroup> disabledCanvases = new List<CanvasGroup>();

	/// <summary>Turns off the navigation of every navigated canvas but the one given.</summary>
	public void DisableAllCanvasNavigation(CanvasGroup except)
	{
		foreach (CanvasGroup canvas in navigatedCanvases)
		{
			if (canvas == null || canvas == except || !canvas.interactable)
				continue;
			canvas.interactable = false;
			disabledCanvases.Add(canvas);
		}
	}

	/// <summary>The canvas is navigated from now on, taking input and raycasts as asked.</summary>
	public void AddCanvasNavigation(CanvasGroup canvas, bool interactable, bool blocksRaycasts)
	{
		if (canvas == null)
			return;
		if (!navigatedCanvases.Contains(canvas))
			navigatedCanvases.Add(canvas);
		canvas.interactable = interactable;
		canvas.blocksRaycasts = blocksRaycasts;
	}

	/// <summary>The canvases turned off are navigated again, and so is the one given.</summary>
	public void ReEnableActiveCanvasNavigation(CanvasGroup canvas)
	{
		foreach (CanvasGroup disabled in disabledCanvases)
		{
			if (disabled != null)
				disabled.interactable = true;
		}
		disabledCanvases.Clear();
		if (canvas != null)
		{
			canvas.interactable = true;
			canvas.blocksRaycasts = true;
		}
	}
}
