using Handlers.GameHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
	/// <summary>
	/// The scene's game handler and the room's network view, and the naming and UI placement helpers
	/// the player controllers use.
	/// </summary>
	public partial class GameManager
	{
		public GameHandler gameHandler => FindObjectOfType<GameHandler>();

		public Handlers.GameHandlers.NetworkHandler NetworkHandler => Handlers.GameHandlers.NetworkHandler.Instance;

		public static void SetGameObjectName(GameObject gameObject, string name) => gameObject.name = name;

		/// <summary>
		/// Where a world position shows on screen; the position itself while no camera renders.
		/// </summary>
		public static Vector3 GetUIScaledPosition(Vector3 position) => Camera.main != null ? Camera.main.WorldToScreenPoint(position) : position;
	}
}
