using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Handlers;
using Handlers.CommonHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Host;
using Managers;
using Managers.GameManagers;
using Objects;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Fields;
using static Tests.HostRun;

namespace Tests.Social
{
    /// <summary>Reports: a player's, from a click on their chat message; a bug report from the client settings' tab; the game's logger's.</summary>
    public class ReportTests
    {
        [Fact]
        public void AClickOnAnotherPlayersMessageOpensTheirProfileWhereTheyAreBlockedAndReportedOnceConfirmed()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheLobby(1);
                LoadBalancingClient other = OtherPlayers.Clients[0];
                Assert.True(RunUntil(() => PlayableEntity.PlayableEntities.ContainsKey(other.UserId), 120));
                Click(MatchScene.ChatButton);
                ChatPanelHandler chat = MapManager.Instance.chatPanelHandler;
                Transform holder = (Transform)Get(chat, "messagesHolder");
                void Say(string text) => other.OpRaiseEvent(ChatManager.CHAT_MESSAGE_EVENT, new object[] { other.UserId, text },
                    new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
                Say("honk");
                Assert.True(RunUntil(() => holder.GetComponentsInChildren<UserMessageHandler>(true).Length == 1, 60));

                Frames.Wait(0.1f); // the message's toast goes as the open panel shows the message
                Click(MatchScene.ChatMessage(MatchScene.LobbyChat));
                Assert.Equal(other.NickName + "'s Profile", ((TMP_Text)Get(chat, "playerText")).text);
                // Blocked, the player's next messages are no longer shown.
                Click(MatchScene.ChatBlock(MatchScene.LobbyChat));
                Assert.Equal("Unblock", ((TMP_Text)Get(chat, "blockText")).text);
                Say("honk again");
                Frames.Wait(0.3f);
                Assert.Single(holder.GetComponentsInChildren<UserMessageHandler>(true));

                // Yes before the report asks for it does nothing; report, then yes, files it about the player.
                int filed = GameBackend.Reports.Count;
                Click(MatchScene.ChatYes(MatchScene.LobbyChat));
                Click(MatchScene.ChatReport(MatchScene.LobbyChat));
                Assert.Equal(filed, GameBackend.Reports.Count);
                Click(MatchScene.ChatYes(MatchScene.LobbyChat));
                Assert.True(ServicesBackend.RunUntil(() => GameBackend.Reports.Count == filed + 1));
                GameBackend.Report report = GameBackend.Reports.Last();
                Assert.Equal("player", report.Kind);
                Assert.Equal(VerificationHandler.I.userId, report.ReporterId);
                Assert.Contains($"\"reportedUserId\":\"{other.UserId}\"", report.Body);
            }
            finally
            {
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }

        /// <summary>An item of a bug report list's open column (the first under the list).</summary>
        static Rect Item(string list, int index)
        {
            Rect place = StartSettings.BugReportPlaces[list];
            return new Rect(place.x, place.y - place.height * (index + 1), 10, 10);
        }

        [Fact]
        public void ABugReportsCategoryAndTextChosenOnItsTabAreSentToTheBackendAndTheLoggersReportToTheServices()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                Click(StartSettings.MenuButtons["Settings"]);
                ClientSettings settings = Object.FindObjectOfType<ClientSettings>();
                Vector2 tab = StartSettings.SettingsFirstTab;
                Click(new Rect(tab.x, tab.y - (int)ClientSettings.EClientSettingsTabs.BugReport * StartSettings.SettingsStep.y, 10, 10));
                int filed = GameBackend.Reports.Count;
                // With no category chosen, Send stays dimmed: a click on it sends nothing.
                Click(StartSettings.BugReportPlaces["Description"]);
                Type("it quits at the pond");
                Click(StartSettings.BugReportPlaces["Send"]);
                Frames.Wait(0.1f);
                Assert.Equal(filed, GameBackend.Reports.Count);

                // A list opens a column of its options under it (laid out on the next frame); a click on one chooses it.
                Click(StartSettings.BugReportPlaces["Category"]);
                EngineLoop.RunFrame();
                Click(Item("Category", 1));
                // Choosing the category emptied the description: typed again, then the sub-category chosen, Send lights.
                Click(StartSettings.BugReportPlaces["Description"]);
                Type("it quits at the pond");
                Click(StartSettings.BugReportPlaces["Sub Category"]);
                EngineLoop.RunFrame();
                Click(Item("Sub Category", 1));
                Click(StartSettings.BugReportPlaces["Send"]);
                Assert.True(ServicesBackend.RunUntil(() => ((TMP_Text)Get(settings, "supportText")).text.Contains("REPORT ID")));
                GameBackend.Report report = GameBackend.Reports.Last();
                Assert.Equal("bug", report.Kind);
                Assert.Contains("\"category\":\"Players\",\"subCategory\":\"Harassment\",\"description\":\"it quits at the pond\"", report.Body);

                Debug.LogWarning("the pond froze");
                int logged = GameServicesBackend.BugReports.Count;
                var answer = GameLoggerHandler.Instance.GenerateLogRequestLocal(new ReportCategory { name = "Crash" }, null, "frozen pond");
                Assert.True(RunUntil(() => answer.IsCompleted, 300));
                Assert.Equal(answer.Result.response.id, GameServicesBackend.BugReports.Count.ToString());
                string kept = GameServicesBackend.BugReports[logged];
                Assert.Contains("frozen pond", kept);
                Assert.Contains("the pond froze", kept);
            }
            finally
            {
                Leave(startScene);
            }
        }
    }
}
