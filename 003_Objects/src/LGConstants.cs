/// <summary>
/// The game's currency names, as the machines and rewards name them.
/// </summary>
public static class LGConstants
{
	public const string PREMIUM_CURRENCY = "PREMIUM";

	public const string BASE_CURRENCY = "BASE";
}
