using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The card game's table as the turn logic, the actions and the network messages use it: the seats by
/// id, the shared action, the supply of actions, the win checks and the game's timers.
/// </summary>
public partial class CardGame
{
	/// <summary>A place on the table a team's evidence can be found at.</summary>
	public class TeamSpot
	{
		public string name;

		public EvidenceSpot hasSpot;
	}

	/// <summary>Called on the host to decide how many teammates must act for a steal.</summary>
	public static Func<CardGamePlayer, int, int> setTeammatesSleuthing;

	/// <summary>Called on the host to let a seat record what an action revealed to it.</summary>
	public static Action<CardGamePlayer, Action<CardGamePlayer>> setupActionUnique;

	/// <summary>Raised when an action names a seat that is not at the table.</summary>
	public Action ActionNotFound;

	/// <summary>Raised before each step of an action.</summary>
	public Action GamobjNull;

	/// <summary>Checks whether a team won (true on the host).</summary>
	public Action<bool> CheckWin;

	/// <summary>The action being played: one record, refilled in place for each action.</summary>
	[NonSerialized] public CardGameAction currentAction = new CardGameAction(CardGameLogic.ActionBubble.Unselected, null, null);

	[NonSerialized] public bool showArrow;

	/// <summary>Each seat's game state, by player id.</summary>
	[NonSerialized] public Dictionary<string, CardGameState> playerStates = new Dictionary<string, CardGameState>();

	/// <summary>Messages of a later game, kept until it starts.</summary>
	[NonSerialized] public List<CardGamePhoton.CardGameMessage> queuedMessages = new List<CardGamePhoton.CardGameMessage>();

	[NonSerialized] public CardGamePlayerFrame[] playerFrames;

	/// <summary>Whether players may join the table now.</summary>
	[NonSerialized] public SyncedValue<bool> playerConnects = new SyncedValue<bool>(true);

	/// <summary>The seats that started the round.</summary>
	[NonSerialized] public List<CardGamePlayer> roundStarters = new List<CardGamePlayer>();

	/// <summary>The seats' colours, by colour index.</summary>
	public Color[] colors = new Color[0];

	private CardGameProcessor processor;

	private readonly List<CardGameLogic.ActionBubble> actionSupply = new List<CardGameLogic.ActionBubble>();

	private float gameTimerStart = -1f;

	/// <summary>This client's seat, as the turn logic names it.</summary>
	public CardGamePlayer myPlayer => this.localPlayer;

	/// <summary>The record of the actions played, and the card moves they make.</summary>
	public CardGameProcessor logicProcessor => this.processor ??= new CardGameProcessor(this);

	/// <summary>Whether the match timer runs (the host starts it on the first action).</summary>
	public bool TimerRunning => this.gameTimerStart >= 0f;

	public List<CardGamePlayer> GetPlayers() => this.players;

	public CardGamePlayer GetPlayerById(string id) => id == null ? null : this.players.Find(p => p.playerId == id);

	/// <summary>The seats whose action this round is the one named (e.g. "Steal", "Framed").</summary>
	public List<CardGamePlayer> GetPlayersCalled(string actionName)
	{
		if (actionName == "Framed")
		{
			return this.players.Where(p => p.framedPlayers > 0).ToList();
		}
		return this.players.Where(p => p.actionState.ToString() == actionName).ToList();
	}

	public bool IsPlayerInGame(string id) => this.GetPlayerById(id) != null;

	public int GetPlayerColor(string id) => this.GetPlayerById(id)?.color ?? 0;

	/// <summary>Whether every seat has played its action this round.</summary>
	public bool AllActionsUsed() => this.players.Count > 0 && this.players.All(p => p.actionState != CardGameLogic.ActionBubble.Unselected);

	/// <summary>Puts an action back in the supply the seats choose from.</summary>
	public void RefillActionSupply(CardGameLogic.ActionBubble action)
	{
		if (!this.actionSupply.Contains(action))
		{
			this.actionSupply.Add(action);
		}
	}

	/// <summary>Resolves the shared action; put aside actions resolve without moving the state.</summary>
	public void ResolveAction(bool stashed)
	{
		if (this.currentAction == null)
		{
			return;
		}
		this.currentAction.parentGame = this;
		this.logicProcessor.logicActions.Add(this.currentAction);
		this.currentAction.ResolveAction();
	}

	/// <summary>Checks for a win once every seat finished its action.</summary>
	public void TryCheckWin(CardGameLogic logic)
	{
		if (this.players.All(p => p.state == CardGameLogic.ActionState.Finish))
		{
			foreach (CardGamePlayer player in this.players)
			{
				player.keepProcessing++;
			}
			logic.CheckWinWithDelay(Multiplayer.instance.IsHost, true, 0f);
		}
	}

	/// <summary>Moves the table on to the next state of the round.</summary>
	public void NextState()
	{
		CardGameState next = this.state == CardGameState.ProcessFraming || this.state == CardGameState.NotStarted
			? CardGameState.ChooseActions
			: this.state + 1;
		this.state = next;
	}

	public void StartGameTimer() => this.gameTimerStart = Time.time;

	/// <summary>Changes the seat's count of actions and hands its state to the callback to step it back.</summary>
	public void ActionCountAdjustUnique(CardGamePlayer player, int change, Action<CardGameLogic.ActionState, CardGameAction> adjust)
	{
		player.deckCount = Mathf.Max(0, player.deckCount + change);
		adjust?.Invoke(player.state, this.currentAction);
	}

	/// <summary>The places of the team's evidence: one per seat of the team, with the evidence that seat's frame holds.</summary>
	public List<TeamSpot> GetTeamSpots(string team, bool isHost)
	{
		return this.players.Where(p => p.team == team).Select(p => new TeamSpot
		{
			name = p.name ?? p.playerId,
			hasSpot = p.GetComponent<EvidenceSpot>()
		}).ToList();
	}

	/// <summary>Turns a message into the text sent to the other clients.</summary>
	public string serialize(CardGamePhoton.CardGameMessage message) => Newtonsoft.Json.JsonConvert.SerializeObject(message);

	/// <summary>The first tile of the table goes to the local seat.</summary>
	public void TakeTopTile()
	{
		if (this.localPlayer != null && this.stash.Count > 0)
		{
			this.localPlayer.myCards.Add(this.stash[0]);
			this.stash.RemoveAt(0);
		}
	}

	/// <summary>The seat's share of the stash: the cards of its colour.</summary>
	public List<Card> GetStash(CardGamePlayer player) => this.stash.Where(c => c.color == player.color).ToList();

	/// <summary>The stash's top card goes to the local seat.</summary>
	public void TakeTopStash()
	{
		if (this.localPlayer == null)
		{
			return;
		}
		Card top = this.GetStash(this.localPlayer).FirstOrDefault();
		if (top != null)
		{
			this.stash.Remove(top);
			this.localPlayer.myCards.Add(top);
		}
	}

	public void PlayerJoined(CardGamePlayer player)
	{
		if (this.GetPlayerById(player.playerId) == null)
		{
			player.cardGame = this;
			player.index = this.players.Count;
			this.players.Add(player);
		}
		this.playerStates[player.playerId] = this.state;
	}

	public void PlayerLeft(string playerId)
	{
		this.players.RemoveAll(p => p.playerId == playerId);
		this.playerStates.Remove(playerId);
	}

	/// <summary>Leaves the card game for the given place.</summary>
	public void Die(SceneTransitionManager.Location location)
	{
		this.StopGame();
		SceneTransitionManager.GoTo(location);
	}

	/// <summary>Shows which action a seat chose.</summary>
	public void ShowActionBubble(string playerId, CardGameLogic.ActionBubble action)
	{
		CardGamePlayer player = this.GetPlayerById(playerId);
		if (player != null)
		{
			player.actionState = action;
		}
	}

	/// <summary>A seat handed in its action for the round.</summary>
	public void SubmitAction(CardGamePlayer player, CardGameLogic.ActionBubble action)
	{
		player.actionState = action;
		player.actionSubmitted = true;
		player.actionSubmissionOrder = ++this.submittedActionCount;
	}

	/// <summary>A seat trades for the card at the index of its stash.</summary>
	public void SubmitTrade(CardGamePlayer player, int cardIndex)
	{
		if (player == null)
		{
			return;
		}
		List<Card> own = this.GetStash(player);
		if (cardIndex < 0 || cardIndex >= own.Count)
		{
			return;
		}
		this.stash.Remove(own[cardIndex]);
		player.myCards.Add(own[cardIndex]);
		player.isTrading = false;
	}

	/// <summary>Stops the game after the end screen had its time.</summary>
	public void DelayedStopGame()
	{
		this.StartCoroutine(this.CDelayedStopGame());
	}

	private IEnumerator CDelayedStopGame()
	{
		yield return new WaitForSeconds(3f);
		this.StopGame();
	}

	/// <summary>Opens the help menu on the mini-game's page.</summary>
	public IEnumerator ShowMiniGameHelp()
	{
		this.OpenHelpMenu();
		this.helpMenu.SetPage(0);
		yield break;
	}

	/// <summary>The bubble container of the action's kind: 0 for no action, 1 for the others.</summary>
	private int GetBubbleIndex(CardGameLogic.ActionBubble bubble) => bubble == CardGameLogic.ActionBubble.Unselected ? 0 : 1;
}
