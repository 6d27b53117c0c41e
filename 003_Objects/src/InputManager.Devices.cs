using System.Linq;
using UnityEngine.InputSystem;

/// <summary>The input devices plugged in, found by name.</summary>
public partial class InputManager
{
    /// <summary>The first device plugged in whose name holds the text; null when none does.</summary>
    public UnityEngine.InputSystem.InputDevice FindDevice(string name) =>
        string.IsNullOrEmpty(name) ? null : InputSystem.devices.FirstOrDefault(device => device.name.Contains(name));
}
