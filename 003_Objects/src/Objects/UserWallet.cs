/*
 * A serializable wallet record: a current amount in value, lifetime totals split into earned and
 * bought, an amount earned per interval with its reset point, a last-modified stamp and an int
 * flag. No field has an initializer, so every field is zero on a new instance.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x2001600")]
    public partial class UserWallet
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006AE8")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public long value;
        /// <summary>
        /// Stored as a long with no unit fixed by this class, like intervalResetAt; any conversion
        /// to a time belongs to the code that reads it.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AE9")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
        public long lastModified;
        /// <summary>
        /// An int rather than a bool, so it can hold values other than zero and one.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AEA")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x20")]
        public int flag;
        [global::Cpp2ILInjected.Token(Token = "0x4006AEB")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x28")]
        public long lifetimeEarned;
        [global::Cpp2ILInjected.Token(Token = "0x4006AEC")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x30")]
        public long lifetimeBought;
        [global::Cpp2ILInjected.Token(Token = "0x4006AED")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x38")]
        public long intervalEarned;
        [global::Cpp2ILInjected.Token(Token = "0x4006AEE")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x40")]
        public long intervalResetAt;
        [global::Cpp2ILInjected.Token(Token = "0x6008141")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public UserWallet()
        {
        }
    }
}
