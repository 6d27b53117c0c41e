public enum ESoundUI : byte
{
	Click,
	Rotation,
	SliderPop,
	ChestOpen,
	Chat_Notification,
	FriendNotification,
	Purchase,
	BirdHonk,
	Fail,
	InsertCoin,
	DropClaw,
	Duplicate,
	TierSound,
	CurrencySound,
	Mute,
	UnMute,
	Deafen,
	UnDeafen,
	/// <summary>
	/// None is 255, far from the real sounds that count up from 0. It is not the default value.
	/// </summary>
	None = byte.MaxValue
}
