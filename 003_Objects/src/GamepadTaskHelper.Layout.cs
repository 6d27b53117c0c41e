public partial class GamepadTaskHelper
{
    /// <summary>The player switched devices: the helper shows the hint of the one in use.</summary>
    public void UpdateAfterButtonLayoutChange(InputDevice device)
    {
        if (device == InputDevice.Gamepad)
            SetGamepadMode(true);
        else
            SetKeyboardMouseMode(true);
    }
}
