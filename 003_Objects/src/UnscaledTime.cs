using UnityEngine;

/// <summary>
/// Time that runs on while the game is paused or slowed.
/// </summary>
public static class UnscaledTime
{
    /// <summary>Seconds since the game started, unaffected by the time scale.</summary>
    public static float time => Time.unscaledTime;
}
