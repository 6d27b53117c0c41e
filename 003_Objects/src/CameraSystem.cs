using UnityEngine;

/// <summary>The scene's camera rig: the camera the UI and world are seen through.</summary>
public class CameraSystem : Singleton<CameraSystem>
{
    [SerializeField] private Camera viewCamera;

    /// <summary>The rig's camera; the main camera when none is set.</summary>
    public Camera Camera => viewCamera != null ? viewCamera : Camera.main;

    [SerializeField] private RectTransform resizableRect;

    /// <summary>The rect that covers the screen and is resized with it: the one set, else the first canvas's.</summary>
    public RectTransform ResizableRectTransform
    {
        get
        {
            if (resizableRect == null)
            {
                Canvas canvas = FindObjectOfType<Canvas>();
                if (canvas != null) resizableRect = canvas.transform as RectTransform;
            }
            return resizableRect;
        }
    }
}
