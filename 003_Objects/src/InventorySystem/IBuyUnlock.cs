namespace InventorySystem
{
    /// <summary>Marks a dependency that buys an unlock.</summary>
    public interface IBuyUnlock
    {
    }
}
