/// <summary>
/// The options panel's choices that other screens read: the control scheme chosen.
/// </summary>
public static class OptionsPanelHandler
{
	public static ControlKeys controlsAJ = ControlKeys.KEYBOARD_MOUSE;
}
