using System.Collections.Generic;
using UnityEngine.InputSystem;

/// <summary>
/// The controllers plugged in: whether the gamepad is Sony's, the player's actions, and re-reading an action's devices.
/// </summary>
public static class InputController
{
    /// <summary>True when the gamepad in use is a DualShock or DualSense.</summary>
    public static bool isSonyGamePad()
    {
        string name = Gamepad.current?.name ?? string.Empty;
        return name.Contains("DualShock") || name.Contains("DualSense");
    }

    /// <summary>The names of the player's actions (keyboard and gamepad assets).</summary>
    public static string[] GetAllInputActions()
    {
        var names = new List<string>();
        if (!InputMappings.HasInstance)
            return names.ToArray();
        foreach (var asset in new[] { InputMappings.Instance.playerControlsAsset, InputMappings.Instance.playerGamepadControlsAsset })
        {
            if (asset == null)
                continue;
            foreach (var action in asset)
                names.Add(action.name);
        }
        return names.ToArray();
    }

    /// <summary>Makes the action find its controls again on the devices plugged in.</summary>
    public static void CheckActionForInputDevices(InputAction action)
    {
        if (!action.enabled)
            return;
        action.Disable();
        action.Enable();
    }
}
