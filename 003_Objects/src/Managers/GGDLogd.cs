using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The game's log, tagged so its lines stand out.
    /// </summary>
    public class GGDLogd
    {
        public static readonly GGDLogd I = new();

        public void Log(string message) => Debug.Log("[GGD] " + message);
        public void LogWarning(string message) => Debug.LogWarning("[GGD] " + message);
    }
}
