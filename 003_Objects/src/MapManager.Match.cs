using Managers.GameManagers;

public abstract partial class MapManager
{
	/// <summary>
	/// The map joins the match of the room's game scene (once the scene is loaded), as the room's map: it hears the game manager's events
	/// (the game's load, start, end and reconnections, the players' joins, quits and deaths, the rounds, the meetings,
	/// the sabotages and the local player's tasks) and the room's map events, the local player is spawned in the lobby, and the game manager, which runs the
	/// match, puts it in the lobby; that loads the map.
	/// </summary>
	public void JoinMatch()
	{
		InGameScene = true;
		CurrentMap = Managers.MainManager.I.GetCurrentMap();
		GameManager game = GameManager.Instance;
		game.OnGameLoad += Internal_OnMapLoad;
		game.OnGameStart += Internal_OnMapStart;
		game.OnGameEnd += Internal_OnMapStop;
		game.OnReconnectGame += Internal_OnReconnectMap;
		game.OnReconnectLocalPlayer += Internal_OnReconnectLocalPlayer;
		game.OnReconnectOtherPlayers += Internal_OnReconnectOtherPlayers;
		game.OnMeetingStart += OnMapGenericMeetingStart;
		game.OnMeetingStop += OnMapGenericMeetingStop;
		if (this is IMap map)
		{
			game.OnPlayerJoin += map.OnPlayerJoin;
			game.OnPlayerQuit += map.OnPlayerQuit;
			game.OnPlayerDeath += map.OnPlayerDeath;
		}
		if (this is IMapWithRounds rounds)
		{
			game.OnRoundStart += rounds.OnRoundStart;
			game.OnRoundStop += rounds.OnRoundStop;
		}
		if (this is IMapWithMeetings meetings)
		{
			game.OnMeetingStart += meetings.OnMeetingStart;
			game.OnMeetingStop += meetings.OnMeetingStop;
		}
		if (this is IMapWithTasks tasks)
			game.OnLocalTaskCompleted += tasks.OnLocalTaskCompleted;
		if (this is IMapWithSabotages sabotages)
		{
			game.OnSabotageStart += sabotages.OnSabotageStart;
			game.OnSabotageStop += sabotages.OnSabotageStop;
		}
		if (this is IMap events)
			Managers.MapEventManager.Listen(events);

		// In the game scene the player's keys are the game's controls.
		if (InputManager.HasInstance)
			InputManager.I.SwitchInputMapping(InputManager.EInputMapping.GameControls);
		playerSpawner.Initialize();
		game.OnPlayerJoinEvent(playerSpawner.SpawnLocalPlayer());
		JoinHud(game);
		game.RunMatch();
		game.Initialize();
	}
}
