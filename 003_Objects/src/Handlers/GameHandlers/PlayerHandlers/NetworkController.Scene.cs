using UnityEngine.SceneManagement;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public static partial class NetworkController
    {
        /// <summary>Whether a game scene (a map's "GameScene_" scene) is the scene shown.</summary>
        public static bool HasLoadedGameScene() => SceneManager.GetActiveScene().name.StartsWith("GameScene");
    }
}
