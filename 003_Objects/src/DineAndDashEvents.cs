/*
 * Receives the dine-and-dash mode's network events and takes no action on any.
 */
using Managers.GameManagers;

public class DineAndDashEvents : GameModeEvents<DineAndDashManager, EDineAndDashEvent>
{
	public override void OnGameModeEventReceive(EDineAndDashEvent _ev, object[] _eventData)
	{
	}
}
