using Objects;

/// <summary>
/// The record's gifting side: the player's nickname and profile, its wallet as last read, the
/// gifts it can give, and the model that asks the backend about them.
/// </summary>
public partial class PlayerData
{
	public string PlayerNickname;

	public PlayerProfileData PlayerProfileData = new PlayerProfileData();

	public PlayerWallet Wallet = new PlayerWallet();

	public GiftableInfo[] GiftablesData = new GiftableInfo[0];

	[System.NonSerialized] public PlayerModel PlayerModel = new PlayerModel();
}
