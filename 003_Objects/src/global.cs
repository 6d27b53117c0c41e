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
}
