using System;

/// <summary>
/// The game's clock for scheduled content (events, resets), in UTC.
/// </summary>
public static class GameConnectionManager
{
    public static DateTime GetCurrentDateTime() => DateTime.UtcNow;
}
