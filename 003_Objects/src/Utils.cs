/// <summary>
/// The game's small shared helpers.
/// </summary>
public static partial class Utils
{
    /// <summary>
    /// The game's log, sorted by what a message is about; it writes through Unity's log with that tag.
    /// </summary>
    public static class Debug
    {
        public enum LogTypes
        {
            AudioManager,
            Download,
            Image,
            Package,
            PreviewDownloader
        }

        public static void Log(string message, LogTypes type)
        {
            UnityEngine.Debug.Log("[" + type + "] " + message);
        }

        public static void LogWarning(string message, LogTypes type)
        {
            UnityEngine.Debug.LogWarning("[" + type + "] " + message);
        }

        public static void LogError(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
