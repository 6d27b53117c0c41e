using UnityEngine.InputSystem;

/// <summary>Local multiplayer: more than one player playing on this machine, each with a gamepad.</summary>
public static class LocalMultiplayerManager
{
    /// <summary>Whether local multiplayer is on (more than one gamepad plugged in).</summary>
    public static bool isEnabled => Gamepad.all.Count > 1;
}
