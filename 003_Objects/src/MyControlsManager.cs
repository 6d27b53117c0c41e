using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine.InputSystem;

/// <summary>
/// The local players and their devices.
/// </summary>
public static class MyControlsManager
{
    public static int GetPlayerCount() => LocalPlayer.AllPlayers.Count;

    /// <summary>The device last used: the gamepad if one is plugged in, else the keyboard.</summary>
    public static UnityEngine.InputSystem.InputDevice GetActiveDevice() => (UnityEngine.InputSystem.InputDevice)Gamepad.current ?? Keyboard.current;

    /// <summary>The local player playing with the device (the first local player when none is paired with it).</summary>
    public static LocalPlayer GetLocalPlayerFromInputDevice(UnityEngine.InputSystem.InputDevice device)
    {
        var player = LocalPlayer.AllPlayers.FirstOrDefault(p =>
        {
            var input = p.playerObject != null ? p.playerObject.GetComponentInChildren<PlayerInput>() : null;
            return input != null && input.devices.Contains(device);
        });
        return player ?? (LocalPlayer.AllPlayers.Count > 0 ? LocalPlayer.AllPlayers[0] : LocalPlayer.Instance);
    }
}
