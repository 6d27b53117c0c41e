using System;
using Objects.UI;

public abstract partial class MapManager
{
	/// <summary>Raised with the room each time the room the player is in changes (null: the player left it).</summary>
	protected event Action<RoomAdvancedInfo> OnRoomUpdated;

	/// <summary>The room the player is in changed.</summary>
	public void NotifyRoomUpdated(RoomAdvancedInfo room) => OnRoomUpdated?.Invoke(room);
}
