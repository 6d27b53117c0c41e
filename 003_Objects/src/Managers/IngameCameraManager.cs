using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The in-game cameras: the main camera's zoom and the minimap's view.
    /// </summary>
    public class IngameCameraManager
    {
        public static IngameCameraManager Instance { get; } = new IngameCameraManager();

        public MiniMapView MiniMap { get; } = new MiniMapView();

        /// <summary>The size the main camera zooms to.</summary>
        public float TargetOrthographicSize { get; private set; } = 5f;

        public void SmoothZoomCamera(float orthographicSize)
        {
            TargetOrthographicSize = orthographicSize;
            var camera = Camera.main;
            if (camera != null) camera.orthographicSize = orthographicSize;
        }
    }

    /// <summary>
    /// The minimap's view: how much of the map it shows.
    /// </summary>
    public class MiniMapView
    {
        public Vector2 ViewSize { get; private set; } = new Vector2(6f, 6f);

        public void SetViewSize(Vector2 size) => ViewSize = size;
    }
}
