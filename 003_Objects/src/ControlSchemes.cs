/// <summary>
/// The ways to play: each a control scheme of the input actions.
/// </summary>
public enum ControlSchemes
{
    Keyboard,
    Gamepad,
    Touch
}
