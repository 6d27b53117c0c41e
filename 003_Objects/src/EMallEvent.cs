/// <summary>
/// Byte-backed event codes for mall locations, package refreshes, gacha plays and lost-and-found
/// pickups.
/// </summary>
public enum EMallEvent : byte
{
	NEW_LOCATION,
	PLAYER_LOCATIONS,
	REFRESH_MALL_PACKAGE,
	PLAY_GACHA,
	PICK_UP_LOST_AND_FOUND_ITEM
}
