/*
 * Checks GlobalVolume.GetVolume. Outside a room scene it returns the volume it was built with. In
 * a round it scales a default by the local player's perRoundMusicVolume property and clamps the
 * result.
 */
using ExitGames.Client.Photon;
using Handlers.GameHandlers;
using Objects;
using Photon.Pun;
using UnityEngine;
using Xunit;

namespace Tests.Objects
{
    public class GlobalVolumeTests
    {
        [Fact]
        public void InARoundTheVolumeScalesThePlayersShareOfTheDefaultAndIsClampedToZeroOrAHundred()
        {
            var volume = new GlobalVolume(35);
            var round = new GameObject("round").AddComponent<RoundHandler>();
            try
            {
                round.isInNoRoomScene = true;
                Assert.Equal(35, volume.GetVolume());

                round.isInNoRoomScene = false;
                // Each pair is the per-round share set on the player and the volume expected back;
                // 0 and 100 are the clamp bounds.
                var expected = new[] { (25, 50), (4, 0), (75, 100) };
                foreach (var (share, heard) in expected)
                {
                    PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { GameVariables.PlayerDataKey.perRoundMusicVolume, share } });
                    Assert.Equal(heard, volume.GetVolume());
                }
            }
            finally
            {
                // The player property and the RoundHandler singleton are shared state, so both are
                // cleared whether or not the assertions pass.
                PhotonNetwork.LocalPlayer.SetCustomProperties(new Hashtable { { GameVariables.PlayerDataKey.perRoundMusicVolume, null } });
                Object.DestroyImmediate(round.gameObject);
                RoundHandler.instance = null;
            }
        }
    }
}
