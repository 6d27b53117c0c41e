using UnityEngine;

/// <summary>Angle helpers of the ring and crank panels.</summary>
public static class CustomMath
{
    /// <summary>The angle brought into the turn that starts at min ([min, min + 360)).</summary>
    public static float NormalizeAngle(float angle, float min) => Mathf.Repeat(angle - min, 360f) + min;

    /// <summary>The angle (degrees) whose sine is the drag's value in hundredths, the value kept within -100..100.</summary>
    public static float InverseSinAngle(float value) => Mathf.Asin(Mathf.Clamp(value / 100f, -1f, 1f)) * Mathf.Rad2Deg;
}
