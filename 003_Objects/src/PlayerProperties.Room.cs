/// <summary>
/// The room side of the player's state, as the properties manager reads it from the custom
/// properties: what the player is doing, its map and navigation, its simulation setting, the
/// spectators it carries and whether it is sanctioned on reconnecting.
/// </summary>
public partial class PlayerProperties
{
	public EPlayerState playerState;

	public string map;

	public string navMode;

	public int simulationAllowed;

	public SpectatorInitPlayerInfo[] spectatorInfos = new SpectatorInitPlayerInfo[0];

	public bool sanctionOnReconnect;
}
