using UnityEngine;

/// <summary>Vector helpers.</summary>
public static partial class Extensions
{
    /// <summary>The vector's x and y.</summary>
    public static Vector2 ToVector2(this Vector3 vector) => new Vector2(vector.x, vector.y);
}

/// <summary>Grid helpers.</summary>
public static partial class Extensions
{
    /// <summary>The tile (grid cell) the point lies on.</summary>
    public static Vector2Int ToTile(this Vector3 point) => new Vector2Int(Mathf.FloorToInt(point.x), Mathf.FloorToInt(point.y));
}
