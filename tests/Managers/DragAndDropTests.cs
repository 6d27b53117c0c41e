/*
 * Drives a draggable UI item through begin drag, drag, pointer enter on a slot, end drag and
 * pointer exit, as the event system would. A slot whose drop settings list the item's tag takes
 * the item and places it on the slot. An item with any other tag, or one dropped with no slot
 * entered, returns to where it started.
 */
using APIs.DragAndDrop;
using APIs.DragAndDrop.Objects;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests.Managers
{
    public class DragAndDropTests
    {
        private static Draggable Item(string tag, Vector3 home)
        {
            // Each item needs a RectTransform, a CanvasGroup whose alpha is checked after the
            // drop, and a DraggableObject that records the last drop settings.
            var go = new GameObject("item", typeof(RectTransform), typeof(CanvasGroup), typeof(DraggableObject)) { tag = tag };
            go.transform.position = home;
            var item = go.AddComponent<Draggable>();
            // One frame runs so the new item's start-up has happened before it is dragged.
            EngineLoop.RunFrame();
            return item;
        }

        private static void DragOnto(Draggable item, Droppable slot, Vector2 to)
        {
            var pointer = new PointerEventData(null) { position = to };
            item.OnBeginDrag(pointer);
            item.OnDrag(pointer);
            // The pointer enters the slot between the drag and its end, so the slot is under the
            // pointer when the drag ends.
            slot.OnPointerEnter(pointer);
            item.OnEndDrag(pointer);
            slot.OnPointerExit(pointer);
        }

        [Fact]
        public void AnItemLandsOnASlotThatTakesItsTagAndGoesHomeFromOneThatDoesNot()
        {
            var slotObject = new GameObject("slot", typeof(RectTransform));
            slotObject.transform.position = new Vector3(50, 60, 0);
            var slot = slotObject.AddComponent<Droppable>();
            slot.dropSettings = new DropSettings { tags = new[] { "Egg" }, dragAndDropSettings = new DragAndDropSettings { dropOnExactPosition = true } };

            Draggable egg = Item("Egg", new Vector3(1, 2, 0));
            DragOnto(egg, slot, new Vector2(48, 59));
            // Dropped at (48, 59), the egg ends at the slot's own position (50, 60, 0), and the
            // slot holds just the egg.
            Assert.Equal(new Vector3(50, 60, 0), egg.transform.position);
            Assert.Same(egg, Assert.Single(slot.currentlyHolding));
            Assert.Same(slot.dropSettings, egg.GetComponent<DraggableObject>().lastDropSettings);
            // After the drop the item is fully opaque again and no drag is in progress.
            Assert.Equal(1f, egg.GetComponent<CanvasGroup>().alpha);
            Assert.False(Draggable.IsCurrentlyDragging);

            Draggable stone = Item("Stone", new Vector3(3, 4, 0));
            // Stone is not among the slot's tags, so it goes back to (3, 4, 0) and the slot still
            // holds only the egg.
            DragOnto(stone, slot, new Vector2(48, 59));
            Assert.Equal(new Vector3(3, 4, 0), stone.transform.position);
            Assert.Single(slot.currentlyHolding);

            // A drag that ends at (200, 200) with no slot entered also sends the stone home.
            var pointer = new PointerEventData(null) { position = new Vector2(200, 200) };
            stone.OnBeginDrag(pointer);
            stone.OnDrag(pointer);
            stone.OnEndDrag(pointer);
            Assert.Equal(new Vector3(3, 4, 0), stone.transform.position);
        }
    }
}
