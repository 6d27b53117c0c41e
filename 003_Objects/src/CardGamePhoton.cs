/*
 * Carries the card game's multiplayer traffic over Photon, using typed message classes that each
 * stamp an integer type code. Send methods either handle a message locally and broadcast it to
 * everyone else when this client is host, or raise it only to the master client when it is not.
 * ProcessMessage compares each message's gameId with the current game, drops older ones and queues
 * newer ones. It applies the rest to parentGame and the graphics, and when called as host it
 * relays the message to the other clients. CardGamePlayer is the per-player record that is
 * serialized into these messages, alongside per-round state that is marked not to be serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using JetBrains.Annotations;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

// Manages overall state
// Manages connectivity to other players
// Converts actions to messages
// Sends messages to host
// Receives messages and processes them
// Sends messages to all other clients if host

public partial class CardGamePhoton
{
    /// <summary>
    /// Message types travel as their int value, so every client must share this exact ordering;
    /// inserting or reordering a value changes the codes peers compare.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public enum CardGameMessageType
    {
        PlayerList,
        PlayerJoined,
        PlayerLeft,
        StartGame,
        SetState,
        SendAction,
        SubmitAction,
        Stash,
        SubmitTrade,
        DelayedStopGame,
        JoinFailed
    }
    /// <summary>
    /// Base for every message: type selects the subclass to cast to in ProcessMessage. gameId is
    /// never set by constructors; SendToHost and SendToOtherPlayers stamp it just before sending.
    /// </summary>
    public class CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public int type;
        [Obfuscation(Exclude = true)]
        public int gameId;
    }

    public class PlayerListMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public CardGamePlayer[] players;
        public PlayerListMessage(CardGamePlayer[] players)
        {
            type = (int)CardGameMessageType.PlayerList;
            this.players = players;
        }
    }
    public class PlayerJoinedMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public CardGamePlayer player;
        public PlayerJoinedMessage(CardGamePlayer player)
        {
            type = (int)CardGameMessageType.PlayerJoined;
            this.player = player;
        }
    }
    public class PlayerLeftMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public string playerId;
        public PlayerLeftMessage(string playerId)
        {
            type = (int)CardGameMessageType.PlayerLeft;
            this.playerId = playerId;
        }
    }
    public class StartGameMessage : CardGameMessage
    {
        public StartGameMessage()
        {
            type = (int)CardGameMessageType.StartGame;
        }
    }
    public class ChangeStateMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public int state;
        public ChangeStateMessage(CardGame.CardGameState state)
        {
            type = (int)CardGameMessageType.SetState;
            this.state = (int)state;
        }
    }
    public class SendActionMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public string playerId;
        [Obfuscation(Exclude = true)]
        public int action;
        public SendActionMessage(string playerId, CardGameLogic.ActionBubble action)
        {
            type = (int)CardGameMessageType.SendAction;
            this.playerId = playerId;
            this.action = (int)action;
        }
    }
    public class SubmitActionMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public string playerId;
        [Obfuscation(Exclude = true)]
        public CardGameAction action;
        public SubmitActionMessage(string playerId, CardGameAction action)
        {
            type = (int)CardGameMessageType.SubmitAction;
            this.playerId = playerId;
            this.action = action;
        }
    }
    public class StashMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public Card[] stash;
        public StashMessage(Card[] stash)
        {
            type = (int)CardGameMessageType.Stash;
            this.stash = stash;
        }
    }
    public class SubmitTradeMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public string playerId;
        [Obfuscation(Exclude = true)]
        public int cardIndex;
        public SubmitTradeMessage(string playerId, int cardIndex)
        {
            type = (int)CardGameMessageType.SubmitTrade;
            this.playerId = playerId;
            this.cardIndex = cardIndex;
        }
    }

    public class DelayedStopGameMessage : CardGameMessage
    {
        public DelayedStopGameMessage()
        {
            type = (int)CardGameMessageType.DelayedStopGame;
        }
    }
    
    public class JoinFailedMessage : CardGameMessage
    {
        [Obfuscation(Exclude = true)]
        public string playerId;
        public JoinFailedMessage(string playerId)
        {
            type = (int)CardGameMessageType.JoinFailed;
            this.playerId = playerId;
        }
    }

    //SETUP
    public CardGame parentGame;


    /// <summary>
    /// Routes a message toward whoever decides the outcome. A host, or a client being forced into
    /// host transfer, handles and broadcasts it directly; anyone else sends it only to the master
    /// client's actor number.
    /// </summary>
    public void SendToHost(
        CardGameMessage message)
    {
        if (RoomState.Singleton.AmIHost() ||
            RoomState.Singleton.hostTransfer.amIBeingForced)
        {
            SendToOtherPlayers(
                message);
            Debug.Log("I am host");
            return;
        }

        // A client not yet in the game still needs a gameId the receiver will accept. If the game
        // id is still 0, it sends 1001 instead, otherwise the current id.
        if (!parentGame.IsPlayerInGame(PlayerDataBaseManager.ins.localData.playerId))
        {
            message.gameId = parentGame.gameId == 0 ?
                1001 :
                parentGame.gameId;
        }
        else
        {
            message.gameId = parentGame.gameId;
        }

        PhotonNetwork.RaiseEvent(
            (byte)CustomCommands.CardCommands.CardGameMessagePlugin,
            parentGame.serialize(message),
            new RaiseEventOptions
            {
                TargetActors =
                    new int[] { PhotonNetwork.MasterClient.ActorNumber }
            },
            SendOptions.SendReliable);
    }
    /// <summary>
    /// Stamps the current gameId, optionally applies the message here first, then broadcasts to all
    /// others. ProcessMessage passes processLocally false when relaying, because it has already
    /// applied the message.
    /// </summary>
    private void SendToOtherPlayers(
        CardGameMessage message, bool processLocally = true)
    {
        message.gameId = parentGame.gameId;
        if (processLocally)
            ProcessMessage(
                message);
        // PlayerJoined messages are only ever applied locally and never broadcast from here.
        if (message is PlayerJoinedMessage) return;
        string serialized = parentGame.serialize(message);
        // The property pattern is false both when there is no room and when this client is alone,
        // so nothing is raised in either case.
        if (!(PhotonNetwork.CurrentRoom is { PlayerCount: > 1 })) return;
        PhotonNetwork.RaiseEvent(
            (byte)CustomCommands.CardCommands.CardGameMessagePlugin,
            serialized,
            new RaiseEventOptions
            {
                Receivers = ReceiverGroup.Others
            },
            SendOptions.SendReliable);
    }
    /// <summary>
    /// isHost marks a message arriving at the host from a client. Only then is a duplicate join
    /// rejected and the handled message relayed to everyone else at the end.
    /// </summary>
    private void ProcessMessage(object data, bool isHost = false)
    {
        CardGameMessage cardGameMessage = (CardGameMessage)data;
        // gameId ordering: an id below the current game belongs to a finished game and is dropped.
        // An id above it is parked in queuedMessages for a later game. Only equal ids are handled
        // now.
        if (cardGameMessage.gameId < parentGame.gameId)
        {
            Debug.Log(
                "OLD MESSAGE: " +
                cardGameMessage.gameId +
                ":" +
                parentGame.gameId);
            return;
        }

        if (cardGameMessage.gameId > parentGame.gameId)
        {
            parentGame.queuedMessages.Add(cardGameMessage);
            return;
        }

        switch ((CardGameMessageType)cardGameMessage.type)
        {
            case CardGameMessageType.PlayerList:
            {
                PlayerListMessage playerListMessage =
                    (PlayerListMessage)cardGameMessage;
                // A disconnected local client ignores player lists entirely.
                if (PlayerDataBaseManager.ins.localData.disconnected.Value)
                    break;
                // Remembers colors already assigned by playerId so that the incoming list, which
                // may carry fresh records, keeps them. Player ids in parentGame.players must be
                // unique or ToDictionary throws.
                Dictionary<string, int> colorsById = parentGame.players.ToDictionary(
                    player => player.playerId,
                    player => player.color);
                bool takeTopTile = false;
                // With a single-player list and existing frames, only the first frame is bound to
                // that player, reset and highlighted. takeTopTile records whether IsLocalPlayer
                // holds, so the tile is taken only after the frames are rebuilt below.
                if (playerListMessage.players.Length == 1 &&
                    parentGame.playerFrames != null)
                {
                    CardGamePlayerFrame[] playerFrames =
                        parentGame.playerFrames;
                    int index = 0;
                    if (index < playerFrames.Length)
                    {
                        CardGamePlayerFrame cardGamePlayerFrame =
                            playerFrames[index];
                        cardGamePlayerFrame.SetPlayer(playerListMessage.players[0].playerId);
                        cardGamePlayerFrame.SetWaiting(CardGamePlayerFrame.WaitingState.None);
                        cardGamePlayerFrame.SelectActionPlayer();
                        takeTopTile = cardGamePlayerFrame.IsLocalPlayer();
                    }
                }

                foreach (
                    CardGamePlayer player in
                    playerListMessage.players)
                {
                    // Players missing from the old list keep whatever color the message carried.
                    if (!colorsById.TryGetValue(
                            player.playerId,
                            out int value)) continue;
                    player.color = value;
                }

                parentGame.players = playerListMessage.players.ToList();
                parentGame.playerFrames = CardGameGraphics.ins.SetupPlayerFrames(
                    parentGame.players);
                if (takeTopTile) parentGame.TakeTopTile();
                break;
            }
            case CardGameMessageType.PlayerJoined:
            {
                CardGamePlayer player =
                    ((PlayerJoinedMessage)cardGameMessage).player;
                if (!parentGame.playerConnects.Value)
                    break;
                // As host, a player id that already has an entry in playerStates cannot join
                // again. A JoinFailed message is sent back, and the receiving client with that id
                // leaves to the title screen.
                if (isHost &&
                    parentGame.playerStates.ContainsKey(player.playerId))
                {
                    SendToHost(new JoinFailedMessage(player.playerId));
                    break;
                }

                parentGame.PlayerJoined(player);
                break;
            }
            case CardGameMessageType.PlayerLeft:
            {
                PlayerLeftMessage playerLeftMessage =
                    (PlayerLeftMessage)cardGameMessage;
                // If the local player is the one leaving, the game is torn down to the title. The
                // remaining bookkeeping below still runs afterward.
                if (playerLeftMessage.playerId
                    .Equals(PlayerDataBaseManager.ins.localData.playerId))
                    parentGame.Die(SceneTransitionManager.Location.Title);
                List<CardGamePlayer> remainingPlayers = parentGame.players.ToList();
                // Frames are rebuilt only when the leaving id was actually in the list; PlayerLeft
                // is notified either way.
                if (remainingPlayers.Find(
                        player => player.playerId.Equals(playerLeftMessage.playerId)) !=
                    null)
                {
                    remainingPlayers.Remove(
                        remainingPlayers.Find(
                            player => player.playerId.Equals(playerLeftMessage.playerId)));
                    parentGame.players = remainingPlayers;
                    parentGame.playerFrames =
                        CardGameGraphics.ins.SetupPlayerFrames(parentGame.players);
                }

                parentGame.PlayerLeft(playerLeftMessage.playerId);
                break;
            }
            case CardGameMessageType.StartGame:
                parentGame.StartGame();
                break;
            case CardGameMessageType.SetState:
                parentGame.SetState(
                    (CardGame.CardGameState)((ChangeStateMessage)cardGameMessage).state);
                break;
            case CardGameMessageType.SendAction:
            {
                SendActionMessage sendActionMessage =
                    (SendActionMessage)cardGameMessage;
                parentGame.ShowActionBubble(
                    sendActionMessage.playerId,
                    (CardGameLogic.ActionBubble)sendActionMessage.action);
                break;
            }
            case CardGameMessageType.SubmitAction:
            {
                SubmitActionMessage submitActionMessage =
                    (SubmitActionMessage)cardGameMessage;
                // First throws if the submitting id is not among parentGame.players, so action and
                // trade messages assume the sender already joined.
                CardGamePlayer cardGamePlayer =
                    Enumerable.First(
                        parentGame.players,
                        (Func<CardGamePlayer, bool>)(player =>
                            player.playerId.Equals(submitActionMessage
                                .playerId)));
                // Stores the full action on the player before SubmitAction receives only its type,
                // so later trade handling can read queuedAction.card.
                cardGamePlayer.queuedAction =
                    submitActionMessage
                        .action;
                parentGame.SubmitAction(
                    cardGamePlayer,
                    (CardGameLogic.ActionBubble)submitActionMessage
                        .action
                        .type);
                break;
            }
            case CardGameMessageType.Stash:
            {
                parentGame.stash =
                    ((StashMessage)cardGameMessage).stash.ToList();
                CardGameGraphics.ins.ResetStashes();
                parentGame.TakeTopStash();
                break;
            }
            case CardGameMessageType.SubmitTrade:
            {
                SubmitTradeMessage submitTradeMessage =
                    (SubmitTradeMessage)cardGameMessage;
                Debug.Log(submitTradeMessage.playerId + " is attempting to trade at index " + submitTradeMessage.cardIndex);
                CardGamePlayer cardGamePlayer =
                    Enumerable.First(
                        parentGame.players,
                        (Func<CardGamePlayer, bool>)(player => player.playerId.Equals(submitTradeMessage.playerId)));
                // cardIndex -1 means no explicit index was sent: the card is found by the name
                // stored in the player's queued action.
                if (submitTradeMessage.cardIndex == -1)
                {
                    // For Surveillance, the index is looked up in the submitter's stash and that
                    // same index is submitted for both the submitter and their surveillancePlayer.
                    // Example: if the queued card name sits at position 2 of the submitter's
                    // stash, both players trade index 2. IndexOf yields -1 when the name is
                    // absent.
                    if ((CardGameLogic.ActionBubble)cardGamePlayer.queuedAction.type ==
                        CardGameLogic.ActionBubble.Surveillance)
                    {
                        CardGamePlayer queuedPlayer = cardGamePlayer.surveillancePlayer;
                        submitTradeMessage.cardIndex = Array.IndexOf(
                            Enumerable.Select(parentGame.GetStash(cardGamePlayer), x => x.cardName).ToArray(),
                            cardGamePlayer.queuedAction.card);
                        parentGame.SubmitTrade(cardGamePlayer, submitTradeMessage.cardIndex);
                        parentGame.SubmitTrade(queuedPlayer, submitTradeMessage.cardIndex);
                    }
                    else
                    {
                        parentGame.SubmitTrade(cardGamePlayer, parentGame.GetStash(cardGamePlayer).FindIndex(c => c.cardName.Equals(cardGamePlayer.queuedAction.card)));
                    }
                }
                else
                {
                    parentGame.SubmitTrade(cardGamePlayer, submitTradeMessage.cardIndex);
                }
                break;
            }
            case CardGameMessageType.DelayedStopGame:
                parentGame.DelayedStopGame();
                break;
            case CardGameMessageType.JoinFailed:
                if (((JoinFailedMessage)cardGameMessage).playerId.Equals(
                        PlayerDataBaseManager.ins.localData.playerId))
                {
                    parentGame.Die(SceneTransitionManager.Location.Title);
                }
                break;
        }
        // Only a host relays, and with processLocally false, since the message was already applied
        // above.
        if (!isHost) return;
        SendToOtherPlayers(cardGameMessage, false);
    }

    
    /// <summary>
    /// Host-only: rebuilds player records from the room's active players and broadcasts them. The
    /// records carry ids and empty hands; colors are restored by the PlayerList handler.
    /// </summary>
    public void SendUpdatePlayerList()
    {
        if (!RoomState.Singleton.AmIHost()) return;
        CardGamePlayer[] players =
            Enumerable.ToArray(
                RoomState.Singleton.activePlayers
                    .Select(
                        x => new CardGamePlayer(x)));
        SendToOtherPlayers(new PlayerListMessage(players));
    }
    
    /// <summary>
    /// Host-only: builds the shared stash from each active player's job deck, keeping only the
    /// cards whose color matches that player's round-starter entry. Example: if a starter has color
    /// 2, only the color-2 cards of their deck are added. Players without a round-starter entry
    /// contribute nothing.
    /// </summary>
    public void SendUpdateStash()
    {
        if (!RoomState.Singleton.AmIHost()) return;
        List<Card> stash = new List<Card>();
        for (int i = 0; i < RoomState.Singleton.activePlayers.Count; i++)
        {
            Card[] original =
                CardGameDeckGen.GameplayDeck(
                    RoomState.Singleton.activePlayers[i].characterJob);
            foreach (CardGamePlayer cardGamePlayer in
                     parentGame.roundStarters)
                if (cardGamePlayer.playerId
                    .Equals(RoomState.Singleton.activePlayers[i].playerId))
                    foreach (Card card in original)
                        if (cardGamePlayer.color == card.color)
                            stash.Add(card);
        }

        SendToOtherPlayers(new StashMessage(stash.ToArray()));
    }
    
    /// <summary>
    /// No host check here or in SendChangeState and SendDelayedStopGame: the caller applies the
    /// message locally and broadcasts it to everyone.
    /// </summary>
    public void SendStartGame()
    {
        SendToOtherPlayers(new StartGameMessage());
    }
    public void SendChangeState(CardGame.CardGameState state)
    {
        SendToOtherPlayers(new ChangeStateMessage(state));
    }
    /// <summary>
    /// Host broadcasts directly; a client sends to the host, which applies and relays it through
    /// ProcessMessage.
    /// </summary>
    public void SendAction(CardGameLogic.ActionBubble action)
    {
        if (RoomState.Singleton.AmIHost())
        {
            SendToOtherPlayers(
                new SendActionMessage(
                    PlayerDataBaseManager.ins.localData.playerId,
                    action));
            return;
        }

        SendToHost(
            new SendActionMessage(
                PlayerDataBaseManager.ins.localData.playerId,
                action));
    }
    /// <summary>
    /// Sends the local player's framedAction. First throws if the local id is missing from
    /// parentGame.players.
    /// </summary>
    public void SubmitAction()
    {
        if (RoomState.Singleton.AmIHost())
        {
            SendToOtherPlayers(
                new SubmitActionMessage(
                    PlayerDataBaseManager.ins.localData.playerId,
                    Enumerable.First(
                            parentGame.players,
                            (Func<CardGamePlayer, bool>)(player =>
                                player.playerId.Equals(
                                    PlayerDataBaseManager.ins.localData
                                        .playerId)))
                        .framedAction));
            return;
        }

        SendToHost(
            new SubmitActionMessage(
                PlayerDataBaseManager.ins.localData.playerId,
                Enumerable.First(
                        parentGame.players,
                        (Func<CardGamePlayer, bool>)(player =>
                            player.playerId.Equals(
                                PlayerDataBaseManager.ins.localData.playerId)))
                    .framedAction));
    }
    /// <summary>
    /// myIndex may be -1 so that the receiver resolves the card from the player's queued action, as
    /// in the SubmitTrade case above.
    /// </summary>
    public void SubmitTrade(string playerId, int myIndex)
    {
        if (RoomState.Singleton.AmIHost())
        {
            SendToOtherPlayers(new SubmitTradeMessage(playerId, myIndex));
            return;
        }

        SendToHost(new SubmitTradeMessage(playerId, myIndex));
    }

    public void SendDelayedStopGame()
    {
        SendToOtherPlayers(new DelayedStopGameMessage());
    }
}

[Serializable]
[Obfuscation(Exclude = true)]
public partial class CardGamePlayer {
    /// <summary>
    /// Only the fields without NonSerialized describe a player on the wire; the NonSerialized
    /// fields below are per-round local state.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public List<Card> myCards;
    [Obfuscation(Exclude = true)]
    public string playerId;
    [Obfuscation(Exclude = true)]
    public int color;
    [Obfuscation(Exclude = true)]
    public bool duck;
    [NonSerialized]
    public int actionSubmissionOrder = 0;
    [NonSerialized]
    public CardGameAction queuedAction;
    [NonSerialized]
    public CardGameAction framedAction;
    [NonSerialized]
    public bool frameSubmitted = false;
    [NonSerialized]
    public bool actionSubmitted = false;
    /// <summary>
    /// -1 means no frame color has been chosen yet.
    /// </summary>
    [NonSerialized]
    public int frameColorChosen = -1;
    /// <summary>
    /// Set when the local player clicks another player's frame during action choice, trading or
    /// surveillance. The Surveillance trade then submits the same index for this player too.
    /// </summary>
    [NonSerialized]
    public CardGamePlayer surveillancePlayer;

    public bool isLocal => playerId.Equals(PlayerDataBaseManager.ins.localData.playerId);

    /// <summary>
    /// Only the id and an empty hand are filled; color stays 0 until assigned elsewhere or copied
    /// back by the PlayerList handler.
    /// </summary>
    public CardGamePlayer(PlayableEntity player)
    {
        playerId = player.playerId;
        myCards = new List<Card>();
    }
}
