using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The game's log, each line tagged with what it is about.</summary>
    public static class NetworkLogger
    {
        public static void Log(string message, EDebugType type = EDebugType.COMPONENTS) => Debug.Log($"[{type}] {message}");

        public static void LogError(string message, EDebugType type = EDebugType.COMPONENTS) => Debug.LogError($"[{type}] {message}");

        /// <summary>Whether the condition holds; the message is logged as an error when it doesn't.</summary>
        public static bool Validate(bool condition, string message, EDebugType type)
        {
            if (!condition) LogError(message, type);
            return condition;
        }
    }
}
