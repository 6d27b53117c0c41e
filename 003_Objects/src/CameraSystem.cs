using UnityEngine;

/// <summary>The scene's camera rig: the camera the UI and world are seen through.</summary>
public class CameraSystem : Singleton<CameraSystem>
{
    [SerializeField] private Camera viewCamera;

    /// <summary>The rig's camera; the main camera when none is set.</summary>
    public Camera Camera => viewCamera != null ? viewCamera : Camera.main;
}
