using UnityEngine;

public static class BoundsExtensions
{
    /// <summary>
    /// Whether the bounds, with their width laid around the origins (from left origin minus half the width
    /// to right origin plus half the width), stay within min.x to max.x.
    /// </summary>
    public static bool IsFullyContainedAroundOriginX2D(this Bounds bounds, float leftOriginX, float rightOriginX, Vector3 min, Vector3 max) =>
        leftOriginX - bounds.extents.x >= min.x && rightOriginX + bounds.extents.x <= max.x;
}
