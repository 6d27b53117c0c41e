/// <summary>
/// The kinds of store offers.
/// </summary>
public enum OfferType
{
	NONE,
	BANK,
	BUDGET,
	BUNDLE,
	LIMITED
}
