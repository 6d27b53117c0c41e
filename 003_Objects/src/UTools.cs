/// <summary>Network tool settings.</summary>
public static class UTools
{
    /// <summary>Why the network system pings (for its debug log).</summary>
    public enum PingType
    {
        LOGGED_IN,
        WAS_NEVER_LOGGED_IN
    }
}
