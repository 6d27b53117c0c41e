/// <summary>
/// A room the lobby search found: its name, whether it is for mature players, its lobby type
/// (1 for a friends' lobby) and whether it is private.
/// </summary>
public class LobbyRoomInfo
{
    public string Name;
    public bool Mature;
    public int LobbyType;
    public bool Private;
    public int PlayerCount;
}
