using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Items;
using Items.Corruption;
using Managers;
using Managers.GameManagers;
using Managers.MusicManagers;
using UI.EmoticonAndSpeechSystem;

/// <summary>
/// Receives Draft mode events; the payload layout depends on the event value.
/// </summary>
public class DraftEvents : GameModeEvents<DraftManager, EDraftEvent>
{
	public override void OnGameModeEventReceive(EDraftEvent _ev, object[] _eventData)
	{
	}
}
