using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Season pass setup: ongoing flights, archived premium ones, and the last auto-grant result.
/// </summary>
[Serializable]
public partial class FlightPassConfig
{
	public bool TryGetFlight(string id, out FlightPass flightPass)
	{
		flightPass = (onGoingFlights ?? new FlightPass[0]).Concat(archivedPremiums ?? new FlightPass[0]).FirstOrDefault(pass => pass != null && pass.id == id);
		return flightPass != null;
	}

	public bool TryGetFirstActiveFlight(out FlightPass flightPass)
	{
		flightPass = (onGoingFlights ?? new FlightPass[0]).FirstOrDefault(pass => pass != null && pass.isActive && pass.IsValid());
		return flightPass != null;
	}

	/// <summary>
	/// Two lookups for the selected pass: one checks that the pass is valid, the other does not.
	/// </summary>
	public bool TryGetSelectedValidFlightPass(out FlightPass flightPass) => TryGetFlight(CheckGetCurrentVaildPass(), out flightPass);

	public bool TryGetSelectedFlightPass(out FlightPass flightPass) => TryGetFlight(GetCurrentPass(), out flightPass);

	/// <summary>Whether a running pass has a reward reached and not claimed.</summary>
	public bool IsAnyPassClaimable() => (onGoingFlights ?? new FlightPass[0]).Any(pass => pass != null && pass.HasItemToClaim());

	/// <summary>The pass the player selected (kept in the player's preferences).</summary>
	public void SetCurrentPass(string pass)
	{
		PlayerPrefs.SetString(ACTIVE_BATTLE_PASS, pass);
		PlayerPrefs.Save();
	}

	/// <summary>The selected pass while it is still valid; else the first active one becomes the selected one (null when none runs).</summary>
	public string CheckGetCurrentVaildPass()
	{
		string current = GetCurrentPass();
		if (TryGetFlight(current, out FlightPass pass) && pass.IsValid())
			return current;
		if (!TryGetFirstActiveFlight(out FlightPass first))
			return null;
		SetCurrentPass(first.id);
		return first.id;
	}

	private string GetCurrentPass() => PlayerPrefs.GetString(ACTIVE_BATTLE_PASS, null);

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
