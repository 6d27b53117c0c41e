using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's UI services, by short name: The.UiManager.
/// </summary>
public static class The
{
	/// <summary>Blocks the screen under a panel while it is shown.</summary>
	public class UiManagerService
	{
		/// <summary>The panels blocking the screen, with the sort order of their blocker.</summary>
		public readonly Dictionary<GameObject, int> screenBlockers = new Dictionary<GameObject, int>();

		public void SetScreenBlocker(GameObject panel, int sortOrder)
		{
			this.screenBlockers[panel] = sortOrder;
		}
	}

	public static readonly UiManagerService UiManager = new UiManagerService();
}
