using UnityEngine;

/// <summary>
/// A UI rect's collider: the collider under it that stands for it.
/// </summary>
public class RectCollider : MonoBehaviour
{
    public Collider2D GetUICollider() => GetComponentInChildren<Collider2D>(true);
}
