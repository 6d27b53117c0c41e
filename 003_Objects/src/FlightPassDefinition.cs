using System;

/// <summary>
/// A flight pass's definition: whether it comes back yearly (and which year's version it is), the
/// miles it has, and the item category its rewards are.
/// </summary>
[Serializable]
public class FlightPassDefinition
{
	public bool IsYearly;
	public int YearVersion;
	public int Miles;
	public string RewardsItemCategory;
}
