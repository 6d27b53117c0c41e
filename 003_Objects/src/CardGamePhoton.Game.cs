using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Photon.Pun;
using UnityEngine;

/// <summary>
/// The card game's messages as they travel: received from the room (read back into their kind of message)
/// and sent for the table's own steps (start, state, seats, cards, the start text).
/// </summary>
public partial class CardGamePhoton
{
    private readonly GameObject owner;

    /// <summary>The start text the host sent, in each language, and the host's id.</summary>
    public string[] startTexts;

    public string startTextHostId;

    public CardGamePhoton(GameObject owner, CardGame parentGame)
    {
        this.owner = owner;
        this.parentGame = parentGame;
        PhotonNetwork.NetworkingClient.EventReceived += OnEvent;
    }

    /// <summary>Takes the room's card game messages, while the table's object lives.</summary>
    private void OnEvent(EventData photonEvent)
    {
        if (owner == null)
        {
            PhotonNetwork.NetworkingClient.EventReceived -= OnEvent;
            return;
        }
        if (photonEvent.Code != (byte)CustomCommands.CardCommands.CardGameMessagePlugin || photonEvent.CustomData is not string text)
            return;
        CardGameMessage message = ReadMessage(text);
        if (message != null)
            ProcessMessage(message, RoomState.Singleton.AmIHost());
    }

    /// <summary>A message read back from its text, as the kind its type names.</summary>
    public static CardGameMessage ReadMessage(string text)
    {
        JObject json = JObject.Parse(text);
        System.Type kind = (CardGameMessageType)(int)json["type"] switch
        {
            CardGameMessageType.PlayerList => typeof(PlayerListMessage),
            CardGameMessageType.PlayerJoined => typeof(PlayerJoinedMessage),
            CardGameMessageType.PlayerLeft => typeof(PlayerLeftMessage),
            CardGameMessageType.StartGame => typeof(StartGameMessage),
            CardGameMessageType.SetState => typeof(ChangeStateMessage),
            CardGameMessageType.SendAction => typeof(SendActionMessage),
            CardGameMessageType.SubmitAction => typeof(SubmitActionMessage),
            CardGameMessageType.Stash => typeof(StashMessage),
            CardGameMessageType.SubmitTrade => typeof(SubmitTradeMessage),
            CardGameMessageType.DelayedStopGame => typeof(DelayedStopGameMessage),
            _ => typeof(JoinFailedMessage)
        };
        return (CardGameMessage)json.ToObject(kind);
    }

    /// <summary>Agrees on the start text: the host's, in each language.</summary>
    public void SendStartText(string[] texts, string hostId)
    {
        startTexts = texts;
        startTextHostId = hostId;
    }

    public void StartGame() => SendStartGame();

    public void SendState(CardGame.CardGameState state, string hostId) => SendChangeState(state);

    /// <summary>Sends the table's seats to the room.</summary>
    public void RefrshPlayers(List<CardGamePlayer> players) => SendToOtherPlayers(new PlayerListMessage(players.ToArray()));

    /// <summary>Deals the cards for a new game.</summary>
    public void GenerateCards() => parentGame.GenerateCards();
}
