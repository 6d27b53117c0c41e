
public static partial class Utils
{
    /// <summary>Where a log line goes: the game's console (the player log) or Unity's log.</summary>
    public enum LogTarget
    {
        Console,
        Unity
    }

    public static void Log(string message, LogTarget target = LogTarget.Unity)
    {
        if (target == LogTarget.Console)
            UnityEngine.Debug.Log("[Console] " + message);
        else
            UnityEngine.Debug.Log(message);
    }
}
