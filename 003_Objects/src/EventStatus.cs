/// <summary>
/// Where a seasonal event stands.
/// </summary>
public enum EventStatus
{
	INACTIVE,
	ACTIVE,
	ENDED
}
