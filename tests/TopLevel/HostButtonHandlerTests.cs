using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class HostButtonHandlerTests
    {
        [Fact]
        public void HostingMakesAPrivateRoomWithTheChosenModeMapAndTopicAndTellsOnceInIt()
        {
            PhotonNetwork.ConnectToRegion("eu");
            var modes = Frames.Inactive("mode select").AddComponent<ModeSelectHandler>();
            var mapSelect = Frames.Inactive("map select").AddComponent<MapSelectionScrollHandler>();
            var maps = ScriptableObject.CreateInstance<MapsData>();
            maps.mapsInfo = new[] { new MapsData.MapBubble { mapId = EMap.NexusColony } };
            Set(mapSelect, "mapsData", maps);
            var host = new GameObject("host button").AddComponent<HostButtonHandler>();
            host.modeSelectHandler = modes;
            host.mapHandler = mapSelect;
            int hosted = 0;
            host.onGameHosted.AddListener(() => hosted++);
            try
            {
                modes.isPrivateGame = true;
                modes.ClickBubble(EGameMode.HangingOut);
                modes.SetHangingOutTopic("ponds");

                host.HostGameFromModeSelectHandler();
                for (int i = 0; i < 20 && hosted == 0; i++) EngineLoop.RunFrame();
                Assert.Equal(1, hosted);
                Assert.True(PhotonNetwork.InRoom);
                var room = PhotonNetwork.CurrentRoom;
                Assert.False(room.IsVisible);
                Assert.Equal(16, room.MaxPlayers);
                Hashtable properties = room.CustomProperties;
                Assert.Equal((byte)EGameMode.HangingOut, properties[HostButtonHandler.ModeProperty]);
                Assert.Equal((byte)EMap.NexusColony, properties[HostButtonHandler.MapProperty]);
                Assert.Equal("ponds", properties[HostButtonHandler.TopicProperty]);
            }
            finally
            {
                PlayerPrefs.DeleteKey(ModeSelectHandler.HangingOutTopicKey);
                PhotonNetwork.Disconnect();
                Object.DestroyImmediate(host.gameObject);
            }
        }
    }
}
