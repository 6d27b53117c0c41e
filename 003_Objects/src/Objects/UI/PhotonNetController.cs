using Photon.Pun;

namespace Objects.UI
{
    /// <summary>
    /// The keys of the properties a room is listed with, and the connection's ping.
    /// </summary>
    public static class PhotonNetController
    {
        public const string C0Byte = nameof(C0Byte), mapLoadByte = nameof(mapLoadByte), type = nameof(type),
            hgOut = nameof(hgOut), languageByte = nameof(languageByte), levelGateByte = nameof(levelGateByte),
            smallPatch = nameof(smallPatch), voiceChatByte = nameof(voiceChatByte), hostName = nameof(hostName),
            translationTypeReal = nameof(translationTypeReal), playerMasterCheatKey = nameof(playerMasterCheatKey);

        public static int GetPing() => PhotonNetwork.GetPing();
    }
}
