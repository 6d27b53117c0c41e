/*
 * Collects the SeeThroughMesh components on this object and its active children once, in Awake.
 */
using UnityEngine;

public class SeeThroughMeshHandler : MonoBehaviour
{
    private SeeThroughMesh[] meshes;

    private void Awake()
    {
        meshes = GetComponentsInChildren<SeeThroughMesh>();
    }

    private void Update()
    {
        if (meshes == null || meshes.Length == 0)
        {
            return;
        }
    }
}
