using System.Collections;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel's rects as its hand-held tools use them: the panel's own rect and size, the cameras'
/// rects the pointer can be over (and which one it is over), and a tool held in a box around the
/// pointer while the button is down.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>A camera the panel is seen through, and its rect in the viewport (the whole of it).</summary>
    public class RectCanvas
    {
        public Camera cam;
        public Rect localCameraRect;
    }

    public partial class DraggableItem
    {
        /// <summary>Where the item rests (it goes back there when let go).</summary>
        public Vector3 OriginalPosition;
    }

    private RectCanvas[] rectCanvases;
    private Vector2? capturedStartSize;
    private RectTransform handledItem;

    /// <summary>Which held place the tool was taken in (the hovered rect's index, -1 for none).</summary>
    protected int originalHeld = -1;

    /// <summary>Whether the player's move is the solution (checked when the task's end is reached).</summary>
    protected bool isSolution = true;

    protected RectTransform parentPanel => (RectTransform)transform;

    /// <summary>The panel's size when it was first measured.</summary>
    protected Vector2 startSize => capturedStartSize ??= parentPanel.rect.size;

    /// <summary>The cameras of the panel's canvases (the main camera for an overlay canvas), with their viewport rects.</summary>
    protected RectCanvas[] RectCanvases
    {
        get
        {
            if (rectCanvases == null)
            {
                Canvas[] canvases = GetComponentsInParent<Canvas>(true);
                rectCanvases = new RectCanvas[canvases.Length];
                for (int i = 0; i < canvases.Length; i++)
                {
                    Camera cam = canvases[i].worldCamera != null ? canvases[i].worldCamera : Camera.main;
                    rectCanvases[i] = new RectCanvas { cam = cam, localCameraRect = new Rect(0f, 0f, 1f, 1f) };
                }
            }
            return rectCanvases;
        }
    }

    /// <summary>The index of the rect the pointer is over; -1 when it is over none.</summary>
    protected int hoverRectIndex
    {
        get
        {
            RectCanvas[] canvases = RectCanvases;
            for (int i = 0; i < canvases.Length; i++)
            {
                if (canvases[i].cam != null && canvases[i].localCameraRect.Contains(canvases[i].cam.ScreenToViewportPoint(Input.mousePosition)))
                    return i;
            }
            return -1;
        }
    }

    /// <summary>Whether a tool is held (taken with RectangleHandle, the button still down).</summary>
    protected bool beingHeld => handledItem != null;

    /// <summary>
    /// The player takes the tool: while the button is down it follows the pointer, kept within the
    /// box (width by height) around the target, moving at most maxSpeed a frame (smoothed by the
    /// factor), shown at the held scale; let go, it goes back to its size.
    /// </summary>
    protected void RectangleHandle(RectTransform item, RectTransform panel, Transform target, float width, float height, float smoothing, float maxSpeed, float heldScale)
    {
        handledItem = item;
        StartCoroutine(CRectangleHandle(item, panel, target, width, height, smoothing, maxSpeed, heldScale));
    }

    private IEnumerator CRectangleHandle(RectTransform item, RectTransform panel, Transform target, float width, float height, float smoothing, float maxSpeed, float heldScale)
    {
        Vector3 restScale = item.localScale;
        item.localScale = restScale * heldScale;
        Transform space = item.parent != null ? item.parent : panel;
        Camera cam = RectCanvases.Length > 0 ? RectCanvases[0].cam : Camera.main;
        while (Input.GetMouseButton(0) && item != null)
        {
            Vector3 pointer = cam != null ? cam.ScreenToWorldPoint(Input.mousePosition) : Input.mousePosition;
            Vector3 local = space.InverseTransformPoint(pointer);
            Vector3 center = space.InverseTransformPoint(target.position);
            local.x = Mathf.Clamp(local.x, center.x - width, center.x + width);
            local.y = Mathf.Clamp(local.y, center.y - height, center.y + height);
            local.z = item.localPosition.z;
            Vector3 step = Vector3.Lerp(item.localPosition, local, 1f - smoothing);
            item.localPosition = Vector3.MoveTowards(item.localPosition, step, maxSpeed);
            yield return null;
        }
        if (item != null)
            item.localScale = restScale;
        handledItem = null;
    }
}
