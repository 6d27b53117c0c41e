/*
 * Holds one raycast's result: whether it hit, the point, the angle, and dst.
 */
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour;

internal struct RaycastInfo
{
    public bool hit;

    public Vector3 point;

    public float angle;

    public float dst;
}
