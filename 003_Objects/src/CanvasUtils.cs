using UnityEngine;

/// <summary>Conversions between screen, canvas and local UI spaces.</summary>
public static class CanvasUtils
{
    /// <summary>The pointer (mouse) position in canvas units (screen pixels over the main canvas's scale).</summary>
    public static Vector3 GetPointerPositionDeltaCanvasSpace()
    {
        Canvas canvas = MainCanvas.Instance.Canvas;
        float scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
        return Input.mousePosition / scale;
    }

    /// <summary>A canvas point as a local point of the parent rect, shifted by the offset and turned by the rotation.</summary>
    public static Vector2 CanvasPointToParentLocalPoint(Vector2 canvasPoint, Vector2 offset, Quaternion rotation, Canvas canvas, RectTransform parent)
    {
        float scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
        Camera camera = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, canvasPoint * scale, camera, out Vector2 local);
        return (Vector2)(AsRotation(rotation) * (local + offset));
    }

    /// <summary>
    /// A vector of the parent's space in the local space of a child placed at the position, turned by the
    /// rotation and scaled by the scale, with its pivot at pivot - anchor; default values leave the vector as it is.
    /// </summary>
    public static Vector3 ParentLocalVectorToLocalVector(Vector2 localPosition, Vector2 parentVector, Quaternion rotation, Vector3 scale, Vector2 pivot, Vector2 anchor)
    {
        Vector2 vector = (Vector2)(Quaternion.Inverse(AsRotation(rotation)) * (parentVector - localPosition - (pivot - anchor)));
        return new Vector2(scale.x != 0f ? vector.x / scale.x : vector.x, scale.y != 0f ? vector.y / scale.y : vector.y);
    }

    /// <summary>The rotation, with an unset (all zero) one taken as no rotation.</summary>
    private static Quaternion AsRotation(Quaternion rotation) => rotation.x == 0f && rotation.y == 0f && rotation.z == 0f && rotation.w == 0f ? Quaternion.identity : rotation;
}
