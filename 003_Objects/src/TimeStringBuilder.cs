using System;

/// <summary>
/// Durations as the menus show them.
/// </summary>
public static class TimeStringBuilder
{
    /// <summary>Milliseconds as days, hours, minutes and seconds, leaving out the leading zero parts (e.g. "1h 2m 3s").</summary>
    public static string BuildAccurateString(long milliseconds)
    {
        TimeSpan span = TimeSpan.FromMilliseconds(Math.Max(0, milliseconds));
        if (span.TotalDays >= 1) return $"{(int)span.TotalDays}d {span.Hours}h {span.Minutes}m {span.Seconds}s";
        if (span.TotalHours >= 1) return $"{span.Hours}h {span.Minutes}m {span.Seconds}s";
        if (span.TotalMinutes >= 1) return $"{span.Minutes}m {span.Seconds}s";
        return $"{span.Seconds}s";
    }
}
