using Objects;

/// <summary>The player's side as the spectators see it, and whether it is dead.</summary>
public partial class SpectatorPlayerInfo
{
	public TeamType currentTeam;
	public bool isDead;
}
