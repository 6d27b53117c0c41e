namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class DraggableTaskPanel
{
    public partial class DraggableItem
    {
        /// <summary>The panel an item placed in a panel's prefab belongs to (set by Initialize).</summary>
        public DraggableTaskPanel Panel { get; private set; }

        /// <summary>
        /// Readies an item placed in the panel's prefab: it belongs to the panel and drags its own rect,
        /// which goes back to where it is now on a reset. Returns the item.
        /// </summary>
        public DraggableItem Initialize(DraggableTaskPanel panel)
        {
            Panel = panel;
            heldItem = RectTransform;
            if (heldItem != null) startPosition = heldItem.anchoredPosition;
            return this;
        }
    }
}
