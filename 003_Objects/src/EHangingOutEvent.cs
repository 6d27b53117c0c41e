/// <summary>
/// Byte-backed event codes for lounge NPCs and their chat, lounge music syncing, the DND toggle and
/// the doors.
/// </summary>
public enum EHangingOutEvent : byte
{
	SPAWN_NPCS,
	NPC_CHAT_MESSAGE,
	ENABLE_NPC_CHAT,
	OPENED_NPC_CHAT_PANEL,
	END_NPC_CONVERSATION,
	NPC_CREATE_NICKNAME,
	NPC_FEEDBACK,
	REQUEST_SYNC_LOUNGE_MUSIC,
	SYNC_LOUNGE_MUSIC,
	TOGGLE_DND,
	KNOCK_DOOR,
	EXIT_DOOR
}
