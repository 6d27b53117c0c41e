using UnityEngine;

/// <summary>Comparisons of floats.</summary>
public static class FloatExtensions
{
    /// <summary>Whether the value equals the other within the tolerance (float precision by default).</summary>
    public static bool IsAbout(this float value, float other, float tolerance = 0f) =>
        tolerance > 0f ? Mathf.Abs(value - other) <= tolerance : Mathf.Approximately(value, other);

    /// <summary>The values written one after another, separated by commas.</summary>
    public static string Join(this float[] values) => values == null ? string.Empty : string.Join(", ", values);
}
