public partial class WalletCurrency
{
	// The currencies' keys in the wallet and in the deposits.
	public const string gold = "gold";
	public const string shadowDollars = "shadowDollars";
	public const string limiteds = "limiteds";
	public const string missionTokens = "missionTokens";
	public const string scratchTokens = "scratchTokens";
}
