/// <summary>
/// The first-time user experience: the tutorial the guide walks a new player through.
/// </summary>
public static class FTUE
{
    /// <summary>True while the player is in the tutorial: it has begun and is not finished.</summary>
    public static bool IsInFTUE() => Clippy.currentTutorialState > EClippyTutorialState.None && !Clippy.hasCompletedTutorial;
}
