/*
 * A value type that stores the array of room ids it is given, so a caller passing an array shares
 * it.
 */
namespace Objects.Shared;

public struct GodzillaConnectRooms
{
	public int[] rooms;

	public GodzillaConnectRooms(params int[] _rooms)
	{
		rooms = _rooms;
	}

	public bool AreRoomsConnected(int room1, int room2)
	{
		return false;
	}

	private bool HasRoom(int room)
	{
		return false;
	}
}
