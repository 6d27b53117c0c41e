/*
 * Receives the fowl-play mode's network events and takes no action on any.
 */
using Managers;
using Managers.GameManagers;

public class FowlPlayEvents : GameModeEvents<FowlPlayManager, EFowlPlayEvent>
{
	public override void OnGameModeEventReceive(EFowlPlayEvent _ev, object[] _eventData)
	{
	}
}
