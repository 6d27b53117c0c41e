using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers.GameManagers;

public abstract partial class MapManager
{
	/// <summary>
	/// The HUD's parts every map drives (its handlers): the minimap is set up as the map loads and opens from the
	/// player's input once the game starts; the game panel (gamePanel) takes the match's data (the dealt role) and the
	/// HUD's texts start with the game; both end with it. The local player killed sees the death stinger.
	/// </summary>
	private void JoinHud(GameManager game)
	{
		game.OnGameLoad += () => miniMapHandler?.Init();
		game.OnGameStart += () =>
		{
			miniMapHandler?.OnGameStart();
			// The name tags show the dealt roles as the level shows them (the local player's own).
			foreach (Handlers.GameHandlers.PlayerHandlers.PlayableEntity player in game.GetPlayers())
				player.UpdatePlayerNameRole();
			GamePanel?.Initialize();
			if (HUDTextHandler.HasInstance)
				HUDTextHandler.Instance.StartGame();
		};
		game.OnGameEnd += () =>
		{
			GamePanel?.uiRoleIconHandler.HideRole();
			if (HUDTextHandler.HasInstance)
				HUDTextHandler.Instance.EndGame();
		};
		game.OnPlayerDeath += ShowDeathStinger;
	}

	/// <summary>The local player killed sees the death stinger: its killer (by name, the team it plays for) and itself.</summary>
	private void ShowDeathStinger(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
	{
		if (deathStingerSplash == null || _killed == null || !_killed.IsLocal || _killer == null)
			return;
		deathStingerSplash.StartDeathStinger(0, _killer.PlayerColor, _killed.PlayerColor, _killer.Nickname, _killed.Nickname);
	}

	/// <summary>The game panel (the HUD's controller) on the map's game panel object, if any.</summary>
	private GamePanelHandler GamePanel => gamePanel != null ? gamePanel.GetComponent<GamePanelHandler>() : null;
}
