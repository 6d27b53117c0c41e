using UnityEngine;

/// <summary>The screen's safe area (the part not under notches or rounded corners).</summary>
public static class SafeAreaUtility
{
    /// <summary>The safe area's height over the screen's: 1 where the whole screen is safe.</summary>
    public static float ScaleFactor => Screen.height > 0 ? Screen.safeArea.height / Screen.height : 1f;
}
