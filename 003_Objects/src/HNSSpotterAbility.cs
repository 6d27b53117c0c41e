/// <summary>
/// Two spotter abilities: Investigate is 0 and Detect is 1.
/// </summary>
public enum HNSSpotterAbility
{
	Investigate,
	Detect
}
