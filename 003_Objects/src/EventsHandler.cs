using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's scheduled events, each a window of epoch seconds, as set on the handler; the menu's
/// event timer counts down to their ends.
/// </summary>
public class EventsHandler : Singleton<EventsHandler>
{
	[Serializable]
	public class EventData
	{
		public string id;

		public long startDate;

		public long endDate;
	}

	public List<EventData> events = new List<EventData>();

	/// <summary>The running event that ends first; null when none runs now.</summary>
	public EventData GetNextEvent()
	{
		return this.events.Where(e => TutorialsHelper.Instance.IsDateValid(e.startDate, e.endDate)).OrderBy(e => e.endDate).FirstOrDefault();
	}

	/// <summary>The first event that has not ended, running or still to come; null when there is none.</summary>
	public EventData GetAnyNextEvent()
	{
		long now = new DateTimeOffset(TutorialsHelper.Instance.GetBackendTimeStamp()).ToUnixTimeSeconds();
		return this.events.Where(e => e.endDate >= now).OrderBy(e => e.startDate).FirstOrDefault();
	}
}
