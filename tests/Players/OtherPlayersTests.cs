using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Host;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Players
{
    /// <summary>Other players (the stand-in, host/OtherPlayers.cs) in the room the player makes, from the start.</summary>
    public class OtherPlayersTests
    {
        [Fact]
        public void TwoOtherPlayersJoinTheRoomThePlayerCreatesStandInItsLobbyAsRemotePlayersAndAreDealtRolesWithIt()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                OtherPlayers.Start(2, 0);
                Press("<Keyboard>/enter");
                GameManager game = null;
                Assert.True(RunUntil(() => (game = GameManager.Instance) != null && game.IsInLobby(), 60));
                Assert.Equal(3, PhotonNetwork.PlayerList.Length);
                PlayerController[] others = PlayerController.PlayerControllers.Values.Where(p => p != PlayerController.LocalPlayerController).ToArray();
                Assert.Equal(OtherPlayers.Clients.Select(c => c.UserId).OrderBy(id => id), others.Select(p => p.UserID).OrderBy(id => id));
                Assert.All(others, p => Assert.False(p.PhotonView.IsMine));
                // Each took its own lobby place of the spawner's.
                Assert.Equal(3, PlayerController.PlayerControllers.Values.Select(p => p.SpawnPos).Distinct().Count());

                Press("<Mouse>/leftButton", MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                Assert.Equal(3, game.playerEntities.Count(p => p.PlayerRole != null));
            }
            finally
            {
                Leave(startScene);
            }
            // The followers left with the player: its room is gone from this machine.
            Assert.All(OtherPlayers.Clients, c => Assert.False(c.InRoom));
        }
    }
}
