/// <summary>
/// The values of ECosmeticOfferCardType that ShopPackHandler.cs name.
/// </summary>
public enum ECosmeticOfferCardType
{
    Secret,
    Reveal
}
