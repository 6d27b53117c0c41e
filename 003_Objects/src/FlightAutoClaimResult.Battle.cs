using System.Collections.Generic;

/// <summary>The auto claim as the battle pass screen reads it: the rewards given, and the player's auto claims after it.</summary>
public partial class FlightAutoClaimResult
{
	public Dictionary<string, FlightPassReward> Rewards = new Dictionary<string, FlightPassReward>();

	public FlightPassCurrentAutoClaims PlayerCurrentAutoClaims;
}
