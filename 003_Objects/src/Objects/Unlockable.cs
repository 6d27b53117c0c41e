/*
 * A serializable catalogue entry with dates, sale flags, a keyword string, recipes, requirements,
 * and derived search data. SetUnlockableName stores a display name and splits its lowercased words
 * into nameSearchTargets. The Keywords property builds a lowercased keyword array from keywords
 * and caches it on first read. When a currency list is given, GetValidRecipes keeps only the
 * recipes whose costs all use an allowed currency, and GetTrueRecipeIndexFromValidRecipes maps a
 * position in that filtered list back to an index in recipes. CompareTo orders entries by
 * displayPriority, then by id.
 */
namespace Objects
{
    [System.Serializable]
    [global::Cpp2ILInjected.Token(Token = "0x2001607")]
    public partial class Unlockable : global::System.IComparable<Unlockable>
    {
        [global::Cpp2ILInjected.Token(Token = "0x4006B0B")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x10")]
        public string categoryId;
        [global::Cpp2ILInjected.Token(Token = "0x4006B0C")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x18")]
        public string description;
        /// <summary>
        /// The primary sort key in CompareTo; lower values sort first.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006B0D")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x20")]
        public int displayPriority;
        [global::Cpp2ILInjected.Token(Token = "0x4006B0E")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x28")]
        public long startDate;
        [global::Cpp2ILInjected.Token(Token = "0x4006B0F")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x30")]
        public long expirationDate;
        [global::Cpp2ILInjected.Token(Token = "0x4006B10")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x38")]
        public long saleStartDate;
        [global::Cpp2ILInjected.Token(Token = "0x4006B11")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x40")]
        public long saleExpirationDate;
        [global::Cpp2ILInjected.Token(Token = "0x4006B12")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x48")]
        public string fileUrl;
        [global::Cpp2ILInjected.Token(Token = "0x4006B13")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x50")]
        public string gameId;
        /// <summary>
        /// Breaks ties in CompareTo when two entries have the same displayPriority.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006B14")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x58")]
        public long id;
        [global::Cpp2ILInjected.Token(Token = "0x4006B15")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x60")]
        public bool isSeasonal;
        [global::Cpp2ILInjected.Token(Token = "0x4006B16")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x68")]
        public string seasonalDescription;
        [global::Cpp2ILInjected.Token(Token = "0x4006B17")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x70")]
        public string seasonalColor;
        /// <summary>
        /// The field that IsUnlockableEmpty tests, ignoring case. "EMPTY" or "random" count as
        /// placeholders; null or any other text does not.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006B18")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x78")]
        public string name;
        [global::Cpp2ILInjected.Token(Token = "0x4006B19")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x80")]
        public bool onSale;
        [global::Cpp2ILInjected.Token(Token = "0x4006B1A")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x88")]
        public string type;
        [global::Cpp2ILInjected.Token(Token = "0x4006B1B")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x90")]
        public string hash;
        [global::Cpp2ILInjected.Token(Token = "0x4006B1C")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x98")]
        public bool isRight;
        [global::Cpp2ILInjected.Token(Token = "0x4006B1D")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xA0")]
        public long linkedUnlockable;
        [global::Cpp2ILInjected.Token(Token = "0x4006B1E")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xA8")]
        public bool giftable;
        [global::Cpp2ILInjected.Token(Token = "0x4006B1F")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xA9")]
        public bool overBlink;
        [global::Cpp2ILInjected.Token(Token = "0x4006B20")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xB0")]
        public string keywords;
        /// <summary>
        /// The source array for GetValidRecipes, where null is treated as no recipes.
        /// GetTrueRecipeIndexFromValidRecipes returns positions in this array.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006B21")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xB8")]
        public UnlockableRecipe[] recipes;
        [global::Cpp2ILInjected.Token(Token = "0x4006B22")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xC0")]
        public UnlockableRequirement[] requirements;
        [global::Cpp2ILInjected.Token(Token = "0x4006B23")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xC8")]
        public bool inClawMachine;
        [global::Cpp2ILInjected.Token(Token = "0x4006B24")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xD0")]
        public string[] tags;
        [global::Cpp2ILInjected.Token(Token = "0x4006B25")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xD8")]
        public string origin;
        [global::Cpp2ILInjected.Token(Token = "0x4006B26")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xE0")]
        public SpriteAssetDownloadable asset;
        [global::Cpp2ILInjected.Token(Token = "0x17001193")]
        public string UnlockableName
        {
            [global::Cpp2ILInjected.Token(Token = "0x6008158")]
            [global::Cpp2ILInjected.Address(RVA = "0x68DDA0", Offset = "0x68C9A0", Length = "0x8")]
            get
            {
                // Starts out null, because the backing field has no initializer. SetUnlockableName
                // sets it and keeps the name's original case.
                return unlockableName;
            }
        }
        [global::Cpp2ILInjected.Token(Token = "0x17001194")]
        public string[] NameSearchTargets
        {
            [global::Cpp2ILInjected.Token(Token = "0x6008159")]
            [global::Cpp2ILInjected.Address(RVA = "0xBFE1A0", Offset = "0xBFCDA0", Length = "0x91")]
            get
            {
                // While nameSearchTargets is null, each read gets a new empty array that is not
                // stored, so callers can loop over the result without a null check.
                return nameSearchTargets ?? new string[0];
            }
        }
        /// <summary>
        /// Each comma-separated piece is trimmed and lowercased with the invariant culture, and
        /// blank pieces are dropped: " Hat, RED ,,cap" gives hat, red, cap, and a null keywords
        /// gives an empty array. The result is stored in searchKeywords and returned unchanged on
        /// every later read, so keywords has to be set before the first read.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x17001195")]
        public string[] Keywords
        {
            [global::Cpp2ILInjected.Token(Token = "0x600815A")]
            [global::Cpp2ILInjected.Address(RVA = "0xBFE0F0", Offset = "0xBFCCF0", Length = "0xA6")]
            get
            {
                // The comma-separated keywords, read once.
                return searchKeywords ??= global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.Where(
                    global::System.Linq.Enumerable.Select((keywords ?? "").Split(','), keyword => keyword.Trim().ToLowerInvariant()), keyword => keyword.Length > 0));
            }
        }
        /// <summary>
        /// Kept apart from the public name field; IsUnlockableEmpty looks at name, not at this
        /// field.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006B27")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xE8")]
        private string unlockableName;
        [global::Cpp2ILInjected.Token(Token = "0x600815B")]
        [global::Cpp2ILInjected.Address(RVA = "0xBFE0D0", Offset = "0xBFCCD0", Length = "0x13")]
        public void SetUnlockableName(string name)
        {
            // The name is searched by its words.
            unlockableName = name;
            // Splits only on the space character and drops empty pieces, so "Red  Top Hat" gives
            // red, top, hat, while a tab stays inside a word. A null name gives an empty array,
            // while unlockableName stays null.
            nameSearchTargets = (name ?? "").ToLowerInvariant().Split(new[] { ' ' }, global::System.StringSplitOptions.RemoveEmptyEntries);
        }
        [global::Cpp2ILInjected.Token(Token = "0x4006B28")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xF0")]
        private string[] nameSearchTargets;
        /// <summary>
        /// The cache behind Keywords; it is null until that property is first read.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006B29")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0xF8")]
        private string[] searchKeywords;
        /// <summary>
        /// Whether this is one of the grid's placeholder entries (Empty, Random).
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x600815C")]
        [global::Cpp2ILInjected.Address(RVA = "0xBFE050", Offset = "0xBFCC50", Length = "0x7D")]
        public bool IsUnlockableEmpty()
        {
            // The grid's placeholder entries: none (Empty) and a random pick (Random).
            return string.Equals(name, "Empty", global::System.StringComparison.OrdinalIgnoreCase) || string.Equals(name, "Random", global::System.StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Stored as a plain int; GetUnlockableTier casts it to EUnlockableTier.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x4006B2A")]
        [global::Cpp2ILInjected.FieldOffset(Offset = "0x100")]
        public int tier;
        /// <summary>
        /// The cast does no range check: a tier with no matching member comes back as an enum value
        /// that holds that number, and no exception is thrown.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x600815D")]
        [global::Cpp2ILInjected.Address(RVA = "0xBFDEB0", Offset = "0xBFCAB0", Length = "0x45")]
        public Assets.Scripts.Objects.EUnlockableTier GetUnlockableTier()
        {
            return (Assets.Scripts.Objects.EUnlockableTier)tier;
        }
        /// <summary>
        /// Turns a position in the filtered list back into an index in recipes. For example, with
        /// recipes A(gems), B(coins) and C(coins), and validCurrencies set to coins, the valid list
        /// is B, C, so index 1 picks C and the method returns 2.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x600815E")]
        [global::Cpp2ILInjected.Address(RVA = "0xBFDD50", Offset = "0xBFC950", Length = "0x159")]
        public int GetTrueRecipeIndexFromValidRecipes(int buyingRecipeIndex, string[] validCurrencies)
        {
            // The filtered list is rebuilt on every call, so the index has to come from a list
            // filtered with the same validCurrencies.
            var valid = GetValidRecipes(validCurrencies);
            // An index outside the filtered list gives -1. If recipes is null, the filtered list
            // is empty, so -1 comes back before IndexOf is called. UnlockableRecipe defines no
            // Equals, so IndexOf matches by reference and returns the first position of that same
            // object.
            return buyingRecipeIndex >= 0 && buyingRecipeIndex < valid.Count ? global::System.Array.IndexOf(recipes, valid[buyingRecipeIndex]) : -1;
        }
        /// <summary>
        /// Returns a new list on each call, in the order of recipes. With a currency list given, a
        /// recipe is kept only if each of its costs names a listed currency; a recipe with null or
        /// no costs is kept, because TrueForAll over nothing is true. For example, with coins and
        /// gems allowed, a coins+gems recipe is kept and a coins+tickets recipe is dropped.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x600815F")]
        [global::Cpp2ILInjected.Address(RVA = "0xBFDF00", Offset = "0xBFCB00", Length = "0x148")]
        public global::System.Collections.Generic.List<UnlockableRecipe> GetValidRecipes(string[] validCurrencies)
        {
            // No currencies named: every recipe.
            var valid = new global::System.Collections.Generic.List<UnlockableRecipe>();
            // Array.IndexOf on strings matches exactly and case-sensitively, so "Coins" does not
            // match "coins".
            foreach (var recipe in recipes ?? new UnlockableRecipe[0])
                if (validCurrencies == null || validCurrencies.Length == 0 || global::System.Array.TrueForAll(recipe.recipeCosts ?? new UnlockableCost[0], cost => global::System.Array.IndexOf(validCurrencies, cost.currencyType) >= 0))
                    valid.Add(recipe);
            return valid;
        }
        /// <summary>
        /// Sets the sort order used when a list of unlockables is sorted: by display priority, then by id.
        /// </summary>
        [global::Cpp2ILInjected.Token(Token = "0x6008160")]
        [global::Cpp2ILInjected.Address(RVA = "0xBFDD00", Offset = "0xBFC900", Length = "0x4C")]
        public int CompareTo(Unlockable other)
        {
            // By display priority, then by id.
            if (other == null)
                return 1;
            // Sorts in ascending order: priority 1 comes before priority 2, and among equal
            // priorities id 3 comes before id 7. A null other makes this instance greater, so null
            // entries sort first.
            int priority = displayPriority.CompareTo(other.displayPriority);
            return priority != 0 ? priority : id.CompareTo(other.id);
        }
        [global::Cpp2ILInjected.Token(Token = "0x6008161")]
        [global::Cpp2ILInjected.Address(RVA = "0x5399C0", Offset = "0x5385C0", Length = "0x266")]
        public Unlockable()
        {
        }
    }
}
