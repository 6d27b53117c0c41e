namespace Velnodex.Translation
{
    /// <summary>
    /// Shorthand for translating a key in place: "key".Loc() gives its text, or the key itself when
    /// it has no translation.
    /// </summary>
    public static class TranslationExtensions
    {
        public static string Loc(this string key) => Translate.Text(key, key);
    }
}
