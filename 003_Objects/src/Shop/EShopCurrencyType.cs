namespace Shop
{
    /// <summary>
    /// What an item in the shop is paid with.
    /// </summary>
    public enum EShopCurrencyType
    {
        Soft,
        Hard,
        Real
    }
}
