using System.Collections;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The one-tool panels (a cone, a brush): the panel's draggable item set up from its children, picked
/// up by a point of it and let go back to its place, held by the gamepad's cursor, and the canvas
/// the pointer is measured against.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The rect of the root canvas the panel is drawn in (the panel's own rect without one).</summary>
    protected RectTransform canvasRect
    {
        get
        {
            Canvas root = canvas != null ? canvas.rootCanvas : GetComponentInParent<Canvas>()?.rootCanvas;
            return root != null ? (RectTransform)root.transform : parentPanel;
        }
    }

    /// <summary>The panel's draggable item (the first under it), not held; null when the panel has none.</summary>
    protected DraggableItem SetupDraggableItem()
    {
        DraggableItem item = GetComponentInChildren<DraggableItem>(true);
        if (item != null)
        {
            item.StopDragging(false);
            item.heldByGamepad = false;
        }
        return item;
    }

    /// <summary>Picks the item up, held by the given point of it (where the pointer took it without one).</summary>
    protected void PickItem(DraggableItem item, Transform centerOfItem = null)
    {
        if (item == null)
            return;
        item.GrabItem(true);
        item.FollowMouse = true;
        if (centerOfItem != null)
            item.HoldAt(centerOfItem);
    }

    /// <summary>Lets go of the item; the object (when given) goes back to the position, under the parent when one is given.</summary>
    protected void ReleaseItem(DraggableItem item, Transform obj, Vector3 startPosition, RectTransform overrideParent = null)
    {
        if (item != null)
        {
            item.StopDragging(false);
            item.heldByGamepad = false;
        }
        if (obj == null)
            return;
        if (overrideParent != null)
            obj.SetParent(overrideParent, true);
        obj.position = startPosition;
    }

    /// <summary>From the next frame the gamepad's cursor holds the items, each by its pivot.</summary>
    protected IEnumerator AttachItems(params DraggableItem[] items)
    {
        yield return null;
        foreach (DraggableItem item in items)
        {
            if (item == null)
                continue;
            item.heldByGamepad = true;
            item.GrabItem(false);
            item.FollowMouse = true;
            item.HoldAt(item.RectTransform);
        }
    }

    /// <summary>Keeps the gamepad's cursor (at the screen share given) within the area on screen.</summary>
    protected void MoveGamepadCursorBetweenItems(RectTransform area, Vector2 screenPosition)
    {
        if (gamepadCursor == null || area == null)
            return;
        Vector3[] corners = new Vector3[4];
        area.GetWorldCorners(corners);
        Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
        Vector2 min = RectTransformUtility.WorldToScreenPoint(cam, corners[0]);
        Vector2 max = RectTransformUtility.WorldToScreenPoint(cam, corners[2]);
        Vector2 screen = new Vector2(screenPosition.x * Screen.width, screenPosition.y * Screen.height);
        Vector2 kept = new Vector2(Mathf.Clamp(screen.x, min.x, max.x), Mathf.Clamp(screen.y, min.y, max.y));
        if (kept != screen)
            gamepadCursor.SetPosition(kept);
    }

    /// <summary>Whether the panel's buttons take input (while its game is played).</summary>
    protected void ChangeTaskPanel(bool playing)
    {
        if (buttonCanvasGroup != null)
        {
            buttonCanvasGroup.interactable = playing;
            buttonCanvasGroup.blocksRaycasts = playing;
        }
    }

    public partial class DraggableItem
    {
        /// <summary>The pointer holds the item by that point of it from now on.</summary>
        public void HoldAt(Transform point)
        {
            if (heldItem != null && point != null)
                grabOffset = heldItem.position - point.position;
        }

        /// <summary>The physics step: an item that follows the pointer keeps up with it.</summary>
        public void FixedUpdate()
        {
            if (FollowMouse) DragItem();
        }
    }
}
