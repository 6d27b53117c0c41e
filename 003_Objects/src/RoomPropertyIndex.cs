/// <summary>The room types a search looks for: a group's room, or a private one.</summary>
public static class RoomPropertyIndex
{
    public const byte FIND_GROUP_ROOM = 1;
    public const byte FIND_PRIVATE_ROOM = 2;
}
