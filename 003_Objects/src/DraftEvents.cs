/*
 * Receives the draft mode's network events for DraftManager; the handler takes no action on any
 * event.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;

public class DraftEvents : GameModeEvents<DraftManager, EDraftEvent>
{
	public override void OnGameModeEventReceive(EDraftEvent _ev, object[] _eventData)
	{
	}
}
