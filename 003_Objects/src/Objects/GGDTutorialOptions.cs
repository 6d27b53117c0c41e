/*
 * A serializable pair of tutorial settings, the flag EnableStartPopup and the int
 * StartPopupMinLevel. An instance made with the parameterless constructor has the flag false and
 * the level zero, because neither field has an initializer.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x20015FD")]
    public partial class GGDTutorialOptions
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006AE2")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public bool EnableStartPopup;
        [global::Cpp2ILInjected.Token(Token = "0x4006AE3")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x14")]
        public int StartPopupMinLevel;
        [global::Cpp2ILInjected.Token(Token = "0x600813E")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public GGDTutorialOptions()
        {
        }
    }
}
