/// <summary>
/// Who may claim a flight pass reward: everybody, or only the pass's premium holders.
/// </summary>
public enum FlightPassRestriction
{
	NONE,
	FREE,
	PREMIUM
}
