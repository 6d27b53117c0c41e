using System;

/// <summary>
/// Date helper of the menus: the backend clock and the epoch-second date windows of themes, offers and
/// timers.
/// </summary>
public partial class TutorialsHelper : Singleton<TutorialsHelper>
{
	/// <summary>
	/// The backend's current time in UTC; the menus count against it, not against the device's local time.
	/// </summary>
	public DateTime GetBackendTimeStamp() => GameConnectionManager.GetCurrentDateTime();

	/// <summary>
	/// True while the backend time lies between the start and end stamps (epoch seconds), both included.
	/// </summary>
	public bool IsDateValid(long startDate, long endDate)
	{
		var now = new DateTimeOffset(GetBackendTimeStamp()).ToUnixTimeSeconds();
		return now >= startDate && now <= endDate;
	}

	/// <summary>
	/// An epoch-second stamp as a UTC date.
	/// </summary>
	public static DateTime TimeStampToDateTime(long timestamp) => DateTimeOffset.FromUnixTimeSeconds(timestamp).UtcDateTime;
}
