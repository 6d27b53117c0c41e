using UnityEngine;

/// <summary>Something a ray can reach: it hears the ray come onto it.</summary>
public interface IGotRaycast
{
    /// <summary>The ray cast through the camera came onto it.</summary>
    void OnRaycastEnter(Camera camera, Raycast hit);
}
