using System.Collections.Generic;

public partial class FlightPass
{
	/// <summary>The level at which this pass's rewards can be claimed.</summary>
	public int claimableLevel;
	/// <summary>The free rewards of the level.</summary>
	public List<FlightPassReward> claimables = new List<FlightPassReward>();
	/// <summary>The premium rewards of the level.</summary>
	public List<FlightPassReward> claimablesPremium = new List<FlightPassReward>();
	/// <summary>Who may claim the level's rewards.</summary>
	public FlightPassRestriction claimableType;
	/// <summary>Who may use the pass.</summary>
	public FlightPassRestriction restriction;
}
