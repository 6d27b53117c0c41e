using System;

/// <summary>
/// Season pass setup: ongoing flights, archived premium ones, and the last auto-grant result.
/// </summary>
[Serializable]
public partial class FlightPassConfig
{
	public bool TryGetFlight(string id, out FlightPass flightPass)
	{
		flightPass = null;
		return default(bool);
	}

	public bool TryGetFirstActiveFlight(out FlightPass flightPass)
	{
		flightPass = null;
		return default(bool);
	}

	/// <summary>
	/// Two lookups for the selected pass: one checks that the pass is valid, the other does not.
	/// </summary>
	public bool TryGetSelectedValidFlightPass(out FlightPass flightPass)
	{
		flightPass = null;
		return default(bool);
	}

	public bool TryGetSelectedFlightPass(out FlightPass flightPass)
	{
		flightPass = null;
		return default(bool);
	}

	public bool IsAnyPassClaimable()
	{
		return default(bool);
	}

	public void SetCurrentPass(string pass)
	{
	}

	public string CheckGetCurrentVaildPass()
	{
		return null;
	}

	private string GetCurrentPass()
	{
		return null;
	}

	public FlightPassConfig()
	{
	}

	/// <summary>
	/// Key string; changing it stops values stored under the old key from being found.
	/// </summary>
	public const string ACTIVE_BATTLE_PASS = "active_battle_pass";

	public FlightPass[] onGoingFlights;

	public FlightPass[] archivedPremiums;

	public FlightAutoClaimResult autoGrantResult;
}
