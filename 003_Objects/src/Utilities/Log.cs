namespace Utilities
{
    /// <summary>
    /// The game's log: messages, warnings and errors go to the engine's console.
    /// </summary>
    public static class Log
    {
        public static void Debug(object message) => UnityEngine.Debug.Log(message);

        public static void Print(object message) => UnityEngine.Debug.Log(message);

        public static void LogMessage(object message) => UnityEngine.Debug.Log(message);

        public static void LogString(object message) => UnityEngine.Debug.Log(message);

        public static void LogWarning(object message) => UnityEngine.Debug.LogWarning(message);

        public static void PrintError(object message) => UnityEngine.Debug.LogError(message);

        /// <summary>
        /// An error the players should see; logged as an error on this client.
        /// </summary>
        public static void LogUIErrorMessageAllClients(object message) => UnityEngine.Debug.LogError(message);
    }
}
