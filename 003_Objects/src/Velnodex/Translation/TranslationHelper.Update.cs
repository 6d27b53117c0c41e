namespace Velnodex.Translation
{
    public partial class TranslationHelper
    {
        /// <summary>The label is shown again in the current language.</summary>
        public void UpdateTranslate() => Translate();
    }
}
