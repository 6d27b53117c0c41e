/// <summary>
/// The replay ("super") mode: whether a replay is playing, and whether it fell out of sync with the game.
/// </summary>
public class SuperManager
{
    private static readonly SuperManager manager = new SuperManager();

    /// <summary>Set while a replay is streaming.</summary>
    public static bool IsPlaying;

    /// <summary>Set while the game runs inside a replay.</summary>
    public static bool IsInSuper;

    /// <summary>Set once the replay fell out of sync with the game.</summary>
    public bool DesyncOccurred;

    public static SuperManager GetManager() => manager;
}
