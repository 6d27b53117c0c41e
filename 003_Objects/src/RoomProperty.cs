/// <summary>
/// The custom properties the game sets on its Photon rooms, by name.
/// </summary>
public enum RoomProperty
{
	GameStarted
}
