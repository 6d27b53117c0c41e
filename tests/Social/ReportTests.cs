using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Handlers;
using Handlers.CommonHandlers;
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
    /// <summary>Reports: a player's, from the lobby chat's profile; a bug report from the client settings; the game's logger's.</summary>
    public class ReportTests
    {
        sealed class Crash : IReportCategory { public override string ToString() => "Crash"; }

        [Fact]
        public void FromTheLobbysChatAPlayersProfileIsReportedOnceConfirmedAndABlockedPlayersMessagesAreNoLongerShown()
        {
            string startScene = SceneManager.GetActiveScene().name;
            var other = new LoadBalancingClient { UserId = "reported" };
            try
            {
                StartToTheMenu();
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
                other.ConnectToRegionMaster("eu");
                other.OpJoinRoom(new EnterRoomParams { RoomName = PhotonNetwork.CurrentRoom.Name });
                Click(MatchScene.ChatButton);
                ChatPanelHandler chat = MapManager.Instance.chatPanelHandler;
                UIManager.Instance.unlockables.unlockableDatabase.Add(new UnlockableInfo());
                int filed = GameBackend.Reports.Count;

                // The profile of the player (the panel's own members; no message opens it).
                chat.SetPanelActive(3);
                chat.SetPlayer(new PlayableEntityInfo { playerId = other.UserId });
                Click(MatchScene.ChatYes(MatchScene.LobbyChat));
                Click(MatchScene.ChatReport(MatchScene.LobbyChat));
                Assert.Equal(filed, GameBackend.Reports.Count);
                Click(MatchScene.ChatYes(MatchScene.LobbyChat));
                Assert.True(RunUntil(() => GameBackend.Reports.Count == filed + 1, 300));
                GameBackend.Report report = GameBackend.Reports.Last();
                Assert.Equal("player", report.Kind);
                Assert.Equal(VerificationHandler.I.userId, report.ReporterId);
                Assert.Contains("\"reportedUserId\":\"reported\"", report.Body);
                Assert.False(((CanvasGroup)Get(chat, "panelCanvasGroup")).interactable);

                // Blocked, the local player's own messages are no longer shown (the other client has no player here).
                chat.OpenPanel();
                chat.SetPanelActive(3);
                string me = global::Handlers.GameHandlers.PlayerHandlers.PlayerController.LocalPlayerController.GetUID;
                chat.SetPlayer(new PlayableEntityInfo { playerId = me });
                Click(MatchScene.ChatBlock(MatchScene.LobbyChat));
                Assert.Equal("Unblock", ((TMP_Text)Get(chat, "blockText")).text);
                Assert.True(global::Assets.CoreScripts.NetworkManager.Instance.IsPlayerBlocked(me));
                chat.SetPanelActive(0);
                Click(MatchScene.ChatField(MatchScene.LobbyChat));
                foreach (char c in "ping") Press("<Keyboard>/" + c);
                Press("<Keyboard>/enter");
                Frames.Wait(0.6f);
                Transform holder = (Transform)Get(chat, "messagesHolder");
                Assert.Empty(holder.GetComponentsInChildren<UserMessageHandler>(true));
                Assert.NotEmpty(holder.GetComponentsInChildren<MessageHandler>(true));
            }
            finally
            {
                other.Disconnect();
                Leave(startScene);
            }
        }

        [Fact]
        public void TheBugReportsSendStaysDimmedWithNoCategoryItsSubmitIsKeptByTheBackendAndTheLoggersReportByTheServices()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                Click(StartSettings.MenuButtons["Settings"]);
                ClientSettings settings = Object.FindObjectOfType<ClientSettings>();
                settings.SetActivePanel((int)ClientSettings.EClientSettingsTabs.BugReport);
                Click(StartSettings.BugReportPlaces["Description"]);
                foreach (char c in "it quits at the pond") Press(c == ' ' ? "<Keyboard>/space" : "<Keyboard>/" + c);
                Assert.Equal("it quits at the pond", ((TMP_InputField)Get(settings, "description")).text);
                int filed = GameBackend.Reports.Count;
                Click(StartSettings.BugReportPlaces["Send"]);
                Frames.Wait(0.1f);
                Assert.Equal(filed, GameBackend.Reports.Count);

                settings.SubmitBugReport();
                Assert.True(RunUntil(() => ((TMP_Text)Get(settings, "supportText")).text.Contains("REPORT ID"), 300));
                Assert.Equal("bug", GameBackend.Reports.Last().Kind);

                Debug.LogWarning("the pond froze");
                int logged = GameServicesBackend.BugReports.Count;
                var answer = GameLoggerHandler.Instance.GenerateLogRequestLocal(new Crash(), null, "frozen pond");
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
