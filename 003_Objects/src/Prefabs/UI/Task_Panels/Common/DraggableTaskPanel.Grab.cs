using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The sweeping panels' drag: items picked up and let go by the panel, the part of an item it was
/// grabbed by, and the per-frame run that keeps held items on the pointer.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The parts of an item it can be grabbed by: its centre, its corners and its sides.</summary>
    [Flags]
    public enum GrabZones
    {
        None = 0,
        Center = 1,
        TopLeft = 2,
        Top = 4,
        TopRight = 8,
        Right = 16,
        BottomRight = 32,
        Bottom = 64,
        BottomLeft = 128,
        Left = 256
    }

    /// <summary>
    /// Runs the items for a frame: each held item follows the pointer. With zones given, an item
    /// may only be held by those parts; one grabbed by another part is let go.
    /// </summary>
    protected void Do(DraggableItem[] items, GrabZones[] zones = null)
    {
        GrabZones allowed = zones == null || zones.Length == 0
            ? (GrabZones)~0
            : zones.Aggregate(GrabZones.None, (all, zone) => all | zone);
        foreach (DraggableItem item in items)
        {
            if (item == null || !item.isDragging)
                continue;
            if ((item.GetFocusedGrabZone() & allowed) == 0)
            {
                ReleaseObject(item);
                continue;
            }
            item.DragItem();
        }
    }

    /// <summary>Picks the item up where the pointer holds it (to the front when asked).</summary>
    protected void PickUpObject(DraggableItem item, bool bringToFront = true) => item?.GrabAtPointer(bringToFront);

    /// <summary>Lets go of the item where it is.</summary>
    protected void ReleaseObject(DraggableItem item) => item?.LetGo();

    /// <summary>Seconds a dragged object takes to glide to a new place.</summary>
    private const float MoveDragTime = 0.2f;

    /// <summary>Whether the panel's task runs: the panel is open and not closing.</summary>
    protected bool TaskActive() => isActiveAndEnabled && !IsClosing();

    /// <summary>The item becomes the dragged object and goes to the position: at once, or gliding there.</summary>
    protected void MoveDrag(GameObject item, Vector3 position, bool instant)
    {
        if (item == null)
            return;
        DraggedObject = item;
        if (instant)
            item.transform.position = position;
        else
            item.transform.DOMove(position, MoveDragTime).SetTarget(this);
    }

    /// <summary>
    /// Whether the two rects overlap on screen, their world rects grown by the margin (a share of
    /// their size); the overlap is handed back.
    /// </summary>
    protected static bool RectAABB2D(RectTransform a, RectTransform b, out Rect intersection, float margin = 0f)
    {
        Rect first = WorldRect(a, margin), second = WorldRect(b, margin);
        float xMin = Mathf.Max(first.xMin, second.xMin), yMin = Mathf.Max(first.yMin, second.yMin);
        float xMax = Mathf.Min(first.xMax, second.xMax), yMax = Mathf.Min(first.yMax, second.yMax);
        bool overlap = xMin < xMax && yMin < yMax;
        intersection = overlap ? Rect.MinMaxRect(xMin, yMin, xMax, yMax) : Rect.zero;
        return overlap;
    }

    private static Rect WorldRect(RectTransform rect, float margin)
    {
        Vector3[] corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        Rect world = Rect.MinMaxRect(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
        float growX = world.width * margin, growY = world.height * margin;
        return Rect.MinMaxRect(world.xMin - growX, world.yMin - growY, world.xMax + growX, world.yMax + growY);
    }

    public partial class DraggableItem
    {
        private GameObject obj;
        private Sprite[] stateSprites;
        private GrabZones grabZone;

        /// <summary>
        /// An item of the panel: its object, whether it stays within its parent's rect, and its
        /// sprites (the first shown at rest, the second while held).
        /// </summary>
        public DraggableItem(GameObject obj, bool clampToParent, Sprite[] sprites)
        {
            this.obj = obj;
            heldItem = obj != null ? obj.GetComponent<RectTransform>() : null;
            stateSprites = sprites ?? new Sprite[0];
            if (clampToParent && heldItem != null)
                dragArea = heldItem.parent as RectTransform;
        }

        /// <summary>The item's object.</summary>
        public GameObject Obj => obj != null ? obj : heldItem != null ? heldItem.gameObject : null;

        /// <summary>The part of the item it was grabbed by (the centre when a gamepad holds it).</summary>
        public GrabZones GetFocusedGrabZone() => grabZone;

        /// <summary>Grabs the item at the pointer: the part grabbed is kept, and the held sprite shows.</summary>
        public void GrabAtPointer(bool bringToFront)
        {
            Image image = Obj != null ? Obj.GetComponent<Image>() : null;
            if (image == null)
                return;
            StartDragging(image, bringToFront);
            grabZone = ControllerHelper.IsUsingGamepad ? GrabZones.Center : ZoneAt(PointerPosition());
            if (stateSprites.Length > 1)
                image.sprite = stateSprites[1];
        }

        /// <summary>Lets go of the item where it is; the resting sprite shows again.</summary>
        public void LetGo()
        {
            StopDragging(false);
            grabZone = GrabZones.None;
            Image image = Obj != null ? Obj.GetComponent<Image>() : null;
            if (image != null && stateSprites.Length > 0)
                image.sprite = stateSprites[0];
        }

        // The item's rect in thirds: the cell the point falls in.
        private GrabZones ZoneAt(Vector3 point)
        {
            if (heldItem == null)
                return GrabZones.Center;
            Vector3[] corners = new Vector3[4];
            heldItem.GetWorldCorners(corners);
            float width = corners[2].x - corners[0].x, height = corners[2].y - corners[0].y;
            int column = width <= 0 ? 1 : Mathf.Clamp((int)((point.x - corners[0].x) / width * 3f), 0, 2);
            int row = height <= 0 ? 1 : Mathf.Clamp((int)((point.y - corners[0].y) / height * 3f), 0, 2);
            GrabZones[,] cells =
            {
                { GrabZones.BottomLeft, GrabZones.Bottom, GrabZones.BottomRight },
                { GrabZones.Left, GrabZones.Center, GrabZones.Right },
                { GrabZones.TopLeft, GrabZones.Top, GrabZones.TopRight }
            };
            return cells[row, column];
        }
    }
}
