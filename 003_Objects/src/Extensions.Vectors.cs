using UnityEngine;

/// <summary>Vector helpers.</summary>
public static partial class Extensions
{
    /// <summary>The vector's x and y.</summary>
    public static Vector2 ToVector2(this Vector3 vector) => new Vector2(vector.x, vector.y);
}
