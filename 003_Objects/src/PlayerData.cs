using System;
using System.Collections.Generic;

/// <summary>
/// The local player's saved record: the flight passes the player holds, by pass type.
/// </summary>
[Serializable]
public partial class PlayerData
{
	public Dictionary<string, FlightPass> flightPass = new Dictionary<string, FlightPass>();

	/// <summary>
	/// End date of the latest held pass that has already ended; 0 when none has.
	/// </summary>
	public long GetLastCompletedFlightPassEndDate()
	{
		long now = EstimatedServerTime.UTCNow(), last = 0;
		foreach (FlightPass pass in flightPass.Values)
		{
			if (pass.endDate <= now && pass.endDate > last)
			{
				last = pass.endDate;
			}
		}

		return last;
	}
}
