using System;

/// <summary>
/// Values from the game's loaded config that panels read.
/// </summary>
public static class ConfigManager
{
    /// <summary>Start of the next scheduled event (UTC); DateTime.MinValue while the config names none.</summary>
    public static DateTime NextEventTime = DateTime.MinValue;

    public static DateTime GetNextEventTime() => NextEventTime;
}
