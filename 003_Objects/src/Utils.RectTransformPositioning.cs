using UnityEngine;

public static partial class Utils
{
    /// <summary>Places in the UI's rects.</summary>
    public static class RectTransformPositioning
    {
        /// <summary>The cursor's screen point, as a point of the parent's canvas (the cursor's position for an overlay canvas).</summary>
        public static Vector3 GetMouseCanvasPos(RectTransform parent, RectTransform cursor)
        {
            if (cursor == null) return Input.mousePosition;
            Canvas canvas = parent != null ? parent.GetComponentInParent<Canvas>() : null;
            if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay) return cursor.position;
            Camera camera = canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            return camera != null ? (Vector3)RectTransformUtility.WorldToScreenPoint(camera, cursor.position) : cursor.position;
        }
    }
}
