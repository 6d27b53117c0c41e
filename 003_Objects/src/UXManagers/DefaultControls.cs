/*
 * Reduces the device kind reported by InputDeviceManager to two choices; only a gamepad reads as
 * Gamepad, and everything else counts as keyboard and mouse.
 */
namespace UXManagers
{
    /// <summary>The controller the player uses now.</summary>
    public static class DefaultControls
    {
        public enum ControllerType
        {
            KeyboardMouse,
            Gamepad
        }

        public static ControllerType CurrentController =>
            InputDeviceManager.DeviceType == global::InputDevice.Gamepad ? ControllerType.Gamepad : ControllerType.KeyboardMouse;
    }
}
