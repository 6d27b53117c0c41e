/*
 * A serializable pair of strings: currencyType names a currency and value holds an amount. The
 * amount is stored as text, while UserWallet and UnlockableCost keep their amounts as long.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x200160C")]
    public class BalanceRequest
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006B35")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public string currencyType;
        [global::Cpp2ILInjected.Token(Token = "0x4006B36")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
        public string value;
        [global::Cpp2ILInjected.Token(Token = "0x6008165")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public BalanceRequest()
        {
        }
    }
}
