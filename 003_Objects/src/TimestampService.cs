using System;

/// <summary>
/// The server's time, as the game estimates it.
/// </summary>
public class TimestampService
{
    public static readonly TimestampService instance = new TimestampService();

    public DateTimeOffset GetTime() => DateTimeOffset.FromUnixTimeSeconds(EstimatedServerTime.UTCNow());
}
