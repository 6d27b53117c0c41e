namespace Managers
{
    public partial class LocalizationManager
    {
        public static LocalizationManager instance => Ins;

        /// <summary>The key's text in the category (the "Category/Key" term), or the key when it has none.</summary>
        public string GetTranslatedString(string category, string key) =>
            GetEntry(string.IsNullOrEmpty(category) ? key : category + "/" + key, key);
    }
}
