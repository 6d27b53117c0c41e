namespace Objects
{
    public partial class Language
    {
        /// <summary>The text of the key in the current language (the key itself when it has none).</summary>
        public static string Get(string key) => Managers.LocalizationManager.Localize(key);
    }
}
