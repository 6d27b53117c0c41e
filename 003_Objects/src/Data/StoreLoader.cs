namespace Data
{
    /// <summary>
    /// The store's products, by id: one per currency, and the one bought for money.
    /// </summary>
    public static class StoreLoader
    {
        public const string HeartProduct = "currency_hearts";
        public const string StarBitsProduct = "currency_star_bits";
        public const string VivaciousVoucherProduct = "currency_vivacious_vouchers";
        public const string NectarProduct = "currency_nectar";
        public const string MoneyProduct = "money";

        public static string GetForMoney() => MoneyProduct;
    }
}
