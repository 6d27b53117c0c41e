/*
 * Drives the card table through a lounge room of three built in the scene. CardLounge hosts the
 * room on this machine, joins two guest clients, gives each member a frame on a phone, and wires
 * every panel, text and parent the table reads before turning it on. Each test builds its own room
 * under its own name, steps the engine, and checks seating, the start into choosing actions, token
 * regeneration and layout, message routing by game id, and stopping offline. Dispose undoes the
 * setup in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    /// <summary>A lounge room of three (this machine hosting) with its member figures and the card table, as the scene holds them.</summary>
    sealed class CardLounge : IDisposable
    {
        public readonly CardGame Game;
        public readonly List<LoadBalancingClient> Clients = new List<LoadBalancingClient>();
        /// <summary>
        /// Collects errors logged while the room lives; tests join its entries into the failure
        /// message, and Dispose releases it before anything else.
        /// </summary>
        public readonly Faults Errors = new Faults();
        /// <summary>
        /// Root objects to destroy on Dispose; children made under them are destroyed with them, so
        /// only roots are kept here.
        /// </summary>
        readonly List<Object> objects = new List<Object>();

        public CardLounge(string room)
        {
            // The host connects and creates the room first, so the guests below have a room to
            // join by name.
            PhotonNetwork.ConnectToRegion("eu");
            PhotonNetwork.CreateRoom(room);
            // Two guests plus the host make three members; the message test relies on this and
            // expects 3 seats.
            for (int i = 0; i < 2; i++)
            {
                var client = new LoadBalancingClient { UserId = "guest" + i };
                client.ConnectToRegionMaster("eu");
                client.OpJoinRoom(new EnterRoomParams { RoomName = room });
                Clients.Add(client);
            }
            var phone = Keep(new GameObject("phone")).AddComponent<PlayerPhone>();
            // One frame per member, keyed by user id, in PlayerList order; the first test expects
            // the table's seats in this same order.
            foreach (Photon.Realtime.Player member in PhotonNetwork.PlayerList)
            {
                var frame = Keep(new GameObject("member")).AddComponent<CardGame.Frame>();
                frame.user_id = member.UserId;
                phone.memberPlayers.Add(frame);
            }
            // The table object starts inactive so CardGame is added and its private fields filled
            // by name before its start-up code runs; SetActive(true) at the end turns it on.
            GameObject go = Keep(Frames.Inactive("CardGame"));
            Game = go.AddComponent<CardGame>();
            GameObject Child(string name) { var c = new GameObject(name); c.transform.SetParent(go.transform); return c; }
            // The panels the game opens itself are shut until then.
            var shut = Child("shut");
            shut.SetActive(false);
            T Shut<T>(string name) where T : Component { var c = new GameObject(name); c.transform.SetParent(shut.transform); return c.AddComponent<T>(); }
            Set(Game, "panelHandler", Shut<LoungeGamePanelHandler>("panel"));
            Set(Game, "winScreen", Shut<CardGameWinScreen>("win"));
            var help = Shut<CardHelpMenuHandler>("help");
            help.panel = Child("helpPanel");
            Set(Game, "helpMenu", help);
            Set(Game, "startGame", Child("start"));
            Set(Game, "stateText", Child("state").AddComponent<TextMeshPro>());
            var anchors = Child("anchors");
            for (int i = 0; i < 12; i++) new GameObject("anchor" + i).transform.SetParent(anchors.transform);
            Set(Game, "frameAnchors", anchors.transform);
            Set(Game, "frameParent", Child("frames").transform);
            var bubbles = Child("bubbles");
            // Two bubble children in a fixed order, named none and chosen.
            new GameObject("none").transform.SetParent(bubbles.transform);
            new GameObject("chosen").transform.SetParent(bubbles.transform);
            Set(Game, "bubbleParent", bubbles.transform);
            Set(Game, "tokenParent", Child("tokens").transform);
            Set(Game, "stealPanel", Child("steal"));
            Set(Game, "errorPanel", Child("error"));
            Set(Game, "errorText", Child("errorText").AddComponent<TextMeshPro>());
            Set(Game, "soundHandler", Child("sound").AddComponent<CardGameSoundHandler>());
            Set(Game, "arrow", Child("arrow"));
            Set(Game, "startingText", Child("startingText").AddComponent<TextMeshPro>());
            go.SetActive(true);
        }

        /// <summary>
        /// Registers a root for destruction and hands it back, so creating and tracking stay one
        /// expression.
        /// </summary>
        T Keep<T>(T obj) where T : Object { objects.Add(obj); return obj; }

        /// <summary>
        /// Order: error log first, then scene objects, then the guest clients, then the host
        /// connection.
        /// </summary>
        public void Dispose()
        {
            Errors.Dispose();
            // Unity's overloaded comparison treats destroyed objects as null, so roots already
            // gone are skipped.
            foreach (var obj in objects) if (obj != null) Object.DestroyImmediate(obj);
            foreach (var client in Clients) client.Disconnect();
            PhotonNetwork.Disconnect();
        }
    }

    public class CardGameTests
    {
        [Fact]
        public void TheTableSeatsTheRoomAndTheHostsStartMovesItToChoosingActions()
        {
            using var lounge = new CardLounge("card-room");
            CardGame game = lounge.Game;
            EngineLoop.Run(5);
            // Seats must match PlayerList user ids one to one and in order, and the host's own
            // seat comes first.
            Assert.Equal(PhotonNetwork.PlayerList.Select(p => p.UserId), game.players.Select(p => p.playerId));
            Assert.Same(game.players[0], game.localPlayer);
            game.SendStartGame();
            Frames.Wait(2f);
            Assert.Equal(CardGame.CardGameState.ChooseActions, game.state);
            Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
        }
    
        [Fact]
        public void TheTokensOfARunningGameAreMadeAgainInPlaceOfTheOldOnesNotBesideThem()
        {
            using var lounge = new CardLounge("regenerate-room");
            CardGame game = lounge.Game;
            EngineLoop.Run(5);
            game.SendStartGame();
            Frames.Wait(2f);
            // No seat has its action yet, so the tokens are made again every other step.
            var tokens = (Transform)Get(game, "tokenParent");
            EngineLoop.Run(100);
            // The true argument counts inactive tokens too, so hidden leftovers beside the new
            // ones would also raise the count.
            Assert.Equal(game.players.Sum(p => p.maxDeckCount), tokens.GetComponentsInChildren<CardGameToken>(true).Length);
            Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
        }

        [Fact]
        public void InARunningGameEachSeatsFourTokensAreLaidOutOnTheEntriesOfTheirRowInTurn()
        {
            using var lounge = new CardLounge("token-room");
            CardGame game = lounge.Game;
            EngineLoop.Run(5);
            game.SendStartGame();
            // Half a second off the state timer's ticks, each of which clears the table, whatever the clock reads.
            Frames.Wait(2.5f);
            // Every seat has its action, and the button on the table, off the anchors, takes the tokens to their seats.
            foreach (var player in game.players) player.currentAction = new CardGameAction(CardGameLogic.ActionBubble.Steal, player.playerId, game);
            var button = new GameObject("button").AddComponent<SpriteButton>();
            button.transform.SetParent((Transform)Get(game, "tokenParent"));
            button.transform.localPosition = new Vector3(4f, 2f, 0f);
            EngineLoop.Run(5);
            // Expected local positions of each seat's four tokens in order; the first and fourth
            // are the same.
            var laidOut = new[] { new Vector2(1f, 20f), new Vector2(10f, 45f), new Vector2(-1f, -22f), new Vector2(1f, 20f) };
            // Positions are cut to Vector2, so only x and y are compared.
            Assert.All(game.players, p => Assert.Equal(laidOut, p.tokens.Select(t => (Vector2)t.transform.localPosition)));
            Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
        }

        [Fact]
        public void AGuestsMessagesReachTheHostsTableByGameAndAreHandedOnToTheOthers()
        {
            using var lounge = new CardLounge("message-room");
            CardGame game = lounge.Game;
            // The table's graphics, with the seat frame prefab the scene holds.
            var graphics = new GameObject("graphics").AddComponent<CardGameGraphics>();
            GameObject prefab = Frames.Inactive("framePrefab");
            prefab.AddComponent<SpriteButton>();
            // The frame prefab carries a button, a player frame and a sprite renderer, the
            // renderer filled into the frame's playerFrame field.
            Set(prefab.AddComponent<CardGamePlayerFrame>(), "playerFrame", prefab.AddComponent<SpriteRenderer>());
            Set(graphics, "framePrefab", prefab.GetComponent<CardGamePlayerFrame>());
            var relayed = new List<string>();
            // Guest0 records what the host relays; CustomData that is not a string is added as
            // null.
            lounge.Clients[0].EventReceived += e => relayed.Add(e.CustomData as string);
            // Sends from guest1 to the master client only, the serialized message tagged with the
            // given game id.
            void Send(CardGamePhoton.CardGameMessage message, int gameId)
            {
                message.gameId = gameId;
                lounge.Clients[1].OpRaiseEvent((byte)CustomCommands.CardCommands.CardGameMessagePlugin, game.serialize(message),
                    new RaiseEventOptions { TargetActors = new[] { PhotonNetwork.MasterClient.ActorNumber } }, ExitGames.Client.Photon.SendOptions.SendReliable);
            }
            try
            {
                // Game id -1: the seats are left as they are and nothing is queued.
                Send(new CardGamePhoton.PlayerLeftMessage("guest0"), -1);
                Assert.Equal(3, game.players.Count);
                // Game id 4: still three seats, and the message sits alone in queuedMessages.
                Send(new CardGamePhoton.PlayerLeftMessage("guest0"), 4);
                Assert.Equal(3, game.players.Count);
                Assert.IsType<CardGamePhoton.PlayerLeftMessage>(Assert.Single(game.queuedMessages));

                // Game id 0: guest1's seat and frame go, leaving the host then guest0, and guest0
                // receives a relayed text naming guest1.
                Send(new CardGamePhoton.PlayerLeftMessage("guest1"), 0);
                Assert.Equal(new[] { game.localPlayer.playerId, "guest0" }, game.players.Select(p => p.playerId));
                Assert.Equal(2, game.playerFrames.Length);
                Assert.Contains(relayed, text => text.Contains("guest1"));
                Assert.True(lounge.Errors.Count == 0, string.Join("\n", lounge.Errors));
            }
            finally
            {
                // The graphics and prefab are not lounge roots, so they are destroyed here.
                Object.DestroyImmediate(graphics.gameObject);
                Object.DestroyImmediate(prefab);
            }
        }

        [Fact]
        public void StoppingARunningGameOfflineEndsIt()
        {
            using var lounge = new CardLounge("offline-room");
            CardGame game = lounge.Game;
            EngineLoop.Run(5);
            game.SendStartGame();
            Frames.Wait(2f);
            // Leaving the room and stepping twice puts the game offline before StopGame runs.
            PhotonNetwork.LeaveRoom();
            EngineLoop.Run(2);
            game.StopGame();
            Assert.Equal(CardGame.CardGameState.NotStarted, game.state);
            Assert.All(game.players, p => Assert.Equal(0, p.deckCount));
        }
    }
}
