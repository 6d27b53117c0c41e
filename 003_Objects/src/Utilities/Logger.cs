using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Writes the game's info and error lines to the engine's log.
    /// </summary>
    public static class Logger
    {
        public static void Info(string message) => Debug.Log(message);

        public static void Error(string message) => Debug.LogError(message);
    }
}
