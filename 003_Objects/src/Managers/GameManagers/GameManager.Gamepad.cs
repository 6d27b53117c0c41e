using System;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Raised when a gamepad is plugged in.</summary>
        public event Action OnGamepadConnected
        {
            add => GamepadCursor.OnGamepadConnectedCallback += value;
            remove => GamepadCursor.OnGamepadConnectedCallback -= value;
        }

        /// <summary>Raised with false when the last gamepad is unplugged.</summary>
        public event Action<bool> OnGamepadDisconnected
        {
            add => GamepadCursor.OnGamepadDisconnectedCallback += value;
            remove => GamepadCursor.OnGamepadDisconnectedCallback -= value;
        }
    }
}
