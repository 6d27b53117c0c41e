/*
 * Checks a gamepad button selector inside a room list. The join button sits under row2, which is
 * the room's third child after row0 and row1. A scroll rect with content 1000 tall inside a 200
 * tall viewport is handed to the selector. Selecting the button scrolls the list, and deselecting
 * it saves its row in RoomPrefabHandler.savedButtonIndex.
 */
using Handlers.MenuSceneHandlers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class GamepadButtonSelectorTests
    {
        [Fact]
        public void SelectingARoomButtonScrollsTheRoomListAndLeavingItSavesItsRowInTheRoom()
        {
            var room = Frames.Inactive("room");
            // The EventSystem is what EventSystem.current returns once the room is active, and the
            // event data is built from it.
            room.AddComponent<EventSystem>();
            var handler = room.AddComponent<RoomPrefabHandler>();
            for (int i = 0; i < 2; i++) Parts.Child(room.transform, "row" + i);
            var row = Parts.Child(room.transform, "row2");
            var button = Parts.Child(row.transform, "join");
            button.AddComponent<Image>();
            button.AddComponent<Button>();
            button.AddComponent<SimpleUiHighlighter>();
            var selector = button.AddComponent<GamepadButtonSelector>();
            var scroll = Parts.Child(room.transform, "rooms").AddComponent<ScrollRect>();
            scroll.viewport = Parts.Child(scroll, "viewport").AddComponent<RectTransform>();
            scroll.viewport.sizeDelta = new Vector2(300f, 200f);
            scroll.content = Parts.Child(scroll.viewport, "content").AddComponent<RectTransform>();
            scroll.content.sizeDelta = new Vector2(300f, 1000f);
            selector.SetScrollRect(scroll);
            // Grid index 3 of 10 elements, with four rows visible.
            selector.SetGridIndex(3);
            selector.SetGridNumElements(10);
            selector.SetVisibleRows(4);
            room.SetActive(true);
            try
            {
                EngineLoop.RunFrame();
                scroll.verticalNormalizedPosition = 1f;
                selector.OnSelect(new BaseEventData(EventSystem.current) { selectedObject = button });
                Assert.True(selector.GetSelected());
                // Starting from the top (1), selecting this button is expected to scroll to 0.5,
                // within three decimals.
                Assert.Equal(0.5f, scroll.verticalNormalizedPosition, 3);

                selector.OnDeselect(new BaseEventData(EventSystem.current));
                Assert.False(selector.GetSelected());
                // The saved index 2 is row2's sibling index under the room.
                Assert.Equal(2, handler.savedButtonIndex);
            }
            finally { Object.DestroyImmediate(room); }
        }
    }
}
