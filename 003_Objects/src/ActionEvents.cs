using System;

/// <summary>
/// The card game's events: each call raises its event for whoever shows or scores it.
/// </summary>
public static partial class ActionEvents
{
	public static Action<string, CardGameLogic.ActionBubble> loseCard;

	public static Action resetCardVisibility;

	public static Action<CardGame> successfulFrame;

	public static Action<string> winGame;

	public static Action<string, CardGamePlayer> unjailPlayerForTeam;

	public static Action<string, int> updateGoal;

	public static Action<CardGamePlayer> stealCard;

	/// <summary>A team lost a card to the action.</summary>
	public static void LoseCard(string team, CardGameLogic.ActionBubble action) => loseCard?.Invoke(team, action);

	/// <summary>The cards' faces go back to how each seat may see them.</summary>
	public static void ResetCardVisibility() => resetCardVisibility?.Invoke();

	public static void SuccessfulFrame(CardGame game) => successfulFrame?.Invoke(game);

	public static void WinGame(string team)
	{
		Multiplayer.instance.gameInfo.gameResults = new GameResults { victoryTeam = team };
		winGame?.Invoke(team);
	}

	public static void UnjailPlayerForTeam(string playerId, CardGamePlayer player)
	{
		player.caught = false;
		unjailPlayerForTeam?.Invoke(playerId, player);
	}

	public static void UpdateGoal(string goal, int value) => updateGoal?.Invoke(goal, value);

	public static void StealCard(CardGamePlayer player) => stealCard?.Invoke(player);
}
