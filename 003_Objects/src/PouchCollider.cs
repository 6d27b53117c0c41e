using UnityEngine;

/// <summary>
/// Marks the pouch's collider: what the bills dropped in the pouch touch.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class PouchCollider : MonoBehaviour
{
}
