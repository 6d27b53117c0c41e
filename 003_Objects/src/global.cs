using UnityEngine;

/// <summary>
/// Project-wide layer masks that mouse triggers test against: one for triggers on the UI layer, one
/// for those in the world. Both take every raycast layer until the game sets them.
/// </summary>
public static class global
{
    public static int mouseTriggerUILayerMask1 = Physics2D.DefaultRaycastLayers;
    public static int mouseTriggerLayerMask1 = Physics2D.DefaultRaycastLayers;

    /// <summary>The fill of a standard button, and of one the pointer is over.</summary>
    public static Color clrStandardButton = new Color(0.2f, 0.2f, 0.2f, 1f);
    public static Color clrStandardButtonActive = new Color(0.35f, 0.35f, 0.35f, 1f);

    /// <summary>The players' white, and the season tints of the blank cards.</summary>
    public static Color clrPlayerWhite = new Color(0.96f, 0.96f, 0.96f, 1f);
    public static Color clrWinterPeak = new Color(0.62f, 0.82f, 0.95f, 1f);
    public static Color clrSunsetGlow = new Color(0.98f, 0.6f, 0.36f, 1f);
    public static Color clrSummerSolstice = new Color(0.99f, 0.85f, 0.3f, 1f);
}
