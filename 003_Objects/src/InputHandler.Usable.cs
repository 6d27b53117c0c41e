using System;
using System.Collections.Generic;

public static partial class InputHandler
{
    /// <summary>When each kind of input can be used: the pointer's (GameInput) while the keyboard and mouse are in use.</summary>
    private static readonly Dictionary<Type, Func<bool>> usable = new Dictionary<Type, Func<bool>>
    {
        { typeof(GameInput), () => InputDeviceManager.DeviceType == InputDevice.KeyboardMouse },
    };

    /// <summary>Whether the kind of input can be used now; false for a kind with no such check.</summary>
    public static bool IsUsable<T>() => usable.TryGetValue(typeof(T), out Func<bool> check) && check();
}
