/*
 * Starts a host run with two other players and opens the lobby's settings panel. It clicks the
 * duck and kill cooldown buttons, then starts the match. It checks that the room's settings, the
 * dealt roles and GameConstants.KillCooldown all carry the clicked values.
 */
using System.Linq;
using Host;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine.SceneManagement;
using Velnodex;
using Xunit;
using static Tests.HostRun;

namespace Tests.Players
{
    /// <summary>The lobby's game settings panel, from the start, and the settings it sends reaching the match.</summary>
    public class LobbySettingsTests
    {
        [Fact]
        public void TheLobbysSettingsButtonOpensThePanelWhoseClicksSetTheDucksAndTheKillCooldownTheMatchPlaysWith()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                GameManager game = StartToTheLobby(2);
                var panel = MapManager.Instance.settingsPanelHandler;
                Assert.False(panel.IsPanelOpen());
                Click(MatchScene.SettingsButton);
                Assert.True(panel.IsPanelOpen());

                // Three players take one duck at most: the second click up is refused.
                Click(MatchScene.DucksUpButton);
                Click(MatchScene.DucksUpButton);
                // One click up takes the kill cooldown to 31, which is read back from the room's
                // settings as a float.
                Click(MatchScene.KillCooldownUpButton);
                var settings = RoomClient.CurrentRoom.GameSettings;
                Assert.Equal(1, settings.NumberOfDucks);
                Assert.Equal(31f, settings.GetValue("KillCooldown"));

                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                // With three players and one duck, the deal gives one Duck and two Goose roles.
                Assert.Equal(1, game.playerEntities.Count(player => player.PlayerRole is Duck));
                Assert.Equal(2, game.playerEntities.Count(player => player.PlayerRole is Goose));
                Assert.Equal(31f, GameConstants.KillCooldown);
            }
            finally
            {
                // Run in finally so a failed assertion still returns to the start scene and resets
                // the other players for the next fact.
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }
    }
}
