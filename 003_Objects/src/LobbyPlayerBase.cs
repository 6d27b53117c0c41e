using System;

/// <summary>
/// The local player as the lobby panels know it: the gamepad cursor they use, and the commands the player
/// asks the lobby to run (heard through CommandRequested).
/// </summary>
public class LobbyPlayerBase
{
    /// <summary>The local player.</summary>
    public static LobbyPlayerBase localPlayer { get; } = new LobbyPlayerBase();

    /// <summary>The local player's live gamepad cursor, or null when no panel cursor is live.</summary>
    public static GamepadCursor localMyGamepadCursor => GamepadCursorManager.Instance.GetCursor();

    /// <summary>Raised with each command the local player asks for.</summary>
    public event Action<object> CommandRequested;

    /// <summary>Asks the lobby to run the command for the local player.</summary>
    public void RequestCommandLocalPlayer(object command) => CommandRequested?.Invoke(command);
}
