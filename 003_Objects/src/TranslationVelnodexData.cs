using System.Collections.Generic;
using Velnodex.Translation;

/// <summary>
/// The translations running now, by language ISO code.
/// </summary>
public static class TranslationVelnodexData
{
    /// <summary>
    /// A translation running: its language.
    /// </summary>
    public class RunningTranslation
    {
        public LanguageObject languageData;
    }

    public static readonly Dictionary<string, RunningTranslation> CurrentlyRunningTranslations = new Dictionary<string, RunningTranslation>();
}
