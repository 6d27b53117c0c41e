/*
 * Holds the settings for building a navigation mesh: start positions, step size, generation
 * method, path radius, an extra offset and whether doors count.
 */
using UnityEngine;

public class NavMeshEditorData : RaldeTra
{
    public Vector3[] startPositions;
    public bool takeDoorsIntoAccount;
    public float stepSizes;

    public NavMeshGenerator.EGenerationMethod method;
    [Tooltip("This is the radius used to build points to create the web of paths. If you encounter some problems near angles where AIs goes too much through walls, here you have the tweak")]
    public float pathRadius;
    public Vector2 additionalOffset;
}
