using System;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>Items a panel prepares from its rects: picked up at a screen point, with a callback run when let go.</summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>Makes the rect an item the panel drags; onReleased runs when the item is let go (ReleasedAction).</summary>
    protected DraggableItem PrepareItem(RectTransform item, Action onReleased)
    {
        DraggableItem prepared = item.GetComponent<DraggableItem>();
        if (prepared == null) prepared = item.gameObject.AddComponent<DraggableItem>();
        prepared.Prepare(item, onReleased, null);
        return prepared;
    }

    /// <summary>As PrepareItem, the callback given the item; the sound plays when the item is picked up.</summary>
    protected DraggableItem PrepareItem(RectTransform item, Action<DraggableItem> onReleased, SfxGroup pickUpSound = null)
    {
        DraggableItem prepared = null;
        prepared = PrepareItem(item, () => onReleased?.Invoke(prepared));
        prepared.Prepare(item, null, pickUpSound);
        return prepared;
    }

    public partial class DraggableItem
    {
        private SfxGroup pickUpSound;

        // The item drags the rect from where it is now; a callback or a sound given replaces the one it had.
        internal void Prepare(RectTransform item, Action onReleased, SfxGroup sound)
        {
            heldItem = item;
            rect = item;
            startPosition = item.anchoredPosition;
            if (onReleased != null) onRelease = onReleased;
            if (sound != null) pickUpSound = sound;
        }

        /// <summary>Picks the item up at the screen point; it keeps its distance to the pointer while it follows it.</summary>
        public void BeginDrag(Vector2 screenPoint)
        {
            if (heldItem == null) return;
            startPosition ??= heldItem.anchoredPosition;
            offset = (Vector2)heldItem.position - screenPoint;
            moveable = true;
            IsDragging = true;
            if (pickUpSound != null) pickUpSound.Play();
        }
    }
}
