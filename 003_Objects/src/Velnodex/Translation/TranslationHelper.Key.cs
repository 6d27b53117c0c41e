namespace Velnodex.Translation
{
    /// <summary>
    /// The label's key and categories as a settings text changes them, and its refresh.
    /// </summary>
    public partial class TranslationHelper
    {
        /// <summary>The categories the key is looked up in.</summary>
        public string[] Categories = new string[0];

        /// <summary>The translation key shown (TranslateKey).</summary>
        public string Key
        {
            get => TranslateKey;
            set => TranslateKey = value;
        }

        /// <summary>
        /// Writes the key's text in the player's language into the label; unless forced, only when
        /// the label is due for a refresh.
        /// </summary>
        public void UpdateTranslation(bool force)
        {
            if (!force && Changed)
                return;
            string text = Localization.Get(TranslateKey);
            if (TextMPObject != null) TextMPObject.text = text;
            if (TextObject != null) TextObject.text = text;
            if (Text3DObject != null) Text3DObject.text = text;
            Changed = true;
        }
    }
}
