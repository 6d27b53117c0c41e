namespace Objects
{
    /// <summary>
    /// The languages a player's device can report; the locale search starts at Arabic, the first after the built-in ones.
    /// </summary>
    public enum EUserLanguage
    {
        Arabic
    }
}
