/*
 * A serializable options object with one flag, SteamEnabled. The field has no initializer, so a
 * new instance starts with it false.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x20015FE")]
    public class GGDGiftingOptions
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006AE4")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public bool SteamEnabled;
        [global::Cpp2ILInjected.Token(Token = "0x600813F")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public GGDGiftingOptions()
        {
        }
    }
}
