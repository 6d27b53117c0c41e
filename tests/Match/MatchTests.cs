/*
 * Plays whole matches from the menu through HostRun. The first runs a solo goose game: it creates
 * the room, starts the game, calls the emergency meeting, skips the vote, and ends with a goose
 * win and a return to the lobby. The second changes the first task's sort index before the start
 * and checks that a task is still handed out. Each test returns to the scene it began in, even on
 * failure.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Host;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Match
{
    public class MatchTests
    {
        [Fact]
        public void FromTheMenuAPlayerCreatesARoomStartsTheGameCallsTheEmergencyMeetingSkipsAndTheGeeseWin()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                // The 0 selects the map whose scene must be GameScene_GooseChapel.
                GameManager game = StartToTheLobby(0);
                Assert.Equal("GameScene_GooseChapel", SceneManager.GetActiveScene().name);
                PlayerController local = PlayerController.LocalPlayerController;
                Assert.Equal(PhotonNetwork.LocalPlayer.UserId, local.UserID);

                Press("<Keyboard>/enter");
                Assert.True(RunUntil(game.IsInGame, 300));
                Assert.Equal(1, game.RoundNumber);
                // Alone in the room, the player is dealt Goose with a single task.
                Assert.IsType<Goose>(local.PlayerRole);
                Assert.Single(local.GetComponent<EntityTaskComponent>().tasks);

                Press("<Mouse>/leftButton", MatchScene.EmergencyButton);
                Assert.True(RunUntil(game.IsInMeeting, 300));
                Assert.Equal(local.UserID, game.MeetingReporterId);
                Assert.True(VotingPanelHandler.Instance.IsVotingPanelOpen);

                // The meeting opens before voting, so the state is polled until Voting begins.
                Assert.True(RunUntil(() => game.gameState == GameManager.GameState.Voting, 600));
                Press("<Mouse>/leftButton", MatchScene.SkipVoteButton);
                Assert.True(RunUntil(() => game.Winner != RoleType.None, 600));
                // Only a skip was cast, so no one is ejected; with no duck in play, the geese win.
                Assert.Null(game.LastEjected);
                Assert.Equal(RoleType.Goose, game.Winner);
                Assert.False(VotingPanelHandler.Instance.IsVotingPanelOpen);
                Assert.True(RunUntil(game.IsInLobby, 600));
            }
            finally
            {
                Leave(startScene);
            }
        }

        [Fact]
        public void AMapWhoseTasksAllSortAfterTheFirstPickStillHandsThemOut()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                GameManager game = StartToTheLobby(0);
                // The first task's sort index is moved from its start to 1.
                GameplayMapManager.Instance.tasksHandler.tasks[0].taskSortIndex = 1;
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(game.IsInGame, 300));
                Assert.Single(PlayerController.LocalPlayerController.GetComponent<EntityTaskComponent>().tasks);
            }
            finally
            {
                Leave(startScene);
            }
        }
    }
}
