using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>A controller prompt of the task panels: the controllers it is for, the ones that override it, and its images.</summary>
public partial struct ControllerUI
{
	/// <summary>The controllers (parts of their device names) the prompt is shown for.</summary>
	public List<string> controllerNames;

	/// <summary>The controllers (parts of device names) that, plugged in, show the prompt after all.</summary>
	public List<string> overrideControllerNames;

	/// <summary>The prompt's image.</summary>
	public Image sprite;

	/// <summary>The prompt's images for other controllers.</summary>
	public List<Image> spriteAlternatives;

	/// <summary>The prompt's image shows.</summary>
	public void ActivateUI()
	{
		if (sprite != null)
			sprite.gameObject.SetActive(true);
	}
}
