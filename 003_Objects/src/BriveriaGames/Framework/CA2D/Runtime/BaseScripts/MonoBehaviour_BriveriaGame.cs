using UnityEngine;

namespace BriveriaGames.Framework.CA2D.Runtime.BaseScripts
{
    /// <summary>The framework's behaviours' base: its log of errors.</summary>
    public class MonoBehaviour_BriveriaGame : MonoBehaviour
    {
        /// <summary>Writes the error to the log.</summary>
        public static void StaticDebugLogError(string message) => Debug.LogError(message);
    }
}
