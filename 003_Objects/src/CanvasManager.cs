using UnityEngine;

/// <summary>
/// The scene's menu canvases: their gamepad navigation, the gamepad helper of the menus, and
/// whether any of them is open.
/// </summary>
public class CanvasManager : MonoBehaviour
{
	public static CanvasManager Instance { get; private set; }

	public readonly CanvasNavigation canvasNav = new CanvasNavigation();

	/// <summary>The gamepad helper the menus share.</summary>
	public GamepadTaskHelper inputHelper;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>Whether a canvas under the manager is shown.</summary>
	public bool IsAnyCanvasActive()
	{
		foreach (Canvas canvas in GetComponentsInChildren<Canvas>())
		{
			if (canvas.isActiveAndEnabled)
				return true;
		}
		return false;
	}
}
