/// <summary>A Photon room as the menu's room list shows it.</summary>
public static class RoomInfoExtensions
{
    public static Objects.UI.RoomInfo ConvertToRoomInfo(this Photon.Realtime.RoomInfo room) => Objects.UI.RoomInfo.From(room);
}
