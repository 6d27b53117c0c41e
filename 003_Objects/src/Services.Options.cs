using System;
using UnityEngine;

public static partial class Services
{
    /// <summary>The player's input options: the device played on and the input mode.</summary>
    public static class Options
    {
        public static event Action<DeviceType> OnDeviceChanged;

        /// <summary>Raised when the input switches (true: to a gamepad).</summary>
        public static event Action<bool> OnInputSwitched;

        public static DeviceType Device { get; private set; } = SystemInfo.deviceType;

        public static bool UsingGamepad { get; private set; }

        public static void ChangeDevice(DeviceType device)
        {
            Device = device;
            OnDeviceChanged?.Invoke(device);
        }

        public static void SwitchInput(bool toGamepad)
        {
            UsingGamepad = toGamepad;
            OnInputSwitched?.Invoke(toGamepad);
        }
    }
}
