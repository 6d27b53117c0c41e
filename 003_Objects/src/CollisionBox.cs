using UnityEngine;

/// <summary>
/// A box of the map: its centre, size and layer, and the mask of the layers it ignores (none at
/// first).
/// </summary>
public class CollisionBox
{
    public Vector2 center;

    public Vector2 size;

    /// <summary>The layer the box is on.</summary>
    public int layer;

    /// <summary>The mask of the layers whose colliders the box does not find.</summary>
    public int layersToIgnore;

    public CollisionBox(Vector2 center, Vector2 size, int layer)
    {
        this.center = center;
        this.size = size;
        this.layer = layer;
    }

    /// <summary>The mask of the layers whose colliders the box finds.</summary>
    public int LayersToFind => ~layersToIgnore;

    /// <summary>Whether a point lies in the box.</summary>
    public bool Contains(Vector2 point) =>
        Mathf.Abs(point.x - center.x) <= size.x / 2f && Mathf.Abs(point.y - center.y) <= size.y / 2f;
}
