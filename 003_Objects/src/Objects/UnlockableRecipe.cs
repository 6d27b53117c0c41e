/*
 * A serializable list of costs, recipeCosts. When currencies are given, Unlockable.GetValidRecipes
 * keeps a recipe only if all its costs use allowed currencies, and it accepts a null or empty
 * list.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x200160A")]
    public class UnlockableRecipe
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006B31")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public UnlockableCost[] recipeCosts;
        [global::Cpp2ILInjected.Token(Token = "0x6008163")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public UnlockableRecipe()
        {
        }
    }
}
