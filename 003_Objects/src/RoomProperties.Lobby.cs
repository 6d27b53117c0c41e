using Objects;

public static partial class RoomProperties
{
	// The lobby's listing keys: whether a room is a facade (a device's or a group's listing, its
	// first letter the device), with its mode, map, host device and voice chat setting after a dot;
	// and the room's type, level gate, maturity and pending connection.
	public const string RoomIsFacade = "RoomIsFacade";
	public const string DotModeKey = ".Mode";
	public const string DotMapNameKey = ".MapName";
	public const string DotHostDeviceKey = ".HostDevice";
	public const string DotVoiceChatSettingKey = ".VoiceChat";
	public const string RoomType = "RoomType";
	public const string RoomIsLevelGate = "RoomIsLevelGate";
	public const string RoomIsMature = "RoomIsMature";
	public const string PendingConnectionToRoom = "PendingConnectionToRoom";

	// A room's map by name (its index is RoomInfoKeys.SELECTED_MAP), mode, region and host, and the ids of the players
	// who entered it.
	public const string Map = "MapName";
	public const string Mode = APIs.Photon.Constants.RoomPropertyKeys.Gamemode;
	public const string Region = APIs.Photon.Constants.RoomPropertyKeys.Region;
	public const string Host = APIs.Photon.Constants.RoomPropertyKeys.HostName;
	public const string LocalHostId = "LocalHostId";
	public const string RoomEntryList = "RoomEntryList";
}
