using Managers.GameManagers;
using UnityEngine;

namespace Handlers
{
	public partial class GameModeHandler : MonoBehaviour
	{
		/// <summary>The game mode manager running in the scene, or null.</summary>
		public static GameModeManager currentGameMode => FindObjectOfType<GameModeManager>();
	}
}
