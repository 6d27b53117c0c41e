using Handlers.GameHandlers.PlayerHandlers;

/// <summary>
/// A player's record as the lounge games read it: the name shown for them.
/// </summary>
public class PlayerDataBase
{
	public SyncedValue<string> username;

	public PlayerDataBase(PlayableEntity entity)
	{
		this.username = new SyncedValue<string>(entity.Name);
	}
}
