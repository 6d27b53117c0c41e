namespace MapleUtils
{
    /// <summary>
    /// The kind of controls a player is using, which decides the button prompts shown.
    /// </summary>
    public enum ControlType
    {
        KEYBOARD,
        GAMEPAD,
        Keyboard = KEYBOARD,
        Gamepad = GAMEPAD
    }
}
