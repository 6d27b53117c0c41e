namespace Managers
{
    /// <summary>
    /// Finds the translation of a text key in the current language.
    /// </summary>
    public class TranslationController
    {
        public static TranslationController Instance { get; } = new TranslationController();

        /// <summary>The image of that name in the current language (from the images folder); null when there is none.</summary>
        public UnityEngine.Sprite GetImage(string imageName) => UnityEngine.Resources.Load<UnityEngine.Sprite>("Images/" + imageName);

        /// <summary>
        /// The key's translation; when the language has none, the fallback text and false.
        /// </summary>
        public bool TryFindText(string key, out string text, string fallback = null)
        {
            var translation = I2.Loc.LocalizationManager.GetTranslation(key);
            var found = !string.IsNullOrEmpty(translation) && translation != key;
            text = found ? translation : fallback ?? key;
            return found;
        }
    }
}
