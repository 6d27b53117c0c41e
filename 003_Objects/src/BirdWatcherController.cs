/// <summary>The bird watcher role's visor: its UI state, which visor it switched to this frame, and the flashlight time left.</summary>
public static class BirdWatcherController
{
    /// <summary>The visor UI's state; Inactive while the player isn't a bird watcher.</summary>
    public static BirdWatcherUIState UIState = BirdWatcherUIState.Inactive;

    /// <summary>Whether the visor has all three views.</summary>
    public static bool IsTripleVisor;

    /// <summary>The visor change made this frame (NO_CHANGE when none was).</summary>
    public static JustChangedVisorType JustChangedVisorType = JustChangedVisorType.NO_CHANGE;

    /// <summary>Seconds of flashlight left.</summary>
    public static float timeOfFlashlight;
}
