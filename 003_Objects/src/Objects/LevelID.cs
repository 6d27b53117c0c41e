/*
 * A serializable record of three strings, sceneName, levelDisplayName and roomCode, with no
 * behaviour of its own. None of the fields has an initializer, so each one is null on a new
 * instance until it is assigned.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x20015FF")]
    public class LevelID
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006AE5")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public string sceneName;
        [global::Cpp2ILInjected.Token(Token = "0x4006AE6")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
        public string levelDisplayName;
        [global::Cpp2ILInjected.Token(Token = "0x4006AE7")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x20")]
        public string roomCode;
        [global::Cpp2ILInjected.Token(Token = "0x6008140")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public LevelID()
        {
        }
    }
}
