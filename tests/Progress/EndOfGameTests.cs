using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using Host;
using Managers.GameManagers;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.HostRun;

namespace Tests.Progress
{
    /// <summary>A game's end from the start: the win screen, the lobby's summary and the geese lost reported.</summary>
    public class EndOfGameTests
    {
        /// <summary>From the lobby: the game started, an emergency meeting called, the vote skipped, the result shown.</summary>
        static void PlayToTheEnd(GameManager game)
        {
            Press("<Mouse>/leftButton", MatchScene.StartButton);
            Assert.True(RunUntil(game.IsInGame, 300));
            Press("<Mouse>/leftButton", MatchScene.EmergencyButton);
            Assert.True(RunUntil(() => game.gameState == GameManager.GameState.Voting, 900));
            Press("<Mouse>/leftButton", MatchScene.SkipVoteButton);
            Assert.True(RunUntil(() => game.Winner != RoleType.None, 3000));
        }

        static string Text(Object owner, string field) => ((TMP_Text)Fields.Get(owner, field)).text;

        [Fact]
        public void TheGeeseWinShowsOnTheWinScreenThenTheLobbyShowsTheGamesSummaryWhichItsButtonsCloseAndOpenAgain()
        {
            GameBackend.Account account = ProgressStart.Account(0);
            (account.DailyLost, account.LostDay) = (0, default);
            using var stage = new Match.MatchStage();
            PlayToTheEnd(stage.Game);
            var screen = TransitionScreen.Instance;
            Assert.Equal("The geese won!", Text(screen, "winText"));
            Assert.Equal("WINNER", Text(screen, "roleText"));
            Assert.Equal("Classic", Text(screen, "gameModeText"));

            var summary = GameSummaryManager.Instance;
            var panel = (GameObject)Fields.Get(summary, "panel");
            Assert.False(panel.activeSelf);
            Assert.True(RunUntil(stage.Game.IsInLobby, 900));
            Assert.True(panel.activeSelf);
            Assert.Equal("The geese won!", Text(summary, "victoryText"));
            Assert.Equal("Classic", Text(summary, "gameModeText"));
            var row = panel.GetComponentsInChildren<PlayerSummaryUIHandler>().Single();
            Assert.Equal(PhotonNetwork.LocalPlayer.UserId, row.playerName.text);
            Assert.Equal("Goose", row.playerRole.text);
            Assert.False(row.deadBodyImage.activeSelf);
            // The lobby's settings rows lie clear of the open summary: their clicks count.
            Click(MatchScene.SettingsButton);
            Click(MatchScene.KillCooldownUpButton);
            Assert.Equal(31f, Velnodex.RoomClient.CurrentRoom.GameSettings.GetValue("KillCooldown"));

            Click(StartSettings.SummaryCloseButton);
            Assert.False(panel.activeSelf);
            Click(StartSettings.SummaryButton);
            Assert.True(panel.activeSelf);
            // The lobby's Start lies clear of the panel: a second game ends on the win screen as the first did.
            PlayToTheEnd(stage.Game);
            Assert.Equal("The geese won!", Text(screen, "winText"));
            // The game's geese lost (none) were reported for today.
            Assert.Equal(System.DateTime.UtcNow.Date, account.LostDay);
            Assert.Equal(0, account.DailyLost);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void EachGooseDeadAtTheGamesEndIsAddedToTheDaysGeeseLostOnTheBackend()
        {
            ServicesBackend.SignIn();
            GameBackend.Account account = ProgressStart.Account(0);
            (account.DailyLost, account.LostDay) = (2, System.DateTime.UtcNow.Date);
            GameBackend.LoadCatalog(System.IO.Path.Combine(System.AppContext.BaseDirectory, StartSettings.BackendCatalog));
            int counted = GameBackend.AchievementsOf(account)[2].Value;
            // The main manager with its geese-lost manager (the room's scene is the stage's).
            var mainObject = Frames.Inactive("MainManager");
            var main = mainObject.AddComponent<global::Managers.MainManager>();
            StartSettings.Apply(main);
            main.geeseLostManager = mainObject.AddComponent<global::Managers.InfoManagers.GeeseLostManager>();
            mainObject.SetActive(true);
            try
            {
                using var stage = new Roles.RoleStage("geese-lost-room", 2);
                var net = new GameObject("net").AddComponent<NetGameManager>();
                stage.Game.discussionTime = stage.Game.proceedingTime = 0f;
                stage.Game.RunMatch();
                stage.Game.StartMatch();
                stage.DealRoles<global::Objects.PlayerRoles.Classic.Goose>(RoleType.Goose, RoleType.Duck, RoleType.Goose);

                // The goose voted out leaves the duck as many as the geese: the ducks win, one goose lost.
                net.CallEmergencyMeeting(stage.Local.UserID, false);
                EngineLoop.RunFrame();
                foreach (var voter in stage.Players) stage.Game.OnPlayerVoteEvent(voter.UserID, stage.Players[2].UserID);
                Assert.True(RunUntil(() => stage.Game.Winner == RoleType.Duck, 10));
                Assert.True(RunUntil(() => account.DailyLost == 3, 300));
                // The report advances the achievement that counts the geese lost (the catalog's "Goose Down").
                Assert.True(RunUntil(() => GameBackend.AchievementsOf(account)[2].Value == counted + 1, 300));
                Assert.Empty(stage.Errors);
                Object.DestroyImmediate(net.gameObject);
            }
            finally
            {
                Object.DestroyImmediate(main.gameObject);
            }
        }
    }
}
