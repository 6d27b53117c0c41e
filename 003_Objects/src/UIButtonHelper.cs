using UnityEngine;

/// <summary>The main overlay of the menus (the one of the scene; it shows while the menus are open).</summary>
public class UIButtonHelper : MonoBehaviour
{
	private static UIButtonHelper mainOverlay;

	public static UIButtonHelper MAIN_OVERLAY_INSTANCE => mainOverlay != null ? mainOverlay : mainOverlay = StaticInstanceHandler<UIButtonHelper>.Instance;

	private void Awake()
	{
		if (mainOverlay == null)
			mainOverlay = this;
	}
}
