/*
 * Callbacks a map gets through its lifecycle (load, start, stop, unload), on reconnection, and as
 * players join, quit or die. OnMapEventReceive takes untyped object[] data, so each map casts it
 * itself.
 */
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers.PlayerHandlers;

public interface IMap
{
	void OnMapLoad();

	void OnMapUnload();

	void OnMapStart();

	void OnMapStop();

	/// <summary>
	/// Reconnection is split into three hooks (game, local player, other players), and each
	/// receives the same ReconnectionData type.
	/// </summary>
	void OnReconnectGame(ReconnectionData _data);

	void OnReconnectLocalPlayer(ReconnectionData _data);

	void OnReconnectOtherPlayers(ReconnectionData _data);

	void OnPlayerJoin(PlayableEntity _joiner);

	void OnPlayerQuit(PlayableEntity _leaver);

	void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed);

	/// <summary>A player died of the map's own doing (a death reason Special_...).</summary>
	void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason);

	void OnMapEventReceive(object[] _eventData);
}
