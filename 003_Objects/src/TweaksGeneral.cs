using UnityEngine;

/// <summary>
/// General look settings: the fill of a normal main-menu button.
/// </summary>
public static class TweaksGeneral
{
    public static Color PlayMakerColor = Color.white;
}
