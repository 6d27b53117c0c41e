using System;

/// <summary>A reward of the player's current pass, and whether the player has not seen it yet.</summary>
[Serializable]
public class FlightPrimaryReward
{
	public FlightRewardDefinition Definition = new FlightRewardDefinition();
	public bool IsNew;
}
