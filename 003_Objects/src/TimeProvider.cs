using System;

/// <summary>
/// The game's clocks: the unscaled virtual clock runs with real time, moved by an offset (the backend's
/// time minus the device's).
/// </summary>
public static class TimeProvider
{
	public class Clock
	{
		public TimeSpan offset = TimeSpan.Zero;

		public DateTime UtcNow => DateTime.UtcNow + this.offset;

		/// <summary>The real time of a time of this clock.</summary>
		public DateTime ApplyTimeOffset(DateTime time) => time - this.offset;
	}

	public static readonly Clock UnscaledVirtualClock = new Clock();
}
