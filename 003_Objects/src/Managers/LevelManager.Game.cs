using Managers.GameManagers;
using UnityEngine;

namespace Managers
{
    public partial class LevelManager
    {
        /// <summary>The level manager of the loaded content.</summary>
        public static LevelManager Instance => ContentDataManager.Instance != null ? ContentDataManager.Instance.GetLevelManager() : FindObjectOfType<LevelManager>();

        /// <summary>Whether the player is in a running match's UI rather than a menu.</summary>
        public bool IsInGameplayUI => GameManager.Instance != null && GameManager.Instance.IsInGame();
    }
}
