using UnityEngine;

/// <summary>A port's collider: where an object leaving it stands, just outside its bounds.</summary>
[RequireComponent(typeof(Collider2D))]
public class ColliderPointHolder : MonoBehaviour
{
    /// <summary>
    /// The point of the collider's bounds nearest to the object, pushed out by the distance away
    /// from the collider's centre.
    /// </summary>
    public Vector3 GetColliderBoundPoint(GameObject target, float distance)
    {
        Bounds bounds = GetComponent<Collider2D>().bounds;
        Vector3 position = target.transform.position;
        Vector3 nearest = bounds.ClosestPoint(position);
        Vector3 outward = nearest - bounds.center;
        outward.z = 0f;
        if (outward == Vector3.zero)
            outward = Vector3.right;
        Vector3 point = nearest + outward.normalized * distance;
        point.z = position.z;
        return point;
    }
}
