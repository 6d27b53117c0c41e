/*
 * A serializable wrapper for one string, achievementId. Unlockable keeps an array of these in its
 * requirements field.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x2001609")]
    public class UnlockableRequirement
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006B30")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public string achievementId;
        [global::Cpp2ILInjected.Token(Token = "0x6008162")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public UnlockableRequirement()
        {
        }
    }
}
