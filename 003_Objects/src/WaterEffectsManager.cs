using UnityEngine;

/// <summary>The water of the map: whether walkers leave splash trails, and where the water's mesh lies.</summary>
public class WaterEffectsManager : Singleton<WaterEffectsManager>
{
    [SerializeField] private bool trailsOn = true;
    [SerializeField] private Renderer waterMesh;

    /// <summary>Whether walking through the water shows splashes.</summary>
    public bool TrailsOn
    {
        get => trailsOn;
        set => trailsOn = value;
    }

    /// <summary>The world bounds of the water's mesh; empty when the map has no water mesh.</summary>
    public Bounds WaterMeshBounds => waterMesh != null ? waterMesh.bounds : new Bounds();
}
