namespace Barebones
{
    /// <summary>
    /// The separators of the comma separated values the roles send.
    /// </summary>
    public static class Utils
    {
        public const string COMMA = ",";
        public const char COMMAVALUES_SEPARATOR = ',';
    }
}
