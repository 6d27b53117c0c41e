namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>
    /// The game's texts by sheet and key (the term "sheet/key" of the localisation), with {0},
    /// {1}... replaced by the values given.
    /// </summary>
    public static class TextManager
    {
        private static string Term(string sheet, string key) => sheet + "/" + key;

        /// <summary>Whether the sheet has a text for the key.</summary>
        public static bool Exists(string sheet, string key)
        {
            string term = Term(sheet, key);
            return Localization.Get(term) != term;
        }

        public static string GetText(string sheet, string key, params string[] values) =>
            string.Format(Localization.Get(Term(sheet, key)), values);
    }
}
