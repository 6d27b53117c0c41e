using Objects.UI;
using Photon.Realtime;
using Xunit;
using RoomInfo = Objects.UI.RoomInfo;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Tests.Objects
{
    public class RoomInfoTests
    {
        static Room Listed(Hashtable properties) => new Room("ROOM1", new RoomOptions { MaxPlayers = 12, IsOpen = false, CustomRoomProperties = properties });

        [Fact]
        public void AListedRoomIsReadFromItsProperties()
        {
            var info = new RoomInfo(Listed(new Hashtable
            {
                { PhotonNetController.C0Byte, 4 }, { PhotonNetController.mapLoadByte, 2 }, { PhotonNetController.type, "Classic" },
                { PhotonNetController.languageByte, 7 }, { PhotonNetController.levelGateByte, 5 }, { PhotonNetController.smallPatch, 1710000000 },
                { "mature", 1 }, { PhotonNetController.voiceChatByte, 0 }, { PhotonNetController.hostName, "Goosey" },
                { PhotonNetController.translationTypeReal, "1" },
            }));

            Assert.Equal(("ROOM1", 4, 2, "Classic", 7, 5), (info.id, info.c0, info.map, info.gamemode, info.language, info.levelGate));
            Assert.Equal((true, true, false, true), (info.streamerMode, info.mature, info.voiceChat, info.chatTranslations));
            Assert.Equal(("Goosey", "0", "12", false), (info.hostName, info.players, info.maxPlayers, info.isOpen));
        }

        [Fact]
        public void MissingPropertiesTakeTheirDefaults()
        {
            LocalDataHandler.familyFriendlyMode = true;
            var info = new RoomInfo(Listed(new Hashtable { { PhotonNetController.C0Byte, 0 }, { PhotonNetController.smallPatch, 1729987148 } }));

            Assert.Equal((LocalDataHandler.maxMap, 3, 0), (info.map, info.language, info.levelGate));
            Assert.Equal((false, false, false), (info.streamerMode, info.mature, info.chatTranslations));
            Assert.Equal("?", info.hostName);
            LocalDataHandler.familyFriendlyMode = false;
        }
    }
}
