using UnityEngine;

namespace Velnodex
{
	/// <summary>
	/// The game's HUD canvas: holds the player actions panel.
	/// </summary>
	public class CanvasHandler : MonoBehaviour
	{
		public static CanvasHandler instance;

		public GameObject playerActionsUI;

		private void Awake() => instance = this;
	}
}
