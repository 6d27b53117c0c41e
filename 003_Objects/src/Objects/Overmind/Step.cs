/*
 * Pairs two System.Action callbacks, stepInit and stepUpdate, with a bool, isStepUpdateNull.
 * Unlike the classes around it, it is not marked Serializable.
 */
namespace Objects.Overmind
{
    [global::Cpp2ILInjected.Token(Token = "0x2001602")]
    public class Step
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006AF4")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public global::System.Action stepInit;
        [global::Cpp2ILInjected.Token(Token = "0x4006AF5")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
        public global::System.Action stepUpdate;
        /// <summary>
        /// Nothing in this class derives the flag from stepUpdate. Assigning or clearing the
        /// callback leaves the flag as it was, so whoever sets one has to set the other.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AF6")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x20")]
        public bool isStepUpdateNull;
        [global::Cpp2ILInjected.Token(Token = "0x6008142")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public Step()
        {
        }
    }
}
