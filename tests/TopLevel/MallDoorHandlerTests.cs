/*
 * Checks that warping through a door sets the lobby's current mall floor to the warp's destination
 * at once. After one frame, the active scene is a mall scene and the door has been destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MallDoorHandlerTests
    {
        [Fact]
        public void ADoorTakesThePlayerToTheMallRoomOfItsWarp()
        {
            // Created inactive, so the warp field is set before the component is enabled.
            var door = Frames.Inactive("door").AddComponent<MallDoorHandler>();
            Set(door, "warp", MallWarp.GLOBAL_FLOOR_2);
            door.gameObject.SetActive(true);
            var lobby = LobbyManager.Instance;
            door.WarpToLocation();
            Assert.Equal(MallWarp.GLOBAL_FLOOR_2.GetDestination().floor, lobby.CurrentMallLocation.floor);
            EngineLoop.RunFrame();
            Assert.StartsWith(LobbyManager.MallScenePrefix, SceneManager.GetActiveScene().name);
            Assert.True(door == null);
        }
    }
}
