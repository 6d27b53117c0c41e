/// <summary>
/// Reads the numbers the game keeps as text (e.g. start times).
/// </summary>
public static class AGCManager
{
	/// <summary>The text's number; 0 when it holds none.</summary>
	public static long ParseValue(string value) => long.TryParse(value, out long number) ? number : 0L;
}
