using System;

/// <summary>
/// Date helpers.
/// </summary>
public static class DateUtil
{
    /// <summary>The time left of a period of the given length that started at the beginning of today (UTC).</summary>
    public static TimeSpan GetTimeLeft(TimeSpan period) => DateTime.UtcNow.Date + period - DateTime.UtcNow;
}
