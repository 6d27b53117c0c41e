/*
 * Sends each message to Unity's console, marked with a fixed tag.
 */
using UnityEngine;

namespace SharedContent
{
    /// <summary>The debug menu's log.</summary>
    public static class SDebug
    {
        /// <summary>
        /// The bracketed tag sets these lines apart from other log output.
        /// </summary>
        public static void Log(string message) => Debug.Log($"[SRDebug] {message}");
    }
}
