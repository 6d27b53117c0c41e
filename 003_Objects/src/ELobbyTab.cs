/// <summary>
/// The values of ELobbyTab that RoomsListHandler.cs name.
/// </summary>
public enum ELobbyTab
{
    CreateRoom,
    RoomList,
    FindGame
}
