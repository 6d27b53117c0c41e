using System;
using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The roles panel of the game setup: it shows the roles of the mode picked.
    /// </summary>
    public class RolesHandler : MonoBehaviour
    {
        public EGameMode CurrentGameMode { get; private set; } = EGameMode.None;

        /// <summary>Raised when the mode the roles are shown for changes.</summary>
        public event Action<EGameMode> OnGameModeChanged;

        public void SetGameModeHandler(EGameMode mode)
        {
            CurrentGameMode = mode;
            OnGameModeChanged?.Invoke(mode);
        }
    }
}
