/*
 * End-to-end chat tests driven by clicks and keys. A second LoadBalancingClient joins the local
 * player's room and records the text of every chat event it receives, while Shown reads the texts
 * of the messages a chat panel holds. The first test sends from the lobby panel and from the
 * meeting panel. The second turns on Censor Chat in the settings and checks that a blocked word is
 * starred. Each finally block disconnects the extra client or undoes the setting, then leaves back
 * to the starting scene.
 */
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

        /// <summary>
        /// Reads the messageText of every MessageHandler under the panel's messagesHolder, inactive
        /// ones included.
        /// </summary>
        static string[] Shown(ChatPanelHandler panel) =>
            ((Transform)Get(panel, "messagesHolder")).GetComponentsInChildren<MessageHandler>(true).Select(m => ((TMP_Text)Get(m, "messageText")).text).ToArray();

        [Fact]
        public void TextTypedInTheLobbysChatAndInAMeetingsIsShownThereAndReachesTheOtherPlayerOfTheRoom()
        {
            string startScene = SceneManager.GetActiveScene().name;
            var other = new LoadBalancingClient { UserId = "other" };
            var heard = new List<string>();
            // Keeps element 1 of a chat event's object array as the message text and ignores every
            // other event code.
            other.EventReceived += data => { if (data.Code == ChatManager.CHAT_MESSAGE_EVENT) heard.Add((string)((object[])data.CustomData)[1]); };
            try
            {
                // The lobby is reached with its GameManager, which later tells when the game and
                // the meeting have begun.
                GameManager game = StartToTheLobby(0);
                other.ConnectToRegionMaster("eu");
                // The other client joins the room the local player is in, found by its name.
                other.OpJoinRoom(new EnterRoomParams { RoomName = PhotonNetwork.CurrentRoom.Name });

                ChatPanelHandler lobby = MapManager.Instance.chatPanelHandler;
                Assert.False(lobby.IsPanelOpened());
                Click(MatchScene.ChatButton);
                Assert.True(lobby.IsPanelOpened());
                Click(MatchScene.ChatField(MatchScene.LobbyChat));
                Type("ping");
                Press("<Keyboard>/enter");
                // Waits until the other client has heard the first message.
                Assert.True(RunUntil(() => heard.Count == 1, 60));
                Assert.Equal("ping", heard[0]);
                Assert.Contains("ping", Shown(lobby));
                // Enter again (the field takes the focus back, then submits): the field was emptied by the send, so nothing goes.
                Press("<Keyboard>/enter");
                Press("<Keyboard>/enter");
                // After a short wait the other client must still have heard only one message.
                Frames.Wait(0.1f);
                Assert.Single(heard);
                Frames.Wait(0.6f);
                // The next message is the new text alone; Backspace takes a typed character away.
                Click(MatchScene.ChatField(MatchScene.LobbyChat));
                // Typing pongg and then pressing Backspace must send pong.
                Type("pongg");
                Press("<Keyboard>/backspace");
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => heard.Count == 2, 60));
                Assert.Equal("pong", heard[1]);
                Frames.Wait(0.6f);
                Click(MatchScene.ChatClose(MatchScene.LobbyChat));
                Assert.False(lobby.IsPanelOpened());

                Click(MatchScene.StartButton);
                // The start button begins the game, and then the emergency button calls a meeting.
                Assert.True(RunUntil(game.IsInGame, 300));
                Click(MatchScene.EmergencyButton);
                Assert.True(RunUntil(game.IsInMeeting, 300));
                ChatPanelHandler meeting = VotingPanelHandler.Instance.meetingChatPanelHandler;
                // The meeting's chat panel is open without a click.
                Assert.True(meeting.IsPanelOpened());
                Click(MatchScene.ChatField(MatchScene.MeetingChat));
                Type("gg");
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => heard.Count == 3, 60));
                Assert.Equal("gg", heard[2]);
                Assert.Contains("gg", Shown(meeting));
            }
            finally
            {
                other.Disconnect();
                Leave(startScene);
            }
        }
    

        [Fact]
        public void WithCensorChatClickedOnInTheSettingsABlockedWordOfTheShippedListIsStarredInTheChat()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                // The patterns come from the list shipped beside the program, not from another machine.
                Assert.Equal(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "BlockedWordsList")), PlayerPrefs.GetString("ProfanityPatterns"));
                // Enter takes the player from the menu to the lobby.
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
                // Escape opens the settings; the Gameplay tab's second control is Censor Chat.
                Press("<Keyboard>/escape");
                // The tab and control positions are computed: the tab's y moves down by step.y for
                // each tab before Gameplay, and the control sits one step below the first. For
                // example, a Gameplay value of 2 and a step.y of 40 put the tab 80 below the first
                // tab.
                Vector2 tab = StartSettings.SettingsFirstTab, control = StartSettings.SettingsFirstControl, step = StartSettings.SettingsStep;
                Click(new Rect(tab.x, tab.y - (int)ClientSettings.EClientSettingsTabs.Gameplay * step.y, 10, 10));
                // The second control is clicked once, which turns Censor Chat on, as the next
                // assert checks.
                Click(new Rect(control.x, control.y - step.y, 10, 10));
                Assert.True(ClientSettings.CensorChat);
                Press("<Keyboard>/escape");

                Click(MatchScene.ChatButton);
                Click(MatchScene.ChatField(MatchScene.LobbyChat));
                Type("no bastard");
                Press("<Keyboard>/enter");
                ChatPanelHandler lobby = MapManager.Instance.chatPanelHandler;
                // The blocked word is shown as stars of the same length, while the rest of the
                // text is kept.
                Assert.True(RunUntil(() => Shown(lobby).Contains("no *******"), 60));
            }
            finally
            {
                // The saved preference and the static flag are both reset so later tests chat
                // without censoring.
                PlayerPrefs.DeleteKey(ClientSettings.CENSOR_CHAT);
                ClientSettings.CensorChat = false;
                Leave(startScene);
            }
        }
    }
}
