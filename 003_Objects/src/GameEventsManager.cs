using System;
using Managers.GameManagers;

/// <summary>
/// Lets objects of the map hear the game's events: a start listener runs each time a game starts.
/// </summary>
public class GameEventsManager
{
	public static GameEventsManager Instance { get; } = new GameEventsManager();

	public void AddStartListener(Action _listener)
	{
		GameManager.Instance.OnGameStart += _listener;
	}
}
