/// <summary>
/// The names the player's stored values are kept under.
/// </summary>
public static class StorageKeys
{
	public const string ZoneLocation = "zone_location";
}
