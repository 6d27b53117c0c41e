using System.Collections;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>Dropping a held item, and sending it back to where it was picked up (at once or over a short glide).</summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>How long (seconds) an item glides back to its start.</summary>
    protected const float RETURN_ITEM_TIME = 0.25f;

    /// <summary>
    /// Lets go of the item if it is held: it turns upright when asked, the confirm sound plays when asked, and it
    /// glides back to its start when asked (the glide is the item's CachedCoroutine). Whether it was held.
    /// </summary>
    protected bool TryDropItem(DraggableItem item, bool returnToStart, bool resetRotation, bool playSound)
    {
        if (item == null || !item.IsDragging) return false;
        item.StopDragging(false);
        if (resetRotation) item.ResetLocalRotation();
        if (playSound) PlayConfirmSound();
        if (returnToStart) item.CachedCoroutine = StartCoroutine(ReturnItemToStartLocation(item, false, false, false));
        return true;
    }

    /// <summary>
    /// Sends the item back to where it was picked up: at once when instant, else gliding there; it turns upright
    /// when asked and the confirm sound plays at the end when asked.
    /// </summary>
    protected IEnumerator ReturnItemToStartLocation(DraggableItem item, bool instant, bool resetRotation, bool playSound)
    {
        RectTransform rect = item?.DraggedRect;
        if (rect != null && item.StartAnchoredPosition.HasValue)
        {
            Vector2 from = rect.anchoredPosition, to = item.StartAnchoredPosition.Value;
            for (float t = 0f; !instant && t < RETURN_ITEM_TIME; t += Time.deltaTime)
            {
                rect.anchoredPosition = Vector2.Lerp(from, to, t / RETURN_ITEM_TIME);
                yield return null;
            }
            rect.anchoredPosition = to;
        }
        if (item != null)
        {
            if (resetRotation) item.ResetLocalRotation();
            item.CachedCoroutine = null;
        }
        if (playSound) PlayConfirmSound();
    }

    public partial class DraggableItem
    {
        /// <summary>The coroutine moving the item now (its glide back to the start), or null.</summary>
        public Coroutine CachedCoroutine { get; set; }

        internal RectTransform DraggedRect => heldItem != null ? heldItem : RectTransform;

        internal Vector2? StartAnchoredPosition => startPosition;
    }
}
