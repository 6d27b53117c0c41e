using System;

public partial struct GachaDateRange
{
	/// <summary>
	/// True while now (Unix milliseconds, UTC) is within the range. A bound left at 0 is not set, so a range with
	/// no dates is always valid.
	/// </summary>
	public bool IsValid()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		return (startDate == 0 || now >= startDate) && (endDate == 0 || now < endDate);
	}
}
