using UnityEngine;

/// <summary>
/// The builds the game ships as.
/// </summary>
public static class Platform
{
    /// <summary>The mobile "I Spy" build, by name.</summary>
    public const string ISpyMobile = "ISpyMobile";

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
