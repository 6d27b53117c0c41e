/// <summary>
/// Where the player stands with an offer, as the offers' state number gives it.
/// </summary>
public enum OfferState
{
	Inactive,
	Active,
	Claimed
}
