/*
 * A serializable holder for one string field, ios. It also has two parameterless queries,
 * HasVersionToCheck returning a bool and GetVersionToCheck returning a string.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x20015FB")]
    public class GGDCodeRedemptionVersion
    {
        /// <summary>
        /// The field is public on a Serializable class. A serializer that matches fields by name
        /// would stop filling it if it were renamed.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006AD9")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public string ios;
        [global::Cpp2ILInjected.Token(Token = "0x600813A")]
        [global::Cpp2ILInjected.Address(RVA = "0x667DD0", Offset = "0x6669D0", Length = "0x3")]
        public bool HasVersionToCheck()
        {
            return false;
        }
        [global::Cpp2ILInjected.Token(Token = "0x600813B")]
        [global::Cpp2ILInjected.Address(RVA = "0xBE7120", Offset = "0xBE5D20", Length = "0x2C")]
        public string GetVersionToCheck()
        {
            return null;
        }
        [global::Cpp2ILInjected.Token(Token = "0x600813C")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public GGDCodeRedemptionVersion()
        {
        }
    }
}
