using Handlers;

/// <summary>The room being played, as the meeting UI asks about it.</summary>
public static class PhotonRoom
{
    /// <summary>Whether the room plays the sandbox mode.</summary>
    public static bool IsSandbox() => GameModeHandler.currentGameMode != null && GameModeHandler.currentGameMode.GetGameMode() == EGameMode.Sandbox;
}
