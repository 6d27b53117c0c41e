namespace Objects;

public partial class PlayableEntityInfo
{
	/// <summary>The player's id.</summary>
	public string Id => playerId;
}
