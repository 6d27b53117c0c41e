using System.Linq;
using Assets.Scripts.Objects;

/// <summary>The confirmation after a shop pack's purchase: the offers as they are now, and the failure message.</summary>
public partial class ShopConfirmationHandler
{
    /// <summary>The shop's offers after the last purchase, and that purchase's offer as it is now.</summary>
    public PlayerOffers[] CurrentOffers { get; private set; } = new PlayerOffers[0];
    public PlayerOffers LastPurchasedOffer { get; private set; }

    public void UpdateOfferBundle(PlayerOffers[] currentOffers, PlayerOffers purchased)
    {
        CurrentOffers = currentOffers ?? new PlayerOffers[0];
        LastPurchasedOffer = CurrentOffers.FirstOrDefault(offer => offer.id == purchased.id) ?? purchased;
    }

    /// <summary>Tells the player the purchase failed.</summary>
    public void ShowFailPurchase() =>
        MessageBox.Instance.InitializeFields(Objects.Language.Get("SHOP/PURCHASE_FAILED_TITLE"), Objects.Language.Get("SHOP/PURCHASE_FAILED"),
            Objects.Language.Get("OK"), null, null, null);
}
