using System;

namespace Managers
{
    /// <summary>
    /// The time as the game counts it: the server's estimated time.
    /// </summary>
    public static class DateTimeExtensions
    {
        public static DateTime GetAdjustedNow() => DateTimeOffset.FromUnixTimeSeconds(EstimatedServerTime.UTCNow()).UtcDateTime;
    }
}
