using Photon.Pun;
using RoomPropertyKeys = APIs.Photon.Constants.RoomPropertyKeys;

namespace Objects.UI
{
    /// <summary>
    /// The keys of the properties a room is listed with (those a room is made with under the names PhotonAPI writes),
    /// and the connection's ping.
    /// </summary>
    public static class PhotonNetController
    {
        public const string C0Byte = RoomPropertyKeys.RoomState, mapLoadByte = RoomPropertyKeys.Map, type = RoomPropertyKeys.Gamemode,
            languageByte = RoomPropertyKeys.Language, levelGateByte = RoomPropertyKeys.LevelGate, hostName = RoomPropertyKeys.HostName;

        public const string hgOut = nameof(hgOut), smallPatch = nameof(smallPatch), voiceChatByte = nameof(voiceChatByte),
            translationTypeReal = nameof(translationTypeReal), playerMasterCheatKey = nameof(playerMasterCheatKey);

        public static int GetPing() => PhotonNetwork.GetPing();
    }
}
