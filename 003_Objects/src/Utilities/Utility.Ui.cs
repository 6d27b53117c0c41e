using UnityEngine;
using UnityEngine.UI;

namespace Utilities
{
    public static partial class Utility
    {
        /// <summary>A world point's screen point, in the canvas's units (the scaler's canvas scale taken out).</summary>
        public static Vector2 WorldToUi(Vector2 worldPoint, Camera camera, CanvasScaler scaler)
        {
            Vector2 screen = WorldToUi(worldPoint, camera);
            Canvas canvas = scaler != null ? scaler.GetComponent<Canvas>() : null;
            float scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
            return screen / scale;
        }

        /// <summary>A screen point in the canvas's units.</summary>
        public static Vector2 WorldToUi(Vector2 screenPoint, Canvas canvas)
        {
            float scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
            return screenPoint / scale;
        }

        /// <summary>A world point's screen point through the camera (the point itself without one).</summary>
        public static Vector2 WorldToUi(Vector2 worldPoint, Camera camera) =>
            camera != null ? (Vector2)camera.WorldToScreenPoint(worldPoint) : worldPoint;

        /// <summary>The middle part of a stage id ("world_stage_point" gives "stage"); the id itself when it has fewer than three parts.</summary>
        public static string ExtractMedianFromStageId(string stageId)
        {
            if (string.IsNullOrEmpty(stageId)) return string.Empty;
            string[] parts = stageId.Split('_', '-');
            return parts.Length >= 3 ? parts[parts.Length / 2] : stageId;
        }
    }
}
