/// <summary>
/// The Steam honours of the lounge's room: whether the room is an unlisted developer room.
/// </summary>
public static class CSteamHonoursManager
{
	public static bool c_bIsUnlistedDevRoom;
}
