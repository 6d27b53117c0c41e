public enum HNSSpotterAbilityResponse
{
	/// <summary>
	/// NotFound is 0, so a default response reads as not found.
	/// </summary>
	NotFound,
	Found
}
