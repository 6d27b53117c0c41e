/*
 * Checks PlayerInfoGenerator on a three-player MapScene. The local player's nickname, tag and an
 * "ls0" entry naming the third player are written to its Photon custom properties. The third
 * player is marked dead and the second is given NPC settings. The local player's generated info
 * must take its name and tag from those properties and list the dead player as a spectator. The
 * list generators must split players by their flag and never return the dead player.
 */
using ExitGames.Client.Photon;
using Managers;
using Managers.PlayerManagers;
using Objects;
using Photon.Pun;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class PlayerInfoGeneratorTests
    {
        [Fact]
        public void APlayersInfoComesFromItsRoomPropertiesWithItsSpectatorsAndTheListsGoBySide()
        {
            using var scene = new MapScene(null, 3);
            // RoomManager sits on the same object as the properties manager, so the single
            // DestroyImmediate in the finally removes both.
            var properties = new GameObject("player properties").AddComponent<PlayerPropertiesManager>();
            properties.gameObject.AddComponent<RoomManager>();
            string local = scene.Local.UserID, ghost = scene.Players[2].UserID;
            // The "ls0" value is the ghost's id, a comma and a number; the later
            // spectatorsInfo[ghost] lookup expects the generator to find the ghost from it.
            PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { Key.P_NICKNAME, "Honk" }, { Key.P_USERTAG, "#1" }, { "ls0", ghost + ",4" } });
            scene.Players[2].IsDead = true;
            scene.Players[1].GetExtraInfo().npcSettings = new object();
            try
            {
                PlayableEntityInfo info = PlayerInfoGenerator.GeneratePlayerInfo(local);
                Assert.Equal("Honk", info.DisplayName);
                Assert.Equal("#1", info.extraInfo.userTag);
                Assert.Equal(0, info.iosSpectatorIndex);
                Assert.NotEqual(TeamType.Spectators, info.spectatorPlayerInfo[0].currentTeam);
                Assert.False(info.spectatorPlayerInfo[0].isDead);
                Assert.Equal(TeamType.Spectators, info.spectatorsInfo[ghost].spectatorPlayerInfo[0].currentTeam);

                // With the flag set, all three players come back; without it, one of them is left
                // out.
                Assert.Equal(3, PlayerInfoGenerator.GenerateAllPlayersInfo(true).Count);
                Assert.Equal(2, PlayerInfoGenerator.GenerateAllPlayersInfo(false).Count);
                Assert.DoesNotContain(PlayerInfoGenerator.GenerateAllAlivePlayersInfo(), alive => alive.PlayerId == ghost);
                // The pick is random, so it is drawn ten times; a single draw could miss the ghost
                // by chance.
                for (int i = 0; i < 10; i++)
                    Assert.NotEqual(ghost, PlayerInfoGenerator.GenerateRandomPlayerInfo(false).PlayerId);
            }
            finally
            {
                Object.DestroyImmediate(properties.gameObject);
            }
        }
    }
}
