using System;
using System.Collections.Generic;
using System.Linq;
using Handlers;

public partial class TutorialsHelper
{
	/// <summary>Now in epoch seconds, by the backend's clock, or by the device's when backend is false.</summary>
	public long GetDate(bool backend = true)
	{
		DateTime now = backend ? this.GetBackendTimeStamp() : DateTime.UtcNow;
		return new DateTimeOffset(now).ToUnixTimeSeconds();
	}

	/// <summary>The stamp (epoch seconds) moved on by the offset in seconds: e.g. a last claim plus one day.</summary>
	public long OffsetToNoCountCut(long timestamp, long offset)
	{
		return timestamp + offset;
	}

	/// <summary>A stamp kept as text (epoch seconds), moved on by the offset; an empty or unreadable stamp counts as 0.</summary>
	public long OffsetToNoCountCut(string timestamp, long offset)
	{
		long.TryParse(timestamp, out long stamp);
		return this.OffsetToNoCountCut(stamp, offset);
	}

	/// <summary>
	/// The earliest end (epoch seconds) of the store's offers named by their keys, each its offer type and
	/// step joined (type 3 at step 2 is "32"); 0 when none of them is in the store's data.
	/// </summary>
	public long GetDateFromOffer(IEnumerable<string> offerKeys)
	{
		HashSet<string> keys = new HashSet<string>(offerKeys);
		return DataHandler.externalData.offers.Values
			.Where(offer => keys.Contains(offer.offerType + string.Empty + offer.currentIndex))
			.Select(offer => offer.endDate)
			.DefaultIfEmpty(0L)
			.Min();
	}
}
