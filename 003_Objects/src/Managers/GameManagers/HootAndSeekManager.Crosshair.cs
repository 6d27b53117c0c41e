using UnityEngine;

namespace Managers.GameManagers {
	public partial class HootAndSeekManager {
		/// <summary>True while a sniper scope is being dragged; the map manager shakes the screen meanwhile.</summary>
		public static bool movingScope;

		/// <summary>The crosshair made for a player: the single one, and the one of double-crosshair rooms.</summary>
		public GameObject crosshairPlaceholder;
		public GameObject doubleCrosshairPlaceholder;

		/// <summary>Puts the visual task panel back at its first place among its siblings.</summary>
		public void ResetVisualTaskPanelOrder() {
			if (VisualTaskPanel.Instance != null) VisualTaskPanel.Instance.ResetOrder();
		}

		/// <summary>The sniper's crosshair as the map manager builds it: the object and its two scope renderers.</summary>
		public partial class CrosshairInstance {
			public GameObject crosshair;
			public Renderer scope1Renderer;
			public Renderer scope2Renderer;

			public CrosshairInstance() { }
		}
	}
}
