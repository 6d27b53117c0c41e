using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The game mode picked on the menus (its index in the mode list).
    /// </summary>
    public class GameModeProperties : MonoBehaviour
    {
        public int CurrentGameMode;
    }
}
