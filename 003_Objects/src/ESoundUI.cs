/// <summary>
/// UI sound identifiers stored as a byte: the named sounds take 0 to 30 in declaration order, and
/// None is pinned at 255. Inserting a member before Hover therefore renumbers every sound after it.
/// </summary>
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
	ui_unlock_lbTier2,
	ui_unlock_lbTier3,
	ui_unlock_lbTier4,
	ui_unlock_lbTier5,
	ui_unlock_lbTier6,
	ui_unlock_lbTier1_other,
	ui_unlock_lbTier6_other,
	local_ui_shop_64_buy_sand,
	local_ui_shop_64_buy_token,
	local_ui_shop_64_buy_gem,
	local_ui_shop_64_buy_coin,
	ui_account_gear_micVolume,
	Hover,
	None = byte.MaxValue
}
