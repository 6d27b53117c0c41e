/// <summary>The teleporters' messages: a teleporter used, and the do-not-disturb door set or flipped.</summary>
public static partial class ClientSend
{
    /// <summary>Tells the other clients that the local player used a teleporter.</summary>
    public static void UseTeleportEvent() => Send(EEventCode.UseTeleport);

    /// <summary>Tells the other clients which teleporter door the local player is at.</summary>
    public static void SendSwitchLocalPlayerTeleporterDoor(int door) => Send(EEventCode.SwitchTeleporterDoor, door);

    /// <summary>Tells the other clients that the local player flipped the do-not-disturb sign of the door.</summary>
    public static void SendToggleDND(int door) => Send(EEventCode.ToggleDND, door);
}
