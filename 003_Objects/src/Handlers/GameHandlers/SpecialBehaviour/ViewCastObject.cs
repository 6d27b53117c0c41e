/*
 * Groups a vertex point with its cast angle, an integer hits tally and a cast id.
 */
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour;

internal struct ViewCastObject
{
    public Vector3 vertexPoint;

    public float castAngle;

    public int hits;

    public int castId;
}
