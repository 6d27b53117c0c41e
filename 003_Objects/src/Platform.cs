using UnityEngine;

/// <summary>
/// The builds the game ships as.
/// </summary>
public static class Platform
{
    /// <summary>
    /// The "I Spy" build.
    /// </summary>
    public static class ISpyGame
    {
        public const string ProductName = "ISpyGame";

        /// <summary>True when the game runs as this build.</summary>
        public static bool IsCurrentPlatform() => Application.productName == ProductName;
    }
}
