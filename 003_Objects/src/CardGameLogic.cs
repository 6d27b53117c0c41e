/*
 * Runs the per-player action flow of a card game from a component that shares its GameObject with
 * a CardGame. A chosen action bubble reaches SetAction either directly or through an RPC. The host
 * then removes matching ids from gameInfo.unexploredCards, may refill the action supply, resets
 * parentGame.currentAction and checks whose turn it is. Player and card picks are gated by the
 * CanSelect methods, written into currentAction by the Select methods and sent as
 * NextActionState/NextAction RPCs. NextActionState then steps through ActionState values toward
 * TryCheckWin. On the master client, CheckWin and EndGameWithDelay can be deferred through two
 * countdowns that Update runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Pun;
using UnityEngine;

public partial class CardGameLogic : MonoBehaviour
{
	[Obfuscation(Exclude = true)]
	public enum ActionBubble
	{
		Unselected,
		Snitch,
		Steal,
		Surveillance,
		Trade,
		Stash,
		Framing
	}

	[Obfuscation(Exclude = true)]
	public enum ActionState
	{
		Start = 0,
		ChoosePlayer = 1,
		ChooseOwnCard = 2,
		ChooseOtherCard = 3,
		Finish = 4,
		HandlingReception = 5,
		WaitingForRecoil = 6
	}

	private CardGame parentGame;

	/// <summary>
	/// Seconds left before Update calls CheckWinWithDelay with a zero delay. Zero or less means no
	/// check is pending.
	/// </summary>
	private float checkWinTimer;

	private float endGameTimer;

	/// <summary>
	/// Host flag captured when the check-win countdown is armed, then replayed when it expires.
	/// </summary>
	private bool checkWinIsHost;

	private CardGamePlayer checkWinPlayer;

	/// <summary>
	/// Set by ProcessAction when the local player is forced to act. While it is set,
	/// NextActionState jumps to Finish when the local player is the action's other player. It is
	/// cleared on ChooseOwnCard and in the Trade branch of MyTurnForAction.
	/// </summary>
	private bool forcedCard;

	private void Awake()
	{
		// Every method goes through parentGame, so the CardGame must sit on the same GameObject.
		parentGame = GetComponent<CardGame>();
	}

	public bool CanChooseAction()
	{
		// Choosing is refused only when all three hidden flags are false. Any one of cardsHidden,
		// cardsHiddenFuture or cardsHiddenCurrent being true allows a choice.
		if (!parentGame.myPlayer.cardsHidden && !parentGame.myPlayer.cardsHiddenFuture && !parentGame.myPlayer.cardsHiddenCurrent)
		{
			Debug.Log("Can't Choose Action - Cards revealed and are not hidden by saboteur");
			return false;
		}
		return true;
	}

	public void ChooseAction(ActionBubble action)
	{
		// Unselected throws before any check. When CanChooseAction fails, the call silently does
		// nothing.
		if (action == ActionBubble.Unselected)
		{
			throw new ArgumentOutOfRangeException("action", action, null);
		}
		if (CanChooseAction())
		{
			Debug.Log("Setting my action: " + action);
			// Framing is applied locally through SetAction. Every other bubble goes out as a
			// SetPlayerAction RPC carrying the local host flag.
			if (action == ActionBubble.Framing)
			{
				SetAction(parentGame.myPlayer.id, action, Multiplayer.instance.IsHost);
			}
			else
			{
				Multiplayer.instance.CallRPC(CallbackFunction.SetPlayerAction, parentGame.myPlayer.id, action, Multiplayer.instance.IsHost);
			}
		}
	}

	/// <summary>
	/// UI entry points, each forwarding one fixed bubble. No wrapper exists for Framing.
	/// </summary>
	public void ChooseSnitch()
	{
		ChooseAction(ActionBubble.Snitch);
	}

	public void ChooseSteal()
	{
		ChooseAction(ActionBubble.Steal);
	}

	public void ChooseSurveillance()
	{
		ChooseAction(ActionBubble.Surveillance);
	}

	public void ChooseTrade()
	{
		ChooseAction(ActionBubble.Trade);
	}

	public void ChooseStash()
	{
		ChooseAction(ActionBubble.Stash);
	}

	public void SetAction(string playerId, ActionBubble action, bool isHost)
	{
		Debug.Log("SetAction called on " + base.gameObject.name);
		// A non-host call with isHost false is forwarded as an RPC, and only when playerId maps to
		// the same actor number as the local player. Otherwise nothing happens. A host, or a call
		// flagged isHost, applies the action below.
		if (!Multiplayer.instance.IsHost && !isHost)
		{
			Debug.Log("Sending SetAction RPC from " + base.gameObject.name);
			if (Multiplayer.instance.GetActorNumberById(playerId) == Multiplayer.instance.GetActorNumberById(parentGame.myPlayer.id))
			{
				Multiplayer.instance.CallRPC(playerId, CallbackFunction.SetPlayerAction, playerId, action, isHost);
			}
		}
		else
		{
			CardGamePlayer player = parentGame.GetPlayerById(playerId);
			// An unknown player fires ActionNotFound, logs an error and leaves all state
			// untouched.
			if (player == null)
			{
				Action actionNotFound = parentGame.ActionNotFound;
				if (actionNotFound != null)
				{
					actionNotFound();
				}
				Debug.LogError("Critical Problem: Could not find any player with id " + playerId + " in game");
				return;
			}
			bool refillSupply = false;
			// unexploredCards is a List<int>, and Remove drops only the first matching id. Each
			// bubble removes its own ids and decides whether the supply refills.
			switch (action)
			{
				case ActionBubble.Snitch:
					// Short-circuit order matters. Removing 2 gives no refill. Otherwise a refill
					// happens if 1, or failing that 0, can be removed. Example: [1,0] loses 1 and
					// refills; [2,1] loses 2 and does not refill.
					refillSupply = !Multiplayer.instance.gameInfo.unexploredCards.Remove(2) && (Multiplayer.instance.gameInfo.unexploredCards.Remove(1) || Multiplayer.instance.gameInfo.unexploredCards.Remove(0));
					break;
				case ActionBubble.Trade:
					// Same pattern as Snitch: removing 4 gives no refill, otherwise 6 or then 7
					// must be removed for a refill.
					refillSupply = !Multiplayer.instance.gameInfo.unexploredCards.Remove(4) && (Multiplayer.instance.gameInfo.unexploredCards.Remove(6) || Multiplayer.instance.gameInfo.unexploredCards.Remove(7));
					break;
				case ActionBubble.Stash:
					refillSupply = false;
					// Since Contains just succeeded, RemoveAll removes every 5 and always reports
					// at least one, so LoseCard fires for the player's team whenever 5 was
					// present.
					if (Multiplayer.instance.gameInfo.unexploredCards.Contains(5))
					{
						if (Multiplayer.instance.gameInfo.unexploredCards.RemoveAll((int x) => x == 5) > 0)
						{
							ActionEvents.LoseCard(player.team, action);
						}
						refillSupply = true;
					}
					break;
				case ActionBubble.Steal:
					refillSupply = Multiplayer.instance.gameInfo.unexploredCards.Remove(3);
					break;
				case ActionBubble.Framing:
					refillSupply = Multiplayer.instance.gameInfo.unexploredCards.Remove(11);
					break;
				case ActionBubble.Surveillance:
					// Surveillance removes 9, or 10 if there is no 9, but never sets refillSupply,
					// so it refills only through AllActionsUsed.
					if (!Multiplayer.instance.gameInfo.unexploredCards.Remove(9))
					{
						Multiplayer.instance.gameInfo.unexploredCards.Remove(10);
					}
					break;
			}
			if (parentGame.AllActionsUsed() || refillSupply)
			{
				parentGame.RefillActionSupply(action);
			}
			player.actionState = action;
			// currentAction is one shared object reused in place. The target is reset to null and
			// both indexes to -1 so earlier selections do not carry over.
			CardGameAction currentAction = parentGame.currentAction;
			currentAction.type = (int)action;
			currentAction.parentGame = parentGame;
			currentAction.myPlayerId = playerId;
			currentAction.otherPlayerId = null;
			currentAction.otherCardIndex = -1;
			currentAction.myCardIndex = -1;
			Debug.Log("Calling CheckMyTurnOrChoose from " + base.gameObject.name);
			// The caller's isHost flag is passed on, so CheckMyTurnOrProceed does nothing further
			// when it is true.
			CheckMyTurnOrProceed(isHost, action);
		}
	}

	public void ProcessAction(ActionBubble action)
	{
		Debug.Log("ProcessAction called on " + parentGame.name);
		if (parentGame.myPlayer != null)
		{
			// The action is written with the local player as otherPlayerId, and myPlayerId is left
			// as it was. With forcedCard set, NextActionState therefore finds playerById2 to be
			// the local player and goes to Finish.
			CardGameAction currentAction = parentGame.currentAction;
			currentAction.type = (int)action;
			currentAction.parentGame = parentGame;
			currentAction.otherPlayerId = parentGame.myPlayer.id;
			if (MyTurnForAction(parentGame.myPlayer, action))
			{
				forcedCard = true;
				Debug.Log("MyTurnForAction is true");
				parentGame.myPlayer.state = ActionState.ChoosePlayer;
				NextActionState(currentAction);
			}
		}
	}

	public void UpdateGameState()
	{
		// Every player is reset to Start and Unselected before any stashed action is replayed.
		parentGame.GetPlayers().ForEach(delegate (CardGamePlayer p)
		{
			p.state = ActionState.Start;
			p.actionState = ActionBubble.Unselected;
		});
		// At most one stashed action is replayed per call: the first player with a queued entry
		// has it dequeued, copied into currentAction and resolved. A null entry is dequeued and
		// skipped, and the loop moves on to the next player.
		foreach (CardGamePlayer item in parentGame.GetPlayers().Where((CardGamePlayer p) => p.stashingActions.Count > 0))
		{
			CardGameAction cardGameAction = item.stashingActions.Dequeue();
			if (cardGameAction != null)
			{
				parentGame.currentAction.type = cardGameAction.type;
				parentGame.currentAction.myPlayerId = cardGameAction.myPlayerId;
				parentGame.currentAction.otherPlayerId = cardGameAction.otherPlayerId;
				parentGame.currentAction.otherCardIndex = cardGameAction.otherCardIndex;
				parentGame.currentAction.myCardIndex = cardGameAction.myCardIndex;
				parentGame.currentAction.parentGame = parentGame;
				parentGame.ResolveAction(true);
				break;
			}
		}
	}

	public bool MyTurnForAction(CardGamePlayer player, ActionBubble action)
	{
		Debug.Log($"MyTurnForAction: {action} {player.id}");
		// Only the local player can get a turn, so any other player returns false at once.
		if (player != parentGame.myPlayer)
		{
			return false;
		}
		bool myTurn = false;
		switch (action)
		{
			case ActionBubble.Snitch:
				Debug.Log("SNITCH");
				myTurn = true;
				break;
			// For Steal, myTurn is never set to true, so the method returns false. What matters
			// are the state and queue changes made below.
			case ActionBubble.Steal:
				{
					Debug.Log("STEAL");
					List<CardGamePlayer> players = parentGame.GetPlayersCalled("Steal");
					// Counts Steal callers on my team plus myself; with no callers list, stealCallers is 1.
					int stealCallers = ((players == null) ? 1 : (players.Count((CardGamePlayer x) => x.teamIndex == player.teamIndex) + 1));
					Debug.Log("Teammates: " + stealCallers);
					int value = 0;
					// value becomes stealCallers - 1 as soon as any player is not at Finish,
					// otherwise 0. Only the setTeammatesSleuthing hook receives it.
					foreach (CardGamePlayer player2 in parentGame.GetPlayers())
					{
						if (player2.state != ActionState.Finish)
						{
							Debug.Log(player2.name + " state: " + player2.state);
							value = stealCallers - 1;
							break;
						}
					}
					Func<CardGamePlayer, int, int> setTeammatesSleuthing;
					// Without the hook, the target count is stealCallers - 1 clamped to at least 1. For
					// example, 3 callers plus me gives stealCallers 4 and a target of 3.
					int targetCount = (((setTeammatesSleuthing = CardGame.setTeammatesSleuthing) != null) ? setTeammatesSleuthing(player, value) : Mathf.Clamp(stealCallers - 1, 1, int.MaxValue));
					Debug.Log($"Starting to loop through to assign Saleuth index and check if player's count == {targetCount}");
					int teammates = 0;
					// Teammates are counted in GetPlayers order, and the local player acts when
					// its position among teammates equals targetCount. Example: targetCount 2 with
					// teammates ordered [A, me] moves me to ChooseOwnCard. The order [me, A]
					// instead queues my slot actions and leaves me at Start.
					foreach (CardGamePlayer player3 in parentGame.GetPlayers())
					{
						Debug.Log($"Identifying teammates for Sleuth - Player name is {player3.name}, is in my same team == {player3.teamIndex == player.teamIndex}, index of team: {player3.teamIndex}, state: {player3.state}, sameTeam == {player3.teamIndex == player.teamIndex}");
						if (player3.teamIndex == player.teamIndex)
						{
							Debug.Log("Teammates +1");
							teammates++;
							// The local player at Finish or a later state gets a fresh empty stash
							// queue.
							if (!(player3.state < ActionState.Finish) && !(player3 != player))
							{
								myTurn = false;
								player.stashingActions = new Queue<CardGameAction>();
							}
							else if (player3.state == ActionState.Start && player3 == player)
							{
								Debug.Log("StashingAction");
								if (teammates == targetCount)
								{
									Debug.Log("Stashing Action Started");
									player3.state = ActionState.ChooseOwnCard;
									Array.Clear(player.posActionArray, 0, player.posActionArray.Length);
								}
								else
								{
									foreach (CardGameAction item in player.posActionArray)
									{
										player.AddSlotCardToQueue(item);
									}
									Array.Clear(player.posActionArray, 0, player.posActionArray.Length);
									player.state = ActionState.Start;
								}
							}
							else
							{
								Debug.Log($"Player is: {player3.state}");
							}
						}
						else
						{
							// Players on other teams lose their queued stash actions.
							player3.stashingActions.Clear();
						}
					}
					Debug.Log($"Total Teammates {teammates}");
					break;
				}
			case ActionBubble.Trade:
				Debug.Log("TRADE");
				// For Trade, a forced card is cleared here, because myTurn is still false at this
				// point.
				if (forcedCard)
				{
					Debug.Log("Forced Card Interaction ongoing");
					if (!myTurn)
					{
						forcedCard = false;
					}
				}
				myTurn = true;
				break;
			// Stash, and also Unselected, Surveillance and Framing (logged as bad), all return
			// true.
			default:
				if (action == ActionBubble.Stash)
				{
					myTurn = true;
				}
				else
				{
					Debug.LogError($"Bad action: {action}");
					myTurn = true;
				}
				break;
		}
		bool isMyTurn = myTurn;
		Debug.Log($"Player state: {player.state}, MyTurnForAction == {isMyTurn}");
		return isMyTurn;
	}

	public void CheckIfMyTurnForAction(ActionBubble action)
	{
		Debug.Log("CheckIfMyTurnForAction");
		if (MyTurnForAction(parentGame.myPlayer, action))
		{
			// A new two-slot array replaces the local player's slots, discarding earlier picks.
			parentGame.myPlayer.posActionArray = new CardGameAction[2];
			foreach (CardGameAction cardGameAction in parentGame.myPlayer.posActionArray)
			{
				if (cardGameAction != null && cardGameAction.parentGame == null)
				{
					cardGameAction.parentGame = parentGame;
				}
			}
		}
	}

	public void NextActionState(CardGameAction action)
	{
		Debug.Log("NextActionState");
		// GamobjNull fires before any checks, even when the method then returns early.
		Action gamobjNull = parentGame.GamobjNull;
		if (gamobjNull != null)
		{
			gamobjNull();
		}
		CardGamePlayer playerById = parentGame.GetPlayerById(action.myPlayerId);
		CardGamePlayer playerById2 = parentGame.GetPlayerById(action.otherPlayerId);
		// The method stops if the acting player is unknown, or if the other player is unknown and
		// the acting player is not an NPC.
		if (playerById == null || (!playerById.IsNpc && playerById2 == null))
		{
			Debug.LogErrorFormat("Could not match up players {0} and {1}", action.myPlayerId, action.otherPlayerId);
			return;
		}
		// While any player has framedPlayers above zero and NpcLogic.NpcCanFrame allows it, no
		// state advances.
		if (parentGame.GetPlayers().Count((CardGamePlayer x) => x.framedPlayers > 0) > 0 && NpcLogic.NpcCanFrame())
		{
			Debug.Log("Frame is active, cancel");
			return;
		}
		// The state read is the acting player's when the local player is acting, otherwise the
		// other player's, and the same rule picks the bubble just below.
		ActionState nextState = action.NextState(action.myPlayerId == parentGame.myPlayer.id ? playerById.state : playerById2.state);
		if (forcedCard && playerById2 == parentGame.myPlayer)
		{
			nextState = ActionState.Finish;
		}
		Debug.Log("To State: " + nextState);
		ActionBubble actionBubble = (action.myPlayerId == parentGame.myPlayer.id ? playerById.actionState : playerById2.actionState);
		switch (nextState)
		{
			case ActionState.Start:
				Debug.Log("START");
				// A local Stash at Start enqueues a copy of the action with its target, and the
				// slots are reset.
				if (actionBubble == ActionBubble.Stash && action.myPlayerId == parentGame.myPlayer.id)
				{
					Debug.Log("Stashing");
					playerById.stashingActions.Enqueue(new CardGameAction(actionBubble, action.myPlayerId, parentGame)
					{
						otherPlayerId = action.otherPlayerId
					});
					playerById.posActionArray = new CardGameAction[2];
					break;
				}
				if (parentGame.myPlayer.state == ActionState.ChooseOwnCard && parentGame.myPlayer.actionState == ActionBubble.Stash)
				{
					playerById.posActionArray = new CardGameAction[2];
				}
				// If the other player is choosing its own card, the ids swap so that player
				// becomes the acting one. Otherwise the acting player's slot cards are cleared and
				// the bubble drops to Unselected.
				if (playerById2.state == ActionState.ChooseOwnCard)
				{
					action.myPlayerId = playerById2.id;
					action.otherPlayerId = playerById.id;
				}
				else
				{
					playerById.RemoveSlotCards();
					actionBubble = ActionBubble.Unselected;
					CheckIfMyTurnForAction(actionBubble);
				}
				CheckMyTurnOrProceed(Multiplayer.instance.IsHost, actionBubble);
				break;
			case ActionState.ChoosePlayer:
				Debug.Log("CHOOSE_PLAYER at player " + parentGame.gameObject.name);
				CheckIfMyTurnForAction(actionBubble);
				break;
			case ActionState.ChooseOwnCard:
				{
					Debug.Log("CHOOSE_OWN_CARD at player " + playerById.id);
					forcedCard = false;
					CheckMyTurnOrProceed(Multiplayer.instance.IsHost, actionBubble);
					// A local Stash records slot 0 with its target. A Stash where the acting
					// player is still choosing a player records slot 0 without a target. Any other
					// case where the acting player has left ChoosePlayer ends the step with a
					// visibility reset (unless all actions are used) and a win check.
					if (actionBubble == ActionBubble.Stash && action.myPlayerId == parentGame.myPlayer.id)
					{
						parentGame.myPlayer.posActionArray[0] = new CardGameAction(actionBubble, playerById.id, parentGame);
						parentGame.myPlayer.posActionArray[0].otherPlayerId = playerById2.id;
					}
					else if (playerById.state == ActionState.ChoosePlayer && parentGame.myPlayer.actionState == ActionBubble.Stash)
					{
						parentGame.myPlayer.posActionArray[0] = new CardGameAction(actionBubble, playerById.id, parentGame);
					}
					else if (playerById.state != ActionState.ChoosePlayer)
					{
						if (!parentGame.AllActionsUsed())
						{
							ActionEvents.ResetCardVisibility();
						}
						parentGame.TryCheckWin(this);
					}
					break;
				}
			case ActionState.ChooseOtherCard:
				Debug.Log("CHOOSE_OTHER_CARD at player " + action.otherPlayerId);
				CheckMyTurnOrProceed(Multiplayer.instance.IsHost, actionBubble);
				break;
			case ActionState.Finish:
				Debug.Log($"FINISH at players {playerById.id}/{playerById2.id}");
				// Card visibility resets only while some actions remain unused. The win check is
				// tried either way.
				if (!parentGame.AllActionsUsed())
				{
					ActionEvents.ResetCardVisibility();
				}
				parentGame.TryCheckWin(this);
				break;
		}
	}

	public bool CanSelectActionPlayer()
	{
		// No player can be picked while any framed-caller other than the local player has
		// framedPlayers above zero.
		if (parentGame.GetPlayersCalled("Framed").Count((CardGamePlayer x) => x.framedPlayers > 0 && x != parentGame.myPlayer) >= 1)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// cardIndex -1 means picking the player rather than a card. The checks run cheapest first and
	/// return false at the first failure.
	/// </summary>
	public bool CanSelectActionCard(string ownerId, int cardIndex)
	{
		List<CardGamePlayer> playersCalled = parentGame.GetPlayersCalled("Framed");
		if (playersCalled.Count((CardGamePlayer x) => x.framedPlayers > 0 && x != parentGame.myPlayer) >= 1)
		{
			return false;
		}
		Debug.Log("CanSelectActionCard");
		Debug.Log($"ownerId {ownerId}");
		Debug.Log($"cardIndex {cardIndex}");
		CardGamePlayer playerById = parentGame.GetPlayerById(ownerId);
		CardGamePlayer myPlayer = parentGame.myPlayer;
		if (playerById == null)
		{
			return false;
		}
		Debug.Log("playerById name: " + playerById.name);
		bool allowed = true;
		Debug.Log("owner is myPlayer");
		// The local player must be choosing a player or its own card for any pick to pass.
		if (myPlayer.state != ActionState.ChoosePlayer && myPlayer.state != ActionState.ChooseOwnCard)
		{
			Debug.Log("state is not CHOOSE_PLAYER or CHOOSE_OWN_CARD");
			return false;
		}
		Debug.Log($"cardIndex {cardIndex}");
		// The bubble tested is the owner's, not necessarily the local player's.
		ActionBubble actionState = parentGame.GetPlayerById(ownerId).actionState;
		Debug.Log(myPlayer.GetComponent<SleuthSeeCardColors>());
		// Steal picks only colour-0 cards unless the owner has SleuthSeeCardColors; a
		// player-level pick (-1) has no card to check.
		if (actionState == ActionBubble.Steal && cardIndex >= 0 && myPlayer.cards[cardIndex].color != 0 && playerById.GetComponent<SleuthSeeCardColors>() == null)
		{
			return false;
		}
		// While choosing a player, the only accepted pick is a player-level one (-1) of the local
		// player whose bubble is Stash.
		if (myPlayer.state == ActionState.ChoosePlayer)
		{
			if (cardIndex != -1)
			{
				return false;
			}
			if (actionState != ActionBubble.Stash)
			{
				Debug.Log("ActionBubble isn't Stash");
				return false;
			}
			if (playerById != myPlayer)
			{
				Debug.Log("Player is not me");
				return false;
			}
			if (allowed)
			{
				return true;
			}
			return false;
		}
		// Hidden cards of the owner can never be picked.
		if (playerById.cardsHidden || playerById.cardsHiddenCurrent || playerById.cardsHiddenFuture)
		{
			Debug.Log("PlayerById - Cards Hidden");
			return false;
		}
		if (playerById == myPlayer)
		{
			Debug.Log("PlayerById - is myPlayer");
			if (playerById.state != ActionState.ChooseOwnCard)
			{
				return false;
			}
			if (actionState == ActionBubble.Steal && cardIndex >= 0 && playerById.cards[cardIndex].color != 0 && playerById.GetComponent<SleuthSeeCardColors>() == null)
			{
				return false;
			}
			CardGameAction[] posActionArray;
			// An out-of-range own index is allowed only for Stash, and only if no slot already
			// holds that bubble with that index; empty slots are passed over.
			if (cardIndex > playerById.cards.Length - 1 || cardIndex < 0)
			{
				if (actionState != ActionBubble.Stash)
				{
					Debug.Log("PlayerById - ActionState isn't Stash");
					return false;
				}
				if (playerById.posActionArray == null)
				{
					Debug.Log("PlayerById - PosActionArray is null");
					return false;
				}
				Debug.Log($"ownerId {ownerId}");
				Debug.Log("PlayerById actionState " + actionState);
				Debug.Log($"cardIndex {cardIndex}");
				posActionArray = playerById.posActionArray;
				foreach (CardGameAction cardGameAction in posActionArray)
				{
					if (cardGameAction != null && cardGameAction.type == (int)actionState && cardGameAction.myCardIndex == cardIndex)
					{
						Debug.Log(cardGameAction.type + " type" + cardGameAction.myCardIndex + " MyCardIndex");
						return false;
					}
				}
			}
			else if (playerById.cards[cardIndex].type == (int)Card.CardType.Blank)
			{
				Debug.Log("PlayerById - blankType");
				return false;
			}
		}
		else
		{
			// A card of another player needs the local player revealed and at ChooseOwnCard, the
			// owner at ChooseOtherCard, and a non-blank card. The index must also not already be
			// used: as myCardIndex in the local player's slots or as otherCardIndex in the owner's
			// slots.
			if (myPlayer.cardsHidden || myPlayer.cardsHiddenCurrent || myPlayer.cardsHiddenFuture || myPlayer.state != ActionState.ChooseOwnCard)
			{
				return false;
			}
			if (actionState == ActionBubble.Steal && playerById.cards[cardIndex].color != 0 && playerById.GetComponent<SleuthSeeCardColors>() == null)
			{
				return false;
			}
			if (playerById.state != ActionState.ChooseOtherCard)
			{
				return false;
			}
			if (playerById.cards[cardIndex].type == (int)Card.CardType.Blank)
			{
				return false;
			}
			CardGameAction[] posActionArray = myPlayer.posActionArray;
			foreach (CardGameAction cardGameAction2 in posActionArray)
			{
				if (cardGameAction2 != null && cardGameAction2.type == (int)actionState && cardGameAction2.myCardIndex == cardIndex)
				{
					Debug.Log(cardGameAction2.type + " type" + cardGameAction2.myCardIndex + " MyCardIndex");
					return false;
				}
			}
			Debug.Log($"actionState {actionState}");
			posActionArray = playerById.posActionArray;
			foreach (CardGameAction cardGameAction3 in posActionArray)
			{
				if (cardGameAction3 != null && cardGameAction3.type == (int)actionState && cardGameAction3.otherCardIndex == cardIndex)
				{
					Debug.Log(cardGameAction3.type + " type" + cardGameAction3.otherCardIndex + " otherCardIndex");
					return false;
				}
			}
		}
		return true;
	}

	public void SelectActionPlayer(string playerId)
	{
		// Picks count only while the local player is choosing a player. NextActionState is sent to
		// the chosen player's actor, and a Trade also starts locally.
		if (parentGame.myPlayer.state == ActionState.ChoosePlayer)
		{
			Multiplayer.instance.CallRPC(Multiplayer.instance.GetActorNumberById(playerId), CallbackFunction.NextActionState, playerId);
			Debug.Log("SelectActionPlayer NextState Sent");
			if (parentGame.myPlayer.actionState == ActionBubble.Trade)
			{
				StartTrade(playerId);
			}
		}
	}

	public void StartTrade(string playerId)
	{
		CardGamePlayer playerById = parentGame.GetPlayerById(playerId);
		// The arrow is shown for every trade. Only a spy target has the local player's slot
		// actions queued, followed by a new Trade action aimed at that target.
		parentGame.showArrow = true;
		Debug.Log("Trade Card Arrow On");
		if (playerById.team == "spy")
		{
			CardGameAction posActiveCardGameAction = new CardGameAction(ActionBubble.Trade, parentGame.myPlayer.id, parentGame)
			{
				otherPlayerId = playerById.id
			};
			CardGameAction[] posActionArray = parentGame.myPlayer.posActionArray;
			for (int i = 0; i < posActionArray.Length; i++)
			{
				parentGame.myPlayer.AddSlotCardToQueue(posActionArray[i]);
			}
			parentGame.myPlayer.AddPosActiveCardGameActionToQueue(posActiveCardGameAction);
		}
	}

	public void SelectActionCard(string ownerId, int cardIndex)
	{
		CardGamePlayer playerById = parentGame.GetPlayerById(ownerId);
		CardGamePlayer myPlayer = parentGame.myPlayer;
		Debug.Log("ownerId: " + ownerId);
		Debug.Log("cardIndex: " + cardIndex);
		Debug.Log("player: " + playerById.id);
		Debug.Log("myPlayer: " + myPlayer.id);
		// A non-host builds a fresh currentAction from the local bubble. The host keeps filling
		// the shared one.
		if (!Multiplayer.instance.IsHost)
		{
			Debug.Log("No host do action");
			parentGame.currentAction = new CardGameAction(parentGame.myPlayer.actionState, parentGame.myPlayer.id, parentGame);
		}
		// In ChoosePlayer, a -1 pick makes the local player the actor and a card pick sets the
		// target and its index. ChooseOwnCard sets both ids and stores the index as
		// otherCardIndex. ChooseOtherCard sets only that index.
		switch (myPlayer.state)
		{
			case ActionState.Start:
				break;
			case ActionState.ChoosePlayer:
				if (cardIndex == -1)
				{
					Debug.Log("Choose Player and owner == me");
					parentGame.currentAction.myPlayerId = myPlayer.id;
					break;
				}
				parentGame.currentAction.otherPlayerId = playerById.id;
				parentGame.currentAction.otherCardIndex = cardIndex;
				break;
			case ActionState.ChooseOwnCard:
				parentGame.currentAction.otherPlayerId = playerById.id;
				parentGame.currentAction.myPlayerId = myPlayer.id;
				parentGame.currentAction.otherCardIndex = cardIndex;
				break;
			case ActionState.ChooseOtherCard:
				parentGame.currentAction.otherCardIndex = cardIndex;
				break;
		}
		// A pick of the local player's own card is sent as NextAction by a non-host, while the
		// host advances it directly.
		if (playerById == myPlayer)
		{
			if (!Multiplayer.instance.IsHost)
			{
				Multiplayer.instance.CallRPC(CallbackFunction.NextAction, parentGame.currentAction.myPlayerId, parentGame.currentAction.otherPlayerId, parentGame.currentAction.otherCardIndex, parentGame.currentAction.myCardIndex);
			}
			else
			{
				NextActionState(parentGame.currentAction);
			}
		}
		else if (!Multiplayer.instance.IsHost)
		{
			Multiplayer.instance.CallRPC(Multiplayer.instance.GetActorNumberById(myPlayer.id), CallbackFunction.NextActionState, myPlayer.id);
			Multiplayer.instance.CallRPC(Multiplayer.instance.GetActorNumberById(myPlayer.id), CallbackFunction.NextAction, parentGame.currentAction.myPlayerId, parentGame.currentAction.otherPlayerId, parentGame.currentAction.otherCardIndex, parentGame.currentAction.myCardIndex);
		}
		else
		{
			// The host also sends one NextAction for each stashed action. It iterates the queue
			// without dequeuing, so the entries stay queued.
			Multiplayer.instance.CallRPC(Multiplayer.instance.GetActorNumberById(myPlayer.id), CallbackFunction.NextActionState, myPlayer.id, false);
			Debug.Log("Sending NextState RPC from " + myPlayer.name + " on game " + base.gameObject.name);
			foreach (CardGameAction stashing in myPlayer.stashingActions)
			{
				Debug.Log("Elements of StashingAction: Type " + stashing.type + ", OtherPlayerId " + stashing.otherPlayerId + ", myCardIndex " + stashing.myCardIndex + ", otherCardIndex " + stashing.otherCardIndex);
				Multiplayer.instance.CallRPC(Multiplayer.instance.GetActorNumberById(myPlayer.id), CallbackFunction.NextAction, stashing.myPlayerId, stashing.otherPlayerId, stashing.otherCardIndex, stashing.myCardIndex);
			}
		}
	}

	public void CheckMyTurnOrProceed(bool isHost, ActionBubble type)
	{
		Debug.LogFormat("Me ({0}) - My Turn For Action? {1}", parentGame.myPlayer.id, MyTurnForAction(parentGame.myPlayer, type));
		// Only a non-host whose turn it is goes on. It moves to ChoosePlayer and either checks
		// slots when nothing is stashed, or dequeues one stashed action and feeds a copy with the
		// stored target through NextActionState.
		if (isHost || !MyTurnForAction(parentGame.myPlayer, type))
		{
			return;
		}
		Debug.Log("MyTurnForAction is true");
		parentGame.myPlayer.state = ActionState.ChoosePlayer;
		if (parentGame.myPlayer.stashingActions.Count == 0)
		{
			CheckIfMyTurnForAction(type);
			return;
		}
		Debug.Log("Stashing");
		CardGameAction cardGameAction = parentGame.myPlayer.stashingActions.Dequeue();
		if (cardGameAction != null)
		{
			CardGameAction cardGameAction2 = new CardGameAction((ActionBubble)cardGameAction.type, parentGame.myPlayer.id, parentGame);
			cardGameAction2.otherPlayerId = cardGameAction.otherPlayerId;
			NextActionState(cardGameAction2);
		}
	}

	public void CheckFraming(bool isHost)
	{
		// Only the host checks. A frame counts as successful when the last logged logic action is
		// Framing.
		if (isHost)
		{
			CardGameAction cardGameAction = parentGame.logicProcessor.logicActions.LastOrDefault();
			if (cardGameAction != null && cardGameAction.type == (int)ActionBubble.Framing)
			{
				ActionEvents.SuccessfulFrame(parentGame);
			}
		}
	}

	public void CheckWinWithDelay(bool isHost, bool firstTime, float delay)
	{
		// This needs keepProcessing of at least 2 and the master client, otherwise it returns
		// silently.
		if (parentGame.myPlayer.keepProcessing < 2 || !PhotonNetwork.IsMasterClient)
		{
			return;
		}
		try
		{
			// A positive delay only arms the countdown. Update later calls back with delay 0 and
			// firstTime true, using the stored host flag.
			if (delay > 0f)
			{
				checkWinIsHost = isHost;
				checkWinTimer = delay;
				return;
			}
			// The immediate check also needs the host flag and a running game timer.
			if (!isHost || !parentGame.TimerRunning)
			{
				Debug.LogWarning("Couldn't check team win because " + ((!isHost) ? "we are a client" : "timer refuses to keep going"));
				return;
			}
			if (firstTime)
			{
				ActionEvents.ResetCardVisibility();
			}
			Action<bool> checkWin = parentGame.CheckWin;
			if (checkWin != null)
			{
				checkWin(isHost);
			}
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
		}
	}

	/// <summary>
	/// Returns the caught player with the largest parsed startTime, or null when no one is caught.
	/// Example: start values 5 and 9 return the player with 9.
	/// </summary>
	private CardGamePlayer FindJailedPlayer()
	{
		List<CardGamePlayer> caughtPlayers = parentGame.GetPlayers().Where((CardGamePlayer p) => p.caught).ToList();
		caughtPlayers.Sort((CardGamePlayer x, CardGamePlayer y) => AGCManager.ParseValue(y.startTime).CompareTo(AGCManager.ParseValue(x.startTime)));
		return caughtPlayers.FirstOrDefault();
	}

	public void CheckWin(bool isHost)
	{
		try
		{
			Debug.Log("CHECKING EACH team's status to see if they won");
			NpcMaster npcMaster = UnityEngine.Object.FindObjectOfType<NpcMaster>();
			string name = parentGame.myPlayer.team;
			bool spyWon = false;
			List<CardGamePlayer> players = parentGame.GetPlayers().ToList();
			// Players are ordered by parsed startTime, largest first, which sets the order of the
			// outcome loop below.
			players.Sort((CardGamePlayer x, CardGamePlayer y) => AGCManager.ParseValue(y.startTime).CompareTo(AGCManager.ParseValue(x.startTime)));
			HashSet<ItemEventType> itemEventEnums = new HashSet<ItemEventType>();
			npcMaster.logicStatus = StatusManager.GetStatusReport();
			List<CardGamePlayer> teamPlayers = parentGame.GetPlayers().Where((CardGamePlayer t) => t.team == name).ToList();
			// Aggregate seeded with true makes an empty team count as having no real members. In
			// that case every player not on the local team fires WinGame for its own team, once
			// per player, and spyWon is set.
			bool hasNoRealBuddies = teamPlayers.Aggregate(true, (bool current, CardGamePlayer player) => current && (player.IsNpc || player.isInactive));
			Debug.Log("spyTeamHasNoRealBuddies == " + hasNoRealBuddies);
			if (hasNoRealBuddies)
			{
				Debug.LogWarning($"Team {name} only contains NPCs or I have reason to believe the user is dead");
				parentGame.GetPlayers().ForEach(delegate (CardGamePlayer p)
				{
					if (p.team != name)
					{
						ActionEvents.WinGame(p.team);
						Debug.Log("Win!");
					}
				});
				spyWon = true;
			}
			else
			{
				Debug.Log("spyTeamHasNoRealBuddies == false");
			}
			teamPlayers = parentGame.GetPlayers().Where((CardGamePlayer t) => t.team == "spy").ToList();
			bool hasNoRealSpyBuddies = teamPlayers.Aggregate(true, (bool current, CardGamePlayer player) => current && (player.IsNpc || player.isInactive));
			Debug.Log("hasNoRealSpyBuddies == " + hasNoRealSpyBuddies);
			// For every player, team spots with a holder get both evidence flags set. Item ids of
			// that player's evidence with a positive amount are collected into the set.
			parentGame.GetPlayers().ForEach(delegate (CardGamePlayer p)
			{
				List<CardGame.TeamSpot> teamSpots = parentGame.GetTeamSpots(p.team, isHost);
				Debug.LogWarning($"Found {teamSpots.Count} Team Spot List Entries");
				foreach (CardGame.TeamSpot teamSpot in teamSpots)
				{
					if (teamSpot.hasSpot != null)
					{
						Debug.Log($"Has evidence for player ({teamSpot.hasSpot.name}", teamSpot.hasSpot);
						teamSpot.hasSpot.hasEvidence = true;
						teamSpot.hasSpot.hasEvidencePresent = true;
					}
					else
					{
						Debug.Log($"Does not have evidence for {teamSpot.name}");
					}
				}
				foreach (AmazonEvidence evidence in StatusManager.evidenceItems.Where((AmazonEvidence t) => t.player == p.id && t.amount > 0).ToList())
				{
					Debug.Log($"Player {p.name} has {evidence.amount} of {evidence.objectId} for player {p.id}");
					if (!itemEventEnums.Contains(evidence.itemId))
					{
						Debug.Log($"Adding EVENT {ItemLogic.GetItemEvent(evidence.itemId)}");
						itemEventEnums.Add(evidence.itemId);
					}
				}
			});
			bool hasItemEvent = itemEventEnums.Count > 0;
			foreach (CardGamePlayer item in players)
			{
				name = item.team;
				if (!spyWon)
				{
					// Unless spyWon is set, a caught player with an accepted "PlayerCaught" event
					// either skips ahead when the whole team is caught or inactive, or has the
					// team unjail that player.
					if (item.caught && npcMaster.ProcessEvent("PlayerCaught", promoteEvent: true))
					{
						teamPlayers = parentGame.GetPlayers().Where((CardGamePlayer t) => t.team == name).ToList();
						bool allCaught = teamPlayers.Aggregate(true, (bool current, CardGamePlayer player) => current && (player.caught || player.isInactive));
						Debug.Log("spyTeamHasAllAgents == " + allCaught);
						if (allCaught)
						{
							Debug.LogWarning("Caught player wins");
							continue;
						}
						Debug.LogWarning($"{item.team} is allowing them to be unjailed");
						ActionEvents.UnjailPlayerForTeam(item.id, item);
					}
				}
				if (hasItemEvent)
				{
					// The same first element of the HashSet is tried for every player, and HashSet
					// order is not defined. If accepted for a player on the "spy" team,
					// WinGame("saboteur") fires and the loop stops.
					Debug.LogWarning("ITEM EVENT: " + itemEventEnums.First());
					if (npcMaster.ProcessEvent(itemEventEnums.First(), promoteEvent: true))
					{
						if (hasItemEvent && item.team == "spy")
						{
							Debug.Log("FOUND ITEM!!! - WINNER?");
							ActionEvents.WinGame("saboteur");
							Debug.LogWarning($"Spy win from: {item.name} - {item.id}");
							break;
						}
					}
					else
					{
						Debug.LogWarning("ITEM EVENT: NO ACHIEVEMENT FOR NPCS!");
					}
				}
			}
			// The GameOver goal update runs after the loop whether or not any team won.
			ActionEvents.UpdateGoal("GameOver", -1);
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
		}
	}

	public void EndGameWithDelay(float delay = 0f)
	{
		if (!PhotonNetwork.IsMasterClient)
		{
			return;
		}
		// Only the master client ends the game. protectAuthoritative is set even when the end is
		// only being scheduled.
		NpcMaster.protectAuthoritative = true;
		Debug.Log("Game ending...");
		if (delay > 0f)
		{
			endGameTimer = delay;
			return;
		}
		try
		{
			// Leaving the room is allowed and the in-game flag is cleared. Results are applied and
			// stored on the current match run only when a victory team exists.
			Multiplayer.instance.allowedToLeaveRoom = true;
			Multiplayer.instance.SetInGame(inGame: false);
			if (Multiplayer.instance.gameInfo.gameResults != null && Multiplayer.instance.gameInfo.gameResults.victoryTeam != null)
			{
				StatusManager.instance.ApplyGameResults(Multiplayer.instance.gameInfo.gameResults);
				MatchDataManager.instance.currentMatchRun.hasGameResults = true;
				MatchDataManager.instance.currentMatchRun.gameResults = Multiplayer.instance.gameInfo.gameResults;
			}
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);
		}
		// The component is disabled even after a logged exception, which also stops Update and any
		// pending countdowns.
		base.enabled = false;
	}

	private void Update()
	{
		// Each countdown loses the frame time and fires once when it reaches zero or below.
		// Example: 1.0 with 0.4-second frames goes 0.6, 0.2, -0.2 and fires on the third frame. It
		// then stays non-positive, so it does not fire again.
		if (checkWinTimer > 0f)
		{
			checkWinTimer -= Time.deltaTime;
			if (checkWinTimer <= 0f)
			{
				CheckWinWithDelay(checkWinIsHost, firstTime: true, 0f);
			}
		}
		if (endGameTimer > 0f)
		{
			endGameTimer -= Time.deltaTime;
			if (endGameTimer <= 0f)
			{
				EndGameWithDelay();
			}
		}
	}
}
