/*
 * A serializable, int-backed choice between the standard and chat-translation room layouts.
 */
using System;

[Serializable]
public enum EQuickplayRoomUIType
{
	Standard,
	ChatTranslation
}
