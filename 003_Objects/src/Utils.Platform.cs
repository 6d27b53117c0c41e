using UnityEngine;

public static partial class Utils
{
    /// <summary>The platform the game runs on.</summary>
    public static RuntimePlatform GetPlatform() => Application.platform;
}
