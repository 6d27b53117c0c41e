/// <summary>
/// The control schemes the player can choose.
/// </summary>
public enum ControlKeys
{
	KEYBOARD_MOUSE,
	GAMEPAD_XBOX,
	GAMEPAD_PLAYSTATION
}
