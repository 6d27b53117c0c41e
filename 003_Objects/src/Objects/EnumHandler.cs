using System;
using System.Collections.Generic;

namespace Objects
{
    /// <summary>
    /// Finds a language in the language list; a language the list lacks gives the first one,
    /// American English.
    /// </summary>
    public static class EnumHandler
    {
        public static KeyValuePair<ELanguages, int> FindIndex(ELanguages language, List<Language> languages)
        {
            int index = languages.FindIndex(l => Enum.TryParse(l.id, out ELanguages id) && id == language);
            return index < 0 ? new(ELanguages.EnglishAmerican, 0) : new(language, index);
        }
    }
}
