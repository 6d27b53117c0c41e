/// <summary>
/// Flight pass dates the passes are checked against.
/// </summary>
public static class FlightPassManager
{
	public static long FlightPassEndDate(FlightPass pass) => pass.endDate;
}
