/*
 * A serializable single price line: an amount in cost, a second amount in saleCost, and the
 * currencyType string that Unlockable.GetValidRecipes checks against its list of allowed
 * currencies.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x200160B")]
    public partial class UnlockableCost
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006B32")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public long cost;
        [global::Cpp2ILInjected.Token(Token = "0x4006B33")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
        public long saleCost;
        /// <summary>
        /// Compared with exact, case-sensitive equality against the validCurrencies passed to
        /// Unlockable.GetValidRecipes.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006B34")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x20")]
        public string currencyType;
        [global::Cpp2ILInjected.Token(Token = "0x6008164")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public UnlockableCost()
        {
        }
    }
}
