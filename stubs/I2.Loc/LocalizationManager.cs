// Stand-in for I2 Localization: no translation data is on this machine, so a term answers with
// its own name.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTranslation(string Term) => Term;
        public static string GetTermTranslation(string Term) => GetTranslation(Term);
        // Whether any translation source is loaded: none is here.
        public static bool HasData() => false;
    }
}
