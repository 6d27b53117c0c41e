/// <summary>The limits of the game's definitions.</summary>
public static class DefinitionValueLimits
{
	/// <summary>The flight points a day can bring when the player's data says nothing else.</summary>
	public const long DAILY_FLIGHT_POINTS_LIMIT = 2000;
}
