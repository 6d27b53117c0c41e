/// <summary>
/// Integer miles value paired with the flight config id it belongs to.
/// </summary>
public class PlayerEarnedMiles
{
	public PlayerEarnedMiles(string _flightConfigId, int _value)
	{
	}

	public string flightConfigId;

	public int value;
}
