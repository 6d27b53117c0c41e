namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Which kind of controls the player drives the game with now.</summary>
        public PlayerInputProvider PlayerInputProvider { get; } = new PlayerInputProvider();
    }

    /// <summary>
    /// The player's current kind of controls: the gamepad while the UI is in gamepad mode, else the
    /// keyboard.
    /// </summary>
    public class PlayerInputProvider
    {
        public MapleUtils.ControlType CurrentControlType =>
            UIManager.InGamepadMode ? MapleUtils.ControlType.GAMEPAD : MapleUtils.ControlType.KEYBOARD;
    }
}
