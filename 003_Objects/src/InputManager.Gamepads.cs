using System;
using UnityEngine.InputSystem;

/// <summary>The gamepads plugged in, and the event of one being added.</summary>
public partial class InputManager
{
    private Action<Gamepad> onGamepadAdded;
    private bool watchingDevices;

    public int GamepadCount => Gamepad.all.Count;

    /// <summary>Raised when a gamepad is plugged in.</summary>
    public event Action<Gamepad> OnGamepadAdded
    {
        add
        {
            WatchDevices();
            onGamepadAdded += value;
        }
        remove => onGamepadAdded -= value;
    }

    private void WatchDevices()
    {
        if (watchingDevices)
            return;
        watchingDevices = true;
        InputSystem.onDeviceChange += (device, change) =>
        {
            if (change == InputDeviceChange.Added && device is Gamepad gamepad)
                onGamepadAdded?.Invoke(gamepad);
        };
    }
}
