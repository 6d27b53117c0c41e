using UnityEngine;

namespace Handlers
{
    /// <summary>
    /// The game's logging: whether the server's logger is hooked in (it then keeps the logs), and
    /// the levels it keeps.
    /// </summary>
    public static class LogUtils
    {
        /// <summary>Whether the server's logger receives the client's logs.</summary>
        public static bool isHooked;

        /// <summary>The levels the server's logger keeps.</summary>
        public static LogType[] serverLogLevels = { LogType.Log, LogType.Warning, LogType.Error };

        public static string GetServerLogLevels() => string.Join(", ", serverLogLevels);

        public static void LogDebug(string message) => Debug.Log(message);
    }
}
