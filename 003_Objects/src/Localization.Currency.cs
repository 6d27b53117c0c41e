public partial class Localization
{
    /// <summary>The currencies, by the names their texts and sounds are kept under.</summary>
    public enum Currency
    {
        Sand,
        Token,
        Spice,
        CreditSpice
    }
}
