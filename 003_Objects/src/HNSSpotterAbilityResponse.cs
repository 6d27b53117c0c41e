public enum HNSSpotterAbilityResponse
{
	/// <summary>
	/// NotFound is 0, so a default response reads as not found.
	/// </summary>
	NotFound,
	Found,
	MOTION_FOVEA_ONLY,
	MOTION_SENSOR_ONLY,
	/// <summary>The investigation found its target.</summary>
	Success = Found
}
