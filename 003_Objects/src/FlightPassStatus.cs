/// <summary>Whether a flight pass still runs (miles can be collected) or is archived.</summary>
public enum FlightPassStatus
{
	Active,
	Archived
}
