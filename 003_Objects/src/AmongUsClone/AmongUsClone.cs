using System;

namespace AmongUsClone
{
    /// <summary>The game's device events: the player switched between gamepad and keyboard.</summary>
    public static class AmongUsClone
    {
        /// <summary>Raised with the device the player switched to.</summary>
        public static event Action<InputDevice> GamepadOrKeyboardChanged
        {
            add => InputDeviceManager.OnInputDeviceChanged += value;
            remove => InputDeviceManager.OnInputDeviceChanged -= value;
        }
    }
}
