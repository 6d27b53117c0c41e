/*
 * A serializable bundle of quick-play settings: the IsEnabled flag, six int limits and timings,
 * and a string array of ignored game modes. No field has an initializer, so a new instance has
 * IsEnabled false, every int zero and IgnoredGameModes null until it is filled in.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x20015FC")]
    public class GGDQuickPlayOptions
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006ADA")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public bool IsEnabled;
        [global::Cpp2ILInjected.Token(Token = "0x4006ADB")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x14")]
        public int MaxIterations;
        [global::Cpp2ILInjected.Token(Token = "0x4006ADC")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
        public int MaxRegions;
        [global::Cpp2ILInjected.Token(Token = "0x4006ADD")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x1C")]
        public int SecPerIteration;
        [global::Cpp2ILInjected.Token(Token = "0x4006ADE")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x20")]
        public int MinInLobbyIgnore;
        [global::Cpp2ILInjected.Token(Token = "0x4006ADF")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x24")]
        public int MinInProgressIgnore;
        /// <summary>
        /// Null rather than empty on a new instance, so code that reads it has to handle both null
        /// and an empty array.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AE0")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x28")]
        public string[] IgnoredGameModes;
        /// <summary>
        /// Sits after the array, so it is the last of the six int settings.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AE1")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x30")]
        public int MaxExclusionHits;
        [global::Cpp2ILInjected.Token(Token = "0x600813D")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public GGDQuickPlayOptions()
        {
        }
    }
}
