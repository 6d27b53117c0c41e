using UnityEngine;

/// <summary>
/// Layer masks the sprite buttons test the mouse against: one for buttons on the UI layer (21), one for
/// buttons in the world.
/// </summary>
public static class global
{
    public static int mouseTriggerUILayerMask1 = 1 << 21;

    public static int mouseTriggerLayerMask1 = Physics2D.DefaultRaycastLayers;
}
