namespace Objects
{
    /// <summary>
    /// The locale code (as devices report it) of each of the game's languages.
    /// </summary>
    public static class Enumerator
    {
        public static string ConvertLocaleIso(ELanguages language) => language switch
        {
            ELanguages.French => "fr",
            ELanguages.FrenchCanadian => "fr-ca",
            ELanguages.Spanish => "es-es",
            ELanguages.SpanishMexican => "es-mx",
            _ => "en-us"
        };
    }
}
