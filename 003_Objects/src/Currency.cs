/// <summary>
/// The two kinds of the player's currency: the base one, and the special (premium) one.
/// </summary>
public enum Currency
{
	BASECURRENCY,
	SPECIALCURRENCY
}
