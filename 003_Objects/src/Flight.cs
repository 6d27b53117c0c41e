using System.Collections.Generic;

/// <summary>The local player's flight passes as the archive reads them: the step each pass reached, by pass id.</summary>
public class Flight
{
	public class FlightPassDataView
	{
		public Dictionary<string, int> FlightPassCurrentStep
		{
			get
			{
				PlayerFlightData flight = CommunicationClient.instance.Player.PlayerObject.PlayerFlight;
				Dictionary<string, int> steps = new Dictionary<string, int>();
				foreach (FlightPass pass in flight.ArchivedFlightPass.Values)
					if (pass?.rewards != null) steps[pass.id] = pass.GetCurrentStep();
				foreach (FlightPass pass in flight.Flights.Values)
					if (pass?.rewards != null) steps[pass.id] = pass.GetCurrentStep();
				return steps;
			}
		}
	}

	public static Flight Instance { get; } = new Flight();

	public readonly FlightPassDataView FlightPassData = new FlightPassDataView();
}
