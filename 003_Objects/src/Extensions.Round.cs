using UnityEngine;

/// <summary>Rounding helpers of the task panels' layouts.</summary>
public static partial class Extensions
{
    /// <summary>The value rounded to the nearest multiple of the precision (whole numbers by default).</summary>
    public static float ForceRound(this float value, float precision = 1f) => Mathf.Round(value / precision) * precision;

    /// <summary>The vector on the panel's plane: its z set to zero.</summary>
    public static Vector3 Flattern(this Vector3 vector) => new Vector3(vector.x, vector.y, 0f);
}
