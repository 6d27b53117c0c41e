using Managers;

namespace Handlers
{
    /// <summary>
    /// The text of a key in the current language, or the fallback text when it has none.
    /// </summary>
    public static partial class LocalizationHandler
    {
        public static string Localize(string key, string fallback = null)
        {
            TranslationController.Instance.TryFindText(key, out string text, fallback);
            return text;
        }
    }
}
