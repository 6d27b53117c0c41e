using System.Collections.Generic;

/// <summary>
/// The player's auto claims of the current pass: which pass, the steps reached (free and premium),
/// whether the premium was paid, the level, and the rewards claimed.
/// </summary>
public partial class FlightPassCurrentAutoClaims
{
	public string Id;

	public long FreeStep;

	public long PremiumStep;

	/// <summary>1 once the premium pass was paid; 0 before.</summary>
	public int PayLevel;

	public int Level;

	public FlightPrimaryReward[] PrimaryRewards = new FlightPrimaryReward[0];

	/// <summary>The rewards claimed, by reward key.</summary>
	public Dictionary<string, FlightPassReward> Rewards = new Dictionary<string, FlightPassReward>();

	public int GetTotalRewardsCollected() => Rewards.Count;
}
