using System.Collections.Generic;

/// <summary>The flight passes of the game: the current one, those running, and those archived, by id.</summary>
public class FlightPassConfigGlobal
{
	public FlightPass CurrentFlight;

	public Dictionary<string, FlightPass> OnGoingFlights = new Dictionary<string, FlightPass>();

	public Dictionary<string, FlightPass> ArchivedFlights = new Dictionary<string, FlightPass>();
}
