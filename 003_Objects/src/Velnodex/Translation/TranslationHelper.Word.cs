/*
 * Reads and writes the shown text through the helper's text components. A read prefers
 * TextMPObject, then TextObject, gives null when neither exists and never consults Text3DObject. A
 * write goes to every component present.
 */
namespace Velnodex.Translation
{
    public partial class TranslationHelper
    {
        /// <summary>The text shown, as it is shown (already translated).</summary>
        public string word
        {
            get => TextMPObject != null ? TextMPObject.text : TextObject != null ? TextObject.text : null;
            set
            {
                if (TextMPObject != null)
                    TextMPObject.text = value;
                if (TextObject != null)
                    TextObject.text = value;
                if (Text3DObject != null)
                    Text3DObject.text = value;
            }
        }
    }
}
