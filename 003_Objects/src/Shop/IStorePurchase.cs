namespace Shop
{
    /// <summary>
    /// Marks a panel that sells through the store (the battle pass panel, the shop); nothing is
    /// called through it.
    /// </summary>
    public interface IStorePurchase
    {
    }
}
