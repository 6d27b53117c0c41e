namespace Data
{
    /// <summary>
    /// The inventories a gift's item or currency goes to.
    /// </summary>
    public enum InventoryType
    {
        Null,
        Item,
        Heart,
        Stardust,
        VivaciousVoucher,
        Nectar
    }
}
