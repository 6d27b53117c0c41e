using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Handlers.CommonHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Host;
using Managers;
using Managers.GameManagers;
using Photon.Realtime;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Fields;
using static Tests.HostRun;

namespace Tests.Social
{
    /// <summary>The room's chat from the start: the lobby's and the meeting's panels, what another player of the room sees.</summary>
    public class ChatTests
    {
        static void Type(string text)
        {
            foreach (char c in text) Press("<Keyboard>/" + c);
        }

        static string[] Shown(ChatPanelHandler panel) =>
            ((Transform)Get(panel, "messagesHolder")).GetComponentsInChildren<MessageHandler>(true).Select(m => ((TMP_Text)Get(m, "messageText")).text).ToArray();

        [Fact]
        public void TextTypedInTheLobbysChatAndInAMeetingsIsShownThereAndReachesTheOtherPlayerOfTheRoom()
        {
            string startScene = SceneManager.GetActiveScene().name;
            var other = new LoadBalancingClient { UserId = "other" };
            var heard = new List<string>();
            other.EventReceived += data => { if (data.Code == ChatManager.CHAT_MESSAGE_EVENT) heard.Add((string)((object[])data.CustomData)[1]); };
            try
            {
                StartToTheMenu();
                Press("<Keyboard>/enter");
                GameManager game = null;
                Assert.True(RunUntil(() => (game = GameManager.Instance) != null && game.IsInLobby(), 60));
                other.ConnectToRegionMaster("eu");
                other.OpJoinRoom(new EnterRoomParams { RoomName = PhotonNetwork.CurrentRoom.Name });

                ChatPanelHandler lobby = MapManager.Instance.chatPanelHandler;
                Assert.False(lobby.IsPanelOpened());
                Click(MatchScene.ChatButton);
                Assert.True(lobby.IsPanelOpened());
                Click(MatchScene.ChatField(MatchScene.LobbyChat));
                Type("ping");
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => heard.Count == 1, 60));
                Assert.Equal("ping", heard[0]);
                Assert.Contains("ping", Shown(lobby));
                // Enter again (the field takes the focus back, then submits): the text already sent waits for new typing.
                Press("<Keyboard>/enter");
                Press("<Keyboard>/enter");
                Frames.Wait(0.1f);
                Assert.Single(heard);
                Frames.Wait(0.6f);
                Click(MatchScene.ChatClose(MatchScene.LobbyChat));
                Assert.False(lobby.IsPanelOpened());

                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                Click(MatchScene.EmergencyButton);
                Assert.True(RunUntil(game.IsInMeeting, 300));
                ChatPanelHandler meeting = VotingPanelHandler.Instance.meetingChatPanelHandler;
                Assert.True(meeting.IsPanelOpened());
                Click(MatchScene.ChatField(MatchScene.MeetingChat));
                Type("gg");
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => heard.Count == 2, 60));
                Assert.Equal("gg", heard[1]);
                Assert.Contains("gg", Shown(meeting));
            }
            finally
            {
                other.Disconnect();
                Leave(startScene);
            }
        }
    

        [Fact]
        public void WhileThePlayerHasTheChatCensoredAShownMessagesBlockedWordsAreStarred()
        {
            string folder = Path.Combine(Path.GetTempPath(), "chat-censor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "BlockedWordsList"), "rude\n");
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            var profanity = Frames.Inactive("profanity").AddComponent<ProfanityHandler>();
            Set(profanity, "skipDownload", true);
            var chat = new GameObject("chat").AddComponent<ChatManager>();
            var shown = new List<string>();
            chat.OnReceivedController += (sender, message, ghost, spectator, type) => shown.Add(message);
            try
            {
                profanity.gameObject.SetActive(true);
                Assert.True(HostRun.RunUntil(() => profanity.ContainsUBLWords("rude", "en"), 200));
                PhotonNetwork.ConnectToRegion("eu");
                PhotonNetwork.CreateRoom("censor");
                ClientSettings.CensorChat = true;
                chat.SendChatMessage("you are rude");
                ClientSettings.CensorChat = false;
                chat.SendChatMessage("you are rude");
                Assert.Equal(new[] { "you are ****", "you are rude" }, shown);
            }
            finally
            {
                ClientSettings.CensorChat = false;
                Environment.CurrentDirectory = previous;
                PhotonNetwork.Disconnect();
                UnityEngine.Object.DestroyImmediate(chat.gameObject);
                UnityEngine.Object.DestroyImmediate(profanity.gameObject);
                Directory.Delete(folder, true);
            }
        }
    }
}
