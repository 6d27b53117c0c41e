/// <summary>
/// The config as the battle pass screens read it: its ids, its definition, the miles a pass of it
/// has, whether an archived pass blocks it, and the game's flight passes.
/// </summary>
public partial class FlightPassConfig
{
	public string Id;

	/// <summary>The config's id on the store's platform.</summary>
	public string PlatformId;

	public int MaxMiles;

	/// <summary>Whether the player must first pick an archived pass to start this one.</summary>
	public bool IsBlockedByArchive;

	public FlightPassDefinition Definition = new FlightPassDefinition();

	/// <summary>The game's flight passes, as the local player's data holds them.</summary>
	public FlightPassConfigGlobal FlightPassConfigGlobal => CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal;
}
