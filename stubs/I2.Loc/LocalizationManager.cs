// Stand-in for I2 Localization: no translation data is on this machine, so a term answers with
// its own name.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTranslation(string Term) => Term;
        public static string GetTermTranslation(string Term) => GetTranslation(Term);
        // With parameters, each {[i]} of the text (here the term itself) takes the i-th parameter.
        public static string GetTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreRTLnumbers, bool applyParameters, UnityEngine.GameObject localParametersRoot, string overrideLanguage, string[] parameters)
        {
            string text = GetTranslation(Term);
            if (applyParameters && parameters != null)
                for (int i = 0; i < parameters.Length; i++)
                    text = text.Replace("{[" + i + "]}", parameters[i]);
            return text;
        }
        // Whether any translation source is loaded: none is here.
        public static bool HasData() => false;
    }
}
