/// <summary>
/// The kinds of shop offers, as the offers' offerType number gives them.
/// </summary>
public enum ShopOfferType
{
	Standard,
	Bundle,
	Currency,
	ClaimOffer,
	SpecialOffer
}
