using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

/// <summary>
/// Messages the local client sends to the other clients in the room, as Photon events.
/// </summary>
public static partial class ClientSend
{
    /// <summary>The event codes of the messages.</summary>
    public enum EEventCode : byte
    {
        ClosePanel = 160,
        UseTeleport = 196,
        SwitchTeleporterDoor = 197,
        ToggleDND = 198
    }

    /// <summary>Tells the other clients to close the named panel of the target kind.</summary>
    public static void ClosePanel(EPanelMessageTarget target, string panelName) =>
        Send(EEventCode.ClosePanel, (int)target, panelName);

    private static void Send(EEventCode code, params object[] data) =>
        PhotonNetwork.RaiseEvent((byte)code, data, new RaiseEventOptions { Receivers = ReceiverGroup.Others }, SendOptions.SendReliable);
}
