using Managers.GameManagers;

public static partial class Helpers {

    /// <summary>Whether a game is being played (not in the lobby or the draft).</summary>
    public static bool CheckIfIsInGame() => GameManager.Instance != null && GameManager.Instance.gameInProgress;
}
