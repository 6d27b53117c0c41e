/*
 * Contracts for game modes. IGameMode carries the callbacks each implementing mode must provide:
 * preload, load with its GameModeUI, start, stop and unload, plus reconnection and spectator hooks
 * and player death and quit events. The smaller interfaces are optional capabilities a mode can
 * add on top: per-frame and fixed updates, a timer, AI kills, meetings, rounds and sabotages, with
 * IGameModeTeamBased as an empty marker.
 */
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers;

public interface IGameMode
{
    EGameMode GetGameMode();

    void OnGameModePreload();

    void OnGameModeLoad(GameModeUI _ui);

    void OnGameModeUnload();

    void OnGameModeStart();

    void OnGameModeStop();

    void OnReconnectGame(ReconnectionData _data);

    void OnReconnectLocalPlayer(ReconnectionData _data);

    void OnReconnectOtherPlayers(ReconnectionData _data);

    /// <summary>
    /// Alongside the spectator info, an untyped object array carries any additional data, so
    /// implementers must cast each entry themselves.
    /// </summary>
    void OnSpectatorInfoReceived(SpectatorInfo _data, object[] _additionalData);

    /// <summary>
    /// _isKillerKnown is passed separately from _killer, so implementers should check the flag
    /// before using the killer.
    /// </summary>
    void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed);

    void OnPlayerQuit(PlayableEntity _leaver);
}
public interface IGameModeFixedUpdatable
{
    void OnGameModeFixedUpdate();
}
public interface IGameModeTimed
{
    void OnGameModeTimerStart();

    void OnGameModeTimerStop();

    void OnGameModeTimerUpdate();
}
public interface IGameModeUpdatable
{
    void OnGameModeUpdate();
}
public interface IGameModeWithAIs
{
    void OnAIEntityKilled(AIController _AIEntityController, EDeathReason _deathReason);
}
public interface IGameModeWithMeetings
{
    void OnMeetingStart();

    void OnMeetingStop();
}
public interface IGameModeWithRounds
{
    void OnRoundStart(bool _isFirstRound);

    void OnRoundStop();
}
public interface IGameModeWithSabotages
{
    /// <summary>
    /// Start and stop both receive the sabotage id string, so a mode running several sabotages can
    /// match each stop to its start.
    /// </summary>
    void OnSabotageStart(string _sabotageId);

    void OnSabotageStop(string _sabotageId);
}
/// <summary>
/// Marks a mode whose players play in teams.
/// </summary>
public interface IGameModeTeamBased
{
}
