using UnityEngine.InputSystem;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The UI's input actions.</summary>
        public UIInputManager UIInputManager { get; } = new UIInputManager();

        /// <summary>Whether the UI shows its gamepad prompts: while a gamepad is plugged in.</summary>
        public static bool ShowGamepadUI => Gamepad.current != null;

        /// <summary>The game's sound manager.</summary>
        public SoundManager soundManager => SoundManager.Instance;
    }
}
