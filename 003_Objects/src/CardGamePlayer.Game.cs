using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// A seat of the card game as the table and the turn logic see it: its place, team, cards, tokens and
/// frame, the step it is at in its action, and what it learnt of the other seats.
/// </summary>
public partial class CardGamePlayer
{
	/// <summary>The cards a seat holds: read by place, with Length as the turn logic counts them.</summary>
	public class CardList : List<Card>
	{
		public int Length => this.Count;
	}

	public ushort cardId;

	/// <summary>The seat's place at the table.</summary>
	public int index;

	/// <summary>The seat's colour; -1 until one is given.</summary>
	public int colorIndex = -1;

	public List<Card> hand = new List<Card>();

	public CardList cards = new CardList();

	public List<CardGameAction> submittedActionList = new List<CardGameAction>();

	public int characterMask;

	[NonSerialized]
	public List<CardGamePlayer> neighbors = new List<CardGamePlayer>();

	[NonSerialized]
	public List<CardGameToken> tokens = new List<CardGameToken>();

	[NonSerialized]
	public CardGame cardGame;

	public CardGameAction currentAction;

	public bool isOnline;

	public bool isHost;

	/// <summary>Whether the seat's player is still a member of the room.</summary>
	public bool isMember = true;

	public bool isBot;

	public bool isLastPlayer;

	public bool isTrading;

	public int deckCount;

	public int maxDeckCount = 4;

	/// <summary>The card the seat picked; -1 while none is.</summary>
	public int selectedIndex = -1;

	[NonSerialized]
	public Transform actionSlot;

	[NonSerialized]
	public CardGamePlayerFrame playerFrame;

	/// <summary>Shows the seat's state over its frame.</summary>
	[NonSerialized]
	public CardGameStateFrame stateFrame = new CardGameStateFrame();

	/// <summary>The seat's id as the turn logic names it.</summary>
	public string id => this.playerId;

	public string name;

	/// <summary>The team the seat plays for ("spy" or "saboteur") and its number.</summary>
	public string team;

	public int teamIndex;

	public CardGameLogic.ActionState state;

	public CardGameLogic.ActionBubble actionState;

	/// <summary>The two action slots of the seat's turn.</summary>
	public CardGameAction[] posActionArray = new CardGameAction[2];

	/// <summary>Actions put aside to be played in a later step.</summary>
	public Queue<CardGameAction> stashingActions = new Queue<CardGameAction>();

	public bool cardsHidden;

	public bool cardsHiddenCurrent;

	public bool cardsHiddenFuture;

	public bool IsNpc;

	public bool isInactive;

	public bool caught;

	public int framedPlayers;

	/// <summary>When the seat joined the game, as text.</summary>
	public string startTime;

	/// <summary>How many steps of a win check the seat went through.</summary>
	public int keepProcessing;

	/// <summary>What the seat learnt of others: the action each used, the colour of cards, who is a spy or saboteur.</summary>
	public Dictionary<string, string> otherPlayerActions = new Dictionary<string, string>();

	public Dictionary<string, int> other2Cards = new Dictionary<string, int>();

	public Dictionary<string, bool> otherSpies = new Dictionary<string, bool>();

	public Dictionary<string, bool> otherSaboteurs = new Dictionary<string, bool>();

	private CardGameTransitionPlayerHandler figure;

	public CardGamePlayer()
	{
		this.myCards = new List<Card>();
	}

	/// <summary>Whether this seat is this client's player.</summary>
	[JsonIgnore]
	public bool IsMe => this.cardGame != null ? this.cardGame.localPlayer == this : this.isLocal;

	/// <summary>A component of the seat's frame (the card powers it holds sit there).</summary>
	public T GetComponent<T>() where T : Component => this.playerFrame != null ? this.playerFrame.GetComponent<T>() : null;

	public T GetComponentInChildren<T>() where T : Component => this.playerFrame != null ? this.playerFrame.GetComponentInChildren<T>() : null;

	/// <summary>The seat's figure, drawn for its frame: made once, on its own object.</summary>
	[JsonIgnore]
	public CardGameTransitionPlayerHandler Figure
	{
		get
		{
			if (this.figure == null)
			{
				this.figure = new GameObject("CardGamePlayer " + this.playerId).AddComponent<CardGameTransitionPlayerHandler>();
				this.figure.cardGamePlayer = this;
			}
			return this.figure;
		}
	}

	public static implicit operator CardGameTransitionPlayerHandler(CardGamePlayer player) => player?.Figure;

	/// <summary>Clears the seat's turn for a new game: no cards, no action, no pick, empty slots and queues.</summary>
	public void PrepareForStart()
	{
		this.cards.Clear();
		this.currentAction = null;
		this.selectedIndex = -1;
		this.isTrading = false;
		this.deckCount = 0;
		this.state = CardGameLogic.ActionState.Start;
		this.actionState = CardGameLogic.ActionBubble.Unselected;
		this.posActionArray = new CardGameAction[2];
		this.stashingActions.Clear();
		this.submittedActionList.Clear();
	}

	/// <summary>Takes the seat's shown hand off the table (a refresh shows it again; the seat keeps its cards until the next deal).</summary>
	public void DeleteCards()
	{
		this.hand.Clear();
	}

	/// <summary>Plays the seat's action on the card at the index.</summary>
	public void UseAction(int cardIndex)
	{
		this.selectedIndex = cardIndex;
		if (this.currentAction != null)
		{
			this.currentAction.myCardIndex = cardIndex;
			this.submittedActionList.Add(this.currentAction);
		}
	}

	/// <summary>Puts a filled action slot aside for later.</summary>
	public void AddSlotCardToQueue(CardGameAction action)
	{
		if (action != null)
		{
			this.stashingActions.Enqueue(action);
		}
	}

	/// <summary>The action the seat is on, queued after what it put aside.</summary>
	public void AddPosActiveCardGameActionToQueue(CardGameAction action)
	{
		this.AddSlotCardToQueue(action);
	}

	/// <summary>Empties the seat's action slots.</summary>
	public void RemoveSlotCards()
	{
		System.Array.Clear(this.posActionArray, 0, this.posActionArray.Length);
	}
}
