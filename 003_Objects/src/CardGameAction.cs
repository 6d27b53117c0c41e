/*
 * Holds one player's action: the bubble type, the acting and target player ids, and a card index
 * for each. ResolveAction applies it to the owning CardGame. The constructor sets only the type,
 * the acting player and the game, so callers fill in the target and indexes before resolving.
 * ResolveAction first advances the game state and, on the host, starts the timer. It then switches
 * on type to swap, reveal or exchange cards, and on the host it queues per-player effects through
 * the static CardGame.setupActionUnique hook. Exceptions thrown inside the switch are logged with
 * both players' states and swallowed.
 */
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
[Obfuscation(Exclude = true)]
public partial class CardGameAction
{
	/// <summary>
	/// Left out of serialization, so a deserialized copy has a null parentGame until it is
	/// reassigned. ResolveAction dereferences it first.
	/// </summary>
	[NonSerialized]
	public CardGame parentGame;

	/// <summary>
	/// Stores a CardGameLogic.ActionBubble value as an int. ResolveAction matches it against the
	/// enum members cast to int.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public int type;

	[Obfuscation(Exclude = true)]
	public string myPlayerId;

	[Obfuscation(Exclude = true)]
	public string otherPlayerId;

	/// <summary>
	/// Index into the target player's cards array. Nothing here range-checks it, so a bad index
	/// throws inside the switch and ends up in the catch.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public int otherCardIndex;

	/// <summary>
	/// Index into the acting player's cards array. CardGameLogic sets both indexes to -1 when it
	/// resets the shared current action.
	/// </summary>
	[Obfuscation(Exclude = true)]
	public int myCardIndex;

	/// <summary>
	/// otherPlayerId stays null and both card indexes stay 0 until the caller assigns them.
	/// </summary>
	public CardGameAction(CardGameLogic.ActionBubble type, string myPlayerId, CardGame parentGame)
	{
		this.type = (int)type;
		this.myPlayerId = myPlayerId;
		this.parentGame = parentGame;
	}

	/// <summary>
	/// CardGameLogic.NextActionState passes a player's state through this to choose the next state.
	/// As written, the state comes back unchanged.
	/// </summary>
	public virtual CardGameLogic.ActionState NextState(CardGameLogic.ActionState state)
	{
		return state;
	}

	public bool ResolveAction()
	{
		// The game state advances before any card effect, so it has already advanced even if the
		// switch below throws.
		parentGame.NextState();
		// Only the host starts the timer, and only when it is not already running.
		if (Multiplayer.instance.IsHost && !parentGame.TimerRunning)
		{
			parentGame.StartGameTimer();
		}
		try
		{
			CardGamePlayer otherPlayer;
			Action<CardGameLogic.ActionState, CardGameAction> argAction;
			switch (type)
			{
				case (int)CardGameLogic.ActionBubble.Snitch:
					// Every peer performs the swap through the logic processor. Only the host goes
					// on to check for the snitch bonus.
					parentGame.logicProcessor.SwapCards(myPlayerId, otherPlayerId, myCardIndex, otherCardIndex);
					if (Multiplayer.instance.IsHost)
					{
						otherPlayer = parentGame.GetPlayerById(otherPlayerId);
						// The bonus needs both players to have revealed cards and to share a team.
						// It then passes setupActionUnique a callback that records "Snitch"
						// against the other player's id and counts one "Sneak" mission event.
						if (otherPlayer != null && !otherPlayer.cardsHidden)
						{
							CardGamePlayer player = parentGame.GetPlayerById(myPlayerId);
							if (player != null && !player.cardsHidden)
							{
								Debug.Log("Both players know each other's cards - Snitch Action");
								if (player.team == otherPlayer.team)
								{
									Debug.Log("On same team - Snitch action");
									Action<CardGamePlayer, Action<CardGamePlayer>> setupActionUnique;
									// The static hook is copied to a local first, so the null
									// check and the call use the same delegate.
									if ((setupActionUnique = CardGame.setupActionUnique) != null)
									{
										setupActionUnique(player, delegate (CardGamePlayer p)
										{
											p.otherPlayerActions.Add(otherPlayer.id, "Snitch");
											ProgressMission.MissionEventCalled("Sneak", 1);
											Debug.Log("Snitch Logged");
										});
									}
								}
							}
						}
					}
					break;
				case (int)CardGameLogic.ActionBubble.Steal:
					{
						// Steal reveals both players' cards on every peer. Neither lookup is
						// null-checked, so a missing player throws into the catch.
						CardGamePlayer playerById2 = parentGame.GetPlayerById(myPlayerId);
						playerById2.cardsHidden = false;
						CardGamePlayer playerById3 = parentGame.GetPlayerById(otherPlayerId);
						playerById3.cardsHidden = false;
						if (Multiplayer.instance.IsHost)
						{
							Debug.Log("Revealing Other Card - Steal Action");
							Action<CardGamePlayer, Action<CardGamePlayer>> setupActionUnique2;
							if ((setupActionUnique2 = CardGame.setupActionUnique) != null)
							{
								// The host's callback stores the colour of the target's card at
								// otherCardIndex under the target's id. The mission event fires
								// only when the acting player is the local one.
								setupActionUnique2(playerById2, delegate (CardGamePlayer player)
								{
									player.other2Cards.Add(playerById3.id, playerById3.cards[otherCardIndex].color);
									if (playerById2.IsMe)
									{
										ProgressMission.MissionEventCalled("Steal", 1);
									}
								});
							}
						}
						break;
					}
				case (int)CardGameLogic.ActionBubble.Surveillance:
					{
						// Surveillance reveals only the target. The host then checks the target's
						// team string.
						CardGamePlayer playerById = parentGame.GetPlayerById(otherPlayerId);
						playerById.cardsHidden = false;
						if (Multiplayer.instance.IsHost)
						{
							if (playerById.team == "spy")
							{
								Debug.Log("Surveilled player is a spy");
								// A spy's SpyHideCard is looked up on the player's own object,
								// while a saboteur's SaboteurHideCard is searched for in children
								// too. In both cases a missing component or one marked hidden
								// gives the observer a record and an "Eagle Eye" mission event.
								SpyHideCard spyHideCard = playerById.GetComponent<SpyHideCard>();
								if (spyHideCard == null || spyHideCard.hidden)
								{
									Debug.Log("Spy surveillance");
									CardGamePlayer player2 = parentGame.GetPlayerById(myPlayerId);
									Action<CardGamePlayer, Action<CardGamePlayer>> setupActionUnique3;
									if ((setupActionUnique3 = CardGame.setupActionUnique) != null)
									{
										setupActionUnique3(player2, delegate (CardGamePlayer player)
										{
											player.otherSpies.Add(playerById.id, true);
											ProgressMission.MissionEventCalled("Eagle Eye", 1);
										});
									}
								}
							}
							else if (playerById.team == "saboteur")
							{
								Debug.Log("Surveilled player is a saboteur");
								SaboteurHideCard saboteurHideCard = playerById.GetComponentInChildren<SaboteurHideCard>();
								if (saboteurHideCard == null || saboteurHideCard.hidden)
								{
									Debug.Log("Saboteur surveillance");
									CardGamePlayer player3 = parentGame.GetPlayerById(myPlayerId);
									Action<CardGamePlayer, Action<CardGamePlayer>> setupActionUnique4;
									if ((setupActionUnique4 = CardGame.setupActionUnique) != null)
									{
										setupActionUnique4(player3, delegate (CardGamePlayer player)
										{
											player.otherSaboteurs.Add(playerById.id, true);
											ProgressMission.MissionEventCalled("Eagle Eye", 1);
										});
									}
								}
							}
							else
							{
								// For a target on any other team, whatever hide-card components
								// exist are marked hidden and the observer gets no record.
								Debug.Log("Surveilled player is not on a team");
								SaboteurHideCard saboteurHideCard = playerById.GetComponentInChildren<SaboteurHideCard>();
								if (saboteurHideCard != null)
								{
									saboteurHideCard.hidden = true;
								}
								SpyHideCard spyHideCard = playerById.GetComponent<SpyHideCard>();
								if (spyHideCard != null)
								{
									spyHideCard.hidden = true;
								}
							}
						}
						break;
					}
				case (int)CardGameLogic.ActionBubble.Trade:
					{
						Debug.Log("Trading Cards");
						// The trade is split. The acting player's slot takes the target's card
						// here, but the target's slot only receives the saved card at the end of
						// the case, after RefreshPlayers. Until then both slots hold the same
						// Card. Example: my card A at index 0 and their card B at index 2 gives me
						// B and them B, and after the final assignment me B and them A.
						string id = otherPlayerId;
						CardGamePlayer playerById4 = parentGame.GetPlayerById(id);
						CardGamePlayer playerById5 = parentGame.GetPlayerById(myPlayerId);
						Card card = playerById5.cards[myCardIndex];
						Card card2 = playerById4.cards[otherCardIndex];
						playerById5.cards[myCardIndex] = card2;
						Action<CardGameLogic.ActionState, CardGameAction> action;
						Action<CardGameLogic.ActionState, CardGameAction> action2;
						// For a player already at Finish, ActionCountAdjustUnique gets -1 and a
						// callback that walks that player's state back one step: ChooseOtherCard
						// to ChooseOwnCard, ChooseOwnCard to ChoosePlayer, ChoosePlayer to Finish.
						if (playerById5.state == CardGameLogic.ActionState.Finish)
						{
							action = delegate (CardGameLogic.ActionState state, CardGameAction cardAction)
							{
								Debug.Log("Trade : " + state.ToString());
								switch (state)
								{
									case CardGameLogic.ActionState.ChoosePlayer:
										playerById5.state = CardGameLogic.ActionState.Finish;
										break;
									case CardGameLogic.ActionState.ChooseOwnCard:
										playerById5.state = CardGameLogic.ActionState.ChoosePlayer;
										break;
									case CardGameLogic.ActionState.ChooseOtherCard:
										playerById5.state = CardGameLogic.ActionState.ChooseOwnCard;
										break;
								}
							};
							parentGame.ActionCountAdjustUnique(playerById5, -1, action);
						}
						if (playerById4.state == CardGameLogic.ActionState.Finish)
						{
							action2 = delegate (CardGameLogic.ActionState state, CardGameAction cardAction)
							{
								Debug.Log("Trade : " + state.ToString());
								switch (state)
								{
									case CardGameLogic.ActionState.ChoosePlayer:
										playerById4.state = CardGameLogic.ActionState.Finish;
										break;
									case CardGameLogic.ActionState.ChooseOwnCard:
										playerById4.state = CardGameLogic.ActionState.ChoosePlayer;
										break;
									case CardGameLogic.ActionState.ChooseOtherCard:
										playerById4.state = CardGameLogic.ActionState.ChooseOwnCard;
										break;
								}
							};
							parentGame.ActionCountAdjustUnique(playerById4, -1, action2);
						}
						// A player still waiting at ChooseOtherCard is moved straight to Finish.
						if (playerById5.state == CardGameLogic.ActionState.ChooseOtherCard)
						{
							playerById5.state = CardGameLogic.ActionState.Finish;
						}
						if (playerById4.state == CardGameLogic.ActionState.ChooseOtherCard)
						{
							playerById4.state = CardGameLogic.ActionState.Finish;
						}
						// The arrow flag is cleared before RefreshPlayers, so the refresh already
						// sees it off.
						parentGame.showArrow = false;
						Debug.Log("Trade Card Arrow Off");
						parentGame.RefreshPlayers();
						playerById4.cards[otherCardIndex] = card;
						break;
					}
				case (int)CardGameLogic.ActionBubble.Framing:
					{
						// Framing reveals the target and, if the target is finished, registers the
						// same step-back callback. This callback has no ChooseOtherCard case.
						otherPlayer = parentGame.GetPlayerById(otherPlayerId);
						otherPlayer.cardsHidden = false;
						Action<CardGameLogic.ActionState, CardGameAction> action3;
						if (otherPlayer.state == CardGameLogic.ActionState.Finish)
						{
							action3 = delegate (CardGameLogic.ActionState state, CardGameAction cardAction)
							{
								Debug.Log("Stash : " + state.ToString());
								switch (state)
								{
									case CardGameLogic.ActionState.ChoosePlayer:
										otherPlayer.state = CardGameLogic.ActionState.Finish;
										break;
									case CardGameLogic.ActionState.ChooseOwnCard:
										otherPlayer.state = CardGameLogic.ActionState.ChoosePlayer;
										break;
								}
							};
							parentGame.ActionCountAdjustUnique(otherPlayer, -1, action3);
						}
						// With no stealCard subscriber the case ends here. The stealer gets no
						// count adjustment and RefreshPlayers is not called.
						if (ActionEvents.stealCard == null)
						{
							break;
						}
						ActionEvents.StealCard(otherPlayer);
						CardGamePlayer stealer = parentGame.GetPlayerById(myPlayerId);
						// The stealer's adjustment is registered whatever the stealer's state is,
						// unlike the target's, which needs Finish.
						argAction = delegate (CardGameLogic.ActionState state, CardGameAction cardAction)
						{
							Debug.Log("Stash : " + state.ToString());
							switch (state)
							{
								case CardGameLogic.ActionState.ChoosePlayer:
									stealer.state = CardGameLogic.ActionState.Finish;
									break;
								case CardGameLogic.ActionState.ChooseOwnCard:
									stealer.state = CardGameLogic.ActionState.ChoosePlayer;
									break;
								case CardGameLogic.ActionState.ChooseOtherCard:
									stealer.state = CardGameLogic.ActionState.ChooseOwnCard;
									break;
							}
						};
						parentGame.ActionCountAdjustUnique(stealer, -1, argAction);
						if (otherPlayer.state == CardGameLogic.ActionState.ChooseOtherCard)
						{
							otherPlayer.state = CardGameLogic.ActionState.Finish;
						}
						if (stealer.state == CardGameLogic.ActionState.ChooseOtherCard)
						{
							stealer.state = CardGameLogic.ActionState.Finish;
						}
						parentGame.RefreshPlayers();
						break;
					}
			}
		}
		catch (Exception ex)
		{
			// Logs both players' states and bubbles, the action type, both indexes, both ids and
			// the host flag, then swallows the exception.
			CardGameLogic.ActionState cardState = parentGame.GetPlayerById(myPlayerId).state;
			CardGameLogic.ActionState playerState = parentGame.GetPlayerById(otherPlayerId).state;
			CardGameLogic.ActionBubble cardActionState = parentGame.GetPlayerById(myPlayerId).actionState;
			CardGameLogic.ActionBubble playerActionState = parentGame.GetPlayerById(otherPlayerId).actionState;
			Debug.LogError($"Photon Logic error - Card State: {cardState}, Player State: {playerState}, Card Action State: {cardActionState}, Player Action State: {playerActionState}, Type {type}, myCardIndex {myCardIndex}, otherCardIndex {otherCardIndex}");
			Debug.LogError($"MyPlayerId is {myPlayerId}, theirPlayerId is {otherPlayerId}");
			Debug.LogError($"Is the Host? {Multiplayer.instance.IsHost}");
			Debug.LogException(ex);
		}
		// Reached after the switch completes or after an exception in it is logged.
		return true;
	}
}
