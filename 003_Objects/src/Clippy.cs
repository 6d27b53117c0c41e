/// <summary>
/// The tutorial guide's progress: the state the player reached.
/// </summary>
public static class Clippy
{
    public static EClippyTutorialState currentTutorialState;

    public static bool hasCompletedTutorial => currentTutorialState >= EClippyTutorialState.Finished;
}
