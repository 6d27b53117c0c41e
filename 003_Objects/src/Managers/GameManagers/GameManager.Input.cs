using MapleUtils;

namespace Managers.GameManagers
{
	/// <summary>
	/// The kind of controls the player is using, which the button prompts switch on.
	/// </summary>
	public partial class GameManager
	{
		public PlayerInputProvider PlayerInputProvider { get; } = new PlayerInputProvider();
	}

	public class PlayerInputProvider
	{
		public ControlType CurrentControlType => UIManager.InGamepadMode ? ControlType.GAMEPAD : ControlType.KEYBOARD;
	}
}
