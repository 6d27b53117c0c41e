using System;
using UnityEngine.SceneManagement;

namespace Core
{
    /// <summary>The game's scenes, by the names of their scene files.</summary>
    public enum SceneType
    {
        NONE,
        SPACESHIP,
        TOWNSQUARE_N
    }

    public partial class GameController
    {
        /// <summary>The scene being played (NONE when its name is not a SceneType).</summary>
        public static SceneType GetScene() =>
            Enum.TryParse(SceneManager.GetActiveScene().name, true, out SceneType scene) ? scene : SceneType.NONE;
    }
}
