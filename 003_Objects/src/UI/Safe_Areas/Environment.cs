using UnityEngine;

namespace UI.Safe_Areas
{
    /// <summary>The platform the game runs on, as the safe-area layouts ask it.</summary>
    public static class Environment
    {
        /// <summary>Whether the game runs on a phone or tablet.</summary>
        public static bool IsMobilePlatform() => Application.isMobilePlatform;
    }
}
