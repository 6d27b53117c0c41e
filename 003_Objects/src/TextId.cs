/// <summary>The game's texts by id; each translates under its own name.</summary>
public enum TextId
{
	Cancel,
	UI_Button_Okay,
	Store_BuyNow,
	Store_THANKS_FOR_SUPPORT,
	BattleRoyale,
	MissionDescription_0,
	BattlePass_Points,
	BattlePass_PurchaseExpired,
	BattlePass_NotificationMessage_0,
	BattlePass_NotificationMessage_2,
	Refresh_11,
	Refresh_18,
	Refresh_Pass_0,
	Refresh_Pass_1
}
