namespace Objects
{
    /// <summary>
    /// The game's languages, by index: the language list and the language files follow this order, American English first.
    /// </summary>
    public enum ELanguages
    {
        EnglishAmerican,
        French,
        FrenchCanadian,
        Spanish,
        SpanishMexican
    }
}
