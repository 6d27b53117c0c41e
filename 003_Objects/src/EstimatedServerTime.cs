using System;

/// <summary>
/// The server's current time, in unix seconds, read from the game's clock.
/// </summary>
public static class EstimatedServerTime
{
	public static long UTCNow() => new DateTimeOffset(GameConnectionManager.GetCurrentDateTime()).ToUnixTimeSeconds();
}
