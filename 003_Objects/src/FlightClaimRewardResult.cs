/// <summary>The answer to a reward claim: its status (1 when claimed), what was claimed, and its target.</summary>
public class FlightClaimRewardResult
{
	public const int CLAIMED = 1;
	public const int FAILED = 0;

	public int Status;
	public FlightRewardDefinition Definition = new FlightRewardDefinition();
	public string Target;

	public override string ToString() => $"[Status {Status}, Reward {Definition?.Id}, Target {Target}]";
}
