using System;

/// <summary>What a flight pass reward gives: its id, its target (an item or a currency, e.g. "BPoints"), and the amounts.</summary>
[Serializable]
public class FlightRewardDefinition
{
	public string Id;
	public string Target;
	public int[] AmountDistribution = new int[0];
}
