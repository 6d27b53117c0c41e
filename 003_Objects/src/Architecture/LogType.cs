namespace Architecture
{
    /// <summary>The subject a log line is filed under.</summary>
    public enum LogType
    {
        General,
        Level,
        Input,
        Audio
    }
}
