public partial class PlayerData
{
    /// <summary>The index of the first-purchase promo percent the player was given; below 0 when none was.</summary>
    public int PlayerInitialPurchasePromoPercent = -1;
}
