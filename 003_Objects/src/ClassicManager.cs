using System.Runtime.CompilerServices;
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;

/// <summary>
/// Classic mode manager; it takes part in rounds and meetings through the interfaces it implements.
/// The match itself (rounds, meetings, roles, winners) is the game manager's: the mode adds its
/// network events, through its events module.
/// </summary>
public class ClassicManager : GameModeManager, IGameMode, IGameModeWithRounds, IGameModeWithMeetings
{
	/// <summary>
	/// Handler that the Classic-specific network events are routed to.
	/// </summary>
	private ClassicEvents eventsModule;

	public void OnGameModePreload()
	{
	}

	public void OnGameModeLoad(GameModeUI _ui)
	{
		eventsModule = new ClassicEvents { Owner = this };
		eventsModule.Listen();
	}

	public void OnGameModeUnload()
	{
		eventsModule?.StopListening();
		eventsModule = null;
	}

	public void OnGameModeStart()
	{
	}

	public void OnGameModeStop()
	{
	}

	/// <summary>
	/// Takes a flag telling apart the first round of a game from any later round.
	/// </summary>
	public void OnRoundStart(bool _isFirstRound)
	{
	}

	public void OnRoundStop()
	{
	}

	public void OnMeetingStart()
	{
	}

	public void OnMeetingStop()
	{
	}

	/// <summary>
	/// Reconnection is split into three hooks: the game state, the local player, and everyone else.
	/// </summary>
	public void OnReconnectGame(ReconnectionData _data)
	{
	}

	public void OnReconnectLocalPlayer(ReconnectionData _data)
	{
	}

	public void OnReconnectOtherPlayers(ReconnectionData _data)
	{
	}

	public void OnSpectatorInfoReceived(SpectatorInfo _data, object[] _additionalData)
	{
	}

	public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
	{
	}

	public void OnPlayerQuit(PlayableEntity _leaver)
	{
	}

	public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
	{
	}

	/// <summary>
	/// Entry point for Classic events; the payload layout depends on the event value.
	/// </summary>
	public void OnGameModeEventReceive(EClassicEvent _ev, object[] _data)
	{
		eventsModule?.OnGameModeEventReceive(_ev, _data);
	}
}
