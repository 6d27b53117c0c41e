/*
 * Draft mode manager that takes part in drafts, rounds and meetings through the interfaces it
 * implements. Its one piece of live behaviour is an events module: loading creates it and starts
 * it listening, unloading stops it and clears the field, and each draft event received in between
 * is forwarded to it. The other callbacks have empty bodies.
 */
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using UnityEngine;

public class DraftManager : GameModeManager, IGameMode, IGameModeWithDraft, IGameModeWithRounds, IGameModeWithMeetings
{
	public int localPlayerOrder;

	public int playerOrdersLength;

	private DraftEvents eventsModule;

	public void OnGameModePreload()
	{
	}

	public void OnGameModeLoad(GameModeUI _ui)
	{
		// A fresh module is built on each load, since unloading drops the previous one.
		eventsModule = new DraftEvents { Owner = this };
		eventsModule.Listen();
	}

	public void OnGameModeUnload()
	{
		// The null check lets unload run safely without a prior load, or twice in a row.
		eventsModule?.StopListening();
		eventsModule = null;
	}

	public void OnGameModeStart()
	{
	}

	public void OnGameModeStop()
	{
	}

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

	public void OnGameModeEventReceive(EDraftEvent _ev, object[] _data)
	{
		// Events arriving before load or after unload find no module and are dropped.
		eventsModule?.OnGameModeEventReceive(_ev, _data);
	}
}
