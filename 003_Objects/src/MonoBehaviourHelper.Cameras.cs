using UnityEngine;

/// <summary>
/// The camera's parts the map features use: its event mask, its centre and size, and the game's
/// fixed references.
/// </summary>
public static partial class MonoBehaviourHelper
{
    public partial class Cameras
    {
        /// <summary>
        /// The layers whose objects get mouse events from the scene's camera (all layers when
        /// there is no camera).
        /// </summary>
        public int eventMask
        {
            get => VisualsCamera != null ? VisualsCamera.eventMask : -1;
            set
            {
                if (VisualsCamera != null)
                    VisualsCamera.eventMask = value;
            }
        }

        /// <summary>The point of the map at the centre of the view (at depth 0).</summary>
        public Vector3 WorldCenter()
        {
            if (VisualsCamera == null)
                return Vector3.zero;
            Vector3 position = VisualsCamera.transform.position;
            return new Vector3(position.x, position.y, 0f);
        }

        /// <summary>
        /// The camera's zoom as a size in hundredths of a world unit: its orthographic size (half
        /// the view's height) times 100, so zooming out makes it larger.
        /// </summary>
        public float Size() => VisualsCamera != null ? VisualsCamera.orthographicSize * 100f : 0f;
    }

    /// <summary>The game's fixed references (its layers).</summary>
    public static ManagementRef.References GetManagers() => ManagementRef.Refs;
}
