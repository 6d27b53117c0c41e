/// <summary>The lobby's room search settings: the room type searched (255 for any).</summary>
public class LobbyDatabaseManager
{
    public byte selectedRoomType = 255;

    public byte GetSelectedRoomType() => selectedRoomType;
}
