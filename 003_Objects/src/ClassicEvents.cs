using Managers.GameManagers;

/// <summary>
/// Receives Classic mode events for its manager.
/// </summary>
public class ClassicEvents : GameModeEvents<ClassicManager, EClassicEvent>
{
	public override void OnGameModeEventReceive(EClassicEvent _ev, object[] _eventData)
	{
	}
}
