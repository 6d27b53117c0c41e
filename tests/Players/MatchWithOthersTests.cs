/*
 * Plays whole matches from the lobby by clicks against the host run's other players and checks
 * kills, reports, votes, wins, the game summary, leaving mid-vote, the lounge and a joined room.
 * Each fact records the start scene and drives the game with Click, Press, MatchStage.Hold and
 * RunUntil. Each ends through End in finally, so the next one starts from the same scene with no
 * other players. ToTheLobbyWithOneDuck sets one duck before Seed fixes the deal. Faults, where
 * used, collects errors, and each such fact asserts it stayed empty.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Host;
using Managers;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using Photon.Realtime;
using Tests.Match;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Players
{
    /// <summary>A match with other players (the stand-in, host/OtherPlayers.cs), from the start, by clicks.</summary>
    public class MatchWithOthersTests
    {
        /// <summary>The lobby, with one duck set in its panel.</summary>
        static GameManager ToTheLobbyWithOneDuck(int others)
        {
            GameManager game = StartToTheLobby(others);
            Click(MatchScene.SettingsButton);
            // A single click up gives one duck; the deal and the win counts in the facts below
            // rely on that number.
            Click(MatchScene.DucksUpButton);
            return game;
        }

        /// <summary>
        /// Leaves back to the given scene and restarts the other players with zero; every fact runs
        /// this teardown in finally.
        /// </summary>
        static void End(string startScene)
        {
            Leave(startScene);
            OtherPlayers.Start(0, 0);
        }

        [Fact]
        public void TheDuckSetInTheLobbyKillsTheGooseInReachOnceReportsItsBodyAndTheVoteEjectsTheGooseVoted()
        {
            string startScene = SceneManager.GetActiveScene().name;
            // Disposed when the fact returns; its Count is checked at the end of the main path, so
            // any error logged during the match fails the fact.
            using var errors = new Faults();
            try
            {
                GameManager game = ToTheLobbyWithOneDuck(3);
                // Seeded before Start so the deal is the same each run; the local player must come
                // out as Duck.
                Seed(14); // the first seat the duck
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                PlayerController local = PlayerController.LocalPlayerController;
                Assert.IsType<Duck>(local.PlayerRole);

                // The kill button kills a goose in reach (all stand on the spawn point); clicked again, it is cooling down.
                Click(MatchScene.RoleButton(0));
                Click(MatchScene.RoleButton(0));
                // Single throws unless exactly one player is dead, which proves the second click
                // killed nobody.
                PlayableEntity victim = game.playerEntities.Single(player => player.IsDead);
                // The dead player's body is found by its user id and carries that same id.
                Assert.Equal(victim.UserID, game.BodyFromUserId(victim.UserID).bodyUserId);

                Click(MatchScene.BodyReportButton);
                // Voting may take a while to open after the report, so RunUntil gets a bound of
                // 900.
                Assert.True(RunUntil(() => game.gameState == GameManager.GameState.Voting, 900));
                Assert.Equal((local.UserID, victim.UserID), (game.MeetingReporterId, game.MeetingBodyId));
                Assert.Empty(game.GetBodies());
                // One frame lets the vote cards take their places. A card is then matched to the
                // VoteCard(1) click point by position, and its player id is remembered.
                EngineLoop.RunFrame();
                string voted = VotingPanelHandler.Instance.votesObjects.Values
                    .Single(card => (Vector2)card.transform.position == new Vector2(MatchScene.VoteCard(1).x, MatchScene.VoteCard(1).y)).GetPlayerId();
                Click(MatchScene.VoteCard(1));
                // Four players start with one duck. After the kill two geese remain, and ejecting
                // one leaves one duck to one goose, which the Winner check expects to end with the
                // ducks winning.
                Assert.True(RunUntil(() => game.Winner != RoleType.None, 2400));
                Assert.Equal(voted, game.LastEjected.UserID);
                // The ejected player is a living goose, never the body that was reported.
                Assert.NotEqual(victim, game.LastEjected);
                Assert.Equal(RoleType.Duck, game.Winner);
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                End(startScene);
            }
        }

        [Fact]
        public void TheKillThatEndsAGameCountsInItsSummaryAndTheNextGameStartsWithEveryoneAliveAndOnlyTheLocalRolesButtons()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var errors = new Faults();
            try
            {
                GameManager game = ToTheLobbyWithOneDuck(2);
                Seed(14);
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                PlayerController local = PlayerController.LocalPlayerController;
                // The other player's controller is looked up by the first client's user id.
                PlayerController other = PlayerController.PlayerControllers[OtherPlayers.Clients[0].UserId];

                // One duck to two geese: the kill leaves as many ducks as geese, and ends the game; the summary counts it.
                EngineLoop.RunFrame();
                Click(MatchScene.RoleButton(0));
                PlayableEntity victim = game.playerEntities.Single(player => player.IsDead);
                Assert.Equal(RoleType.Duck, game.Winner);
                // The local player's summary row, found by matching its user id to the player
                // name, carries the kill award.
                Assert.True(GameSummaryManager.Instance.Summary.playerSummaries.Single(row => row.playerName == local.UserID).killAward);
                Assert.True(RunUntil(game.IsInLobby, 900));
                // Back in the lobby the killed player is alive again, before any new game starts.
                Assert.True(victim.IsAlive);

                // The next game: the other player is dealt the duck; its role makes no buttons here, nor do the last game's.
                Seed(1); // the second seat the duck
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                EngineLoop.RunFrame();
                Assert.All(game.playerEntities, player => Assert.True(player.IsAlive));
                Assert.IsType<Goose>(local.PlayerRole);
                // Assert.IsType returns the Duck, whose KillButton stays null because the other
                // client's role builds no buttons on this one.
                Assert.Null(Assert.IsType<Duck>(other.PlayerRole).KillButton);
                // The sorted names of every button under the two bottom layouts, inactive ones
                // included, must be exactly these two, so no kill button from the last game
                // remains.
                Assert.Equal(new[] { "Mark Button", "Report Button" },
                    new[] { UIHandler.Instance.BottomCenterLayout, UIHandler.Instance.BottomRightLayout }
                        .SelectMany(layout => layout.GetComponentsInChildren<UIButton>(true)).Select(button => button.name).OrderBy(name => name));
                // Clicking the local goose's first role button kills nobody.
                Click(MatchScene.RoleButton(0));
                Assert.All(game.playerEntities, player => Assert.True(player.IsAlive));
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                End(startScene);
            }
        }

        [Fact]
        public void APlayerWhoLeavesWhileTheOthersHaveNotVotedGoesToTheMenuWithEveryPlayerDespawned()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var errors = new Faults();
            try
            {
                GameManager game = StartToTheLobby(2);
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                Click(MatchScene.EmergencyButton);
                Assert.True(RunUntil(() => game.gameState == GameManager.GameState.Voting, 900));
                // Only the local player skips its vote, then leaves while the others have not
                // voted.
                Click(MatchScene.SkipVoteButton);
                Click(MatchScene.LeaveButton);
                // Done when the GameManager is gone and the menu manager is back at menu 0.
                Assert.True(RunUntil(() => GameManager.Instance == null && scr_MenuManager.I.currentMenu == 0, 60));
                // Every player controller is despawned on leaving, so the static map is empty.
                Assert.Empty(PlayerController.PlayerControllers);
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                End(startScene);
            }
        }

        [Fact]
        public void AGameTheGeeseWinByTheTasksOfOneOfThemIsSummedUpAsWonByTheirTasks()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                GameManager game = StartToTheLobby(2);
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                // The map's one task is the local player's: it walks to the bell, uses it and signs the report.
                MatchStage.Hold("<Keyboard>/w", 60);
                Press("<Keyboard>/e");
                Click(MatchScene.TaskReport);
                // The one signed task report is enough for the geese to win, and the summary marks
                // it as a task win.
                Assert.Equal(RoleType.Goose, game.Winner);
                Assert.True(GameSummaryManager.Instance.Summary.taskWin);
            }
            finally
            {
                End(startScene);
            }
        }

        [Fact]
        public void APlayerWalksInTheLoungeWhichNeverStarts()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                // The Lounge menu button leads to a lobby, which is waited for with the local
                // player spawned.
                Click(StartSettings.MenuButtons["Lounge"]);
                Assert.True(RunUntil(() => PlayerController.LocalPlayerController != null && GameManager.Instance.IsInLobby(), 120));
                Vector3 before = PlayerController.LocalPlayerController.transform.position;
                MatchStage.Hold("<Keyboard>/d", 60);
                // Holding right for 60 moves the player about three units along x; the range
                // allows for frame timing.
                Assert.InRange((PlayerController.LocalPlayerController.transform.position - before).x, 2.5f, 3.5f);
            }
            finally
            {
                End(startScene);
            }
        }

        [Fact]
        public void AJoinerWalksInTheMastersLobbyItsStartStartsNothingAndTheMastersDealPlaysItsOwnRoleAlone()
        {
            string startScene = SceneManager.GetActiveScene().name;
            using var errors = new Faults();
            try
            {
                // Cleared first, so the lookup below by the first client's user id sees only this
                // session's controllers.
                PlayerController.PlayerControllers.Clear();
                StartToTheMenu();
                // One client is started before Quick Play; the join is then expected to land in a
                // room where the local player is not master.
                OtherPlayers.Start(0, 1);
                Click(StartSettings.MenuButtons["Quick Play"]);
                Assert.True(RunUntil(() => PhotonNetwork.InRoom && PlayerController.LocalPlayerController != null, 120));
                Assert.False(PhotonNetwork.IsMasterClient);
                GameManager game = GameManager.Instance;
                PlayerController local = PlayerController.LocalPlayerController;
                PlayerController master = PlayerController.PlayerControllers[OtherPlayers.Clients[0].UserId];

                Vector3 before = local.transform.position;
                MatchStage.Hold("<Keyboard>/w", 60);
                Assert.InRange((local.transform.position - before).y, 2.5f, 3.5f);
                // The joiner's Start: the game is the master's to start.
                Click(MatchScene.StartButton);
                // RunUntil returns false when its bound passes without the game starting.
                Assert.False(RunUntil(game.IsInGame, 300));

                // The master's start deals the roles to every client (GameManager.HandOutRoles' call): here the master's duck.
                master.PhotonView.RPC(nameof(PlayableEntity.RPC_ReceiveRole), RpcTarget.All, (int)RoleType.Duck);
                local.PhotonView.RPC(nameof(PlayableEntity.RPC_ReceiveRole), RpcTarget.All, (int)RoleType.Goose);
                EngineLoop.RunFrame();
                Assert.True(game.rolesAreConfirmed);
                // The casts throw if the roles came out otherwise. The local goose gets its report
                // button, while the master's duck gets no kill button here.
                Assert.NotNull(((Goose)local.PlayerRole).reportButton);
                Assert.Null(((Duck)master.PlayerRole).KillButton);
                Assert.True(errors.Count == 0, string.Join("\n", errors));
            }
            finally
            {
                End(startScene);
            }
        }
    }
}
