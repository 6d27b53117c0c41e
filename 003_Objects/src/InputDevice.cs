/// <summary>The kind of device the player plays with.</summary>
public enum InputDevice
{
    KeyboardMouse,
    Gamepad
}
