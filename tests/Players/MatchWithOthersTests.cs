using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Host;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Players
{
    /// <summary>A match with other players (the stand-in, host/OtherPlayers.cs), from the start, by clicks.</summary>
    public class MatchWithOthersTests
    {
        [Fact]
        public void TheDuckSetInTheLobbyKillsTheGooseInReachOnceReportsItsBodyAndTheVoteEjectsTheGooseVoted()
        {
            string startScene = SceneManager.GetActiveScene().name;
            var errors = new List<string>();
            void OnLog(string text, string stack, LogType type)
            {
                // The start-up's own (MainManager.GGDInitCalls) are the start's tests' to judge.
                if (type == LogType.Exception && !stack.Contains("C_GGDInitCalls")) errors.Add(text + "\n" + stack);
            }
            Application.logMessageReceived += OnLog;
            try
            {
                // The deal seats the players in the order they joined the match's list (the local player first): the
                // list of earlier tests' players starts over.
                PlayerController.PlayerControllers.Clear();
                StartToTheMenu();
                OtherPlayers.Start(3, 0);
                Press("<Keyboard>/enter");
                GameManager game = null;
                Assert.True(RunUntil(() => (game = GameManager.Instance) != null && game.IsInLobby(), 60));
                Click(MatchScene.SettingsButton);
                Click(MatchScene.DucksUpButton);
                // The deal is random: the engine's generator starts over (as ENGINE_RANDOM_SEED starts it), on a seed
                // that deals the local player the one Duck.
                typeof(Random).GetField("rng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .SetValue(null, new System.Random(14));
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                PlayerController local = PlayerController.LocalPlayerController;
                Assert.IsType<Duck>(local.PlayerRole);

                // The kill button kills a goose in reach (all stand on the spawn point); clicked again, it is cooling down.
                Click(MatchScene.RoleButton(0));
                Click(MatchScene.RoleButton(0));
                PlayableEntity victim = game.playerEntities.Single(player => player.IsDead);
                Assert.Equal(victim.UserID, game.BodyFromUserId(victim.UserID).bodyUserId);

                Click(MatchScene.BodyReportButton);
                Assert.True(RunUntil(() => game.gameState == GameManager.GameState.Voting, 900));
                Assert.Equal((local.UserID, victim.UserID), (game.MeetingReporterId, game.MeetingBodyId));
                Assert.Empty(game.GetBodies());
                EngineLoop.RunFrame();
                string voted = VotingPanelHandler.Instance.votesObjects.Values
                    .Single(card => (Vector2)card.transform.position == new Vector2(MatchScene.VoteCard(1).x, MatchScene.VoteCard(1).y)).GetPlayerId();
                Click(MatchScene.VoteCard(1));
                Assert.True(RunUntil(() => game.Winner != RoleType.None, 2400));
                Assert.Equal(voted, game.LastEjected.UserID);
                Assert.NotEqual(victim, game.LastEjected);
                Assert.Equal(RoleType.Duck, game.Winner);
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                Application.logMessageReceived -= OnLog;
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }
    }
}
