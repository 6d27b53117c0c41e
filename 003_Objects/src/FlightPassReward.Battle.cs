/// <summary>The reward as the battle pass screens read it: its step, the miles it needs, and what it gives.</summary>
public partial class FlightPassReward
{
	public int Step;

	public FlightRewardDefinition RewardDefinition = new FlightRewardDefinition();

	/// <summary>The miles the reward needs.</summary>
	public int AchievementReq => requiredMiles;
}
