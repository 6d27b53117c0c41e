/*
 * Checks GamepadCursor's lock rules and its automatic navigation. Item wraps a RectTransform
 * object at a local position in a helper with a given state. Make puts the helpers into a single
 * collection on a cursor whose holder stays inactive, so Unity never calls the cursor's Awake or
 * OnEnable. Links reads a helper's explicit links as pairs of direction and target index, where
 * the index is the helper's position in the list given to Make.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GamepadCursorTests
    {
        static GamepadCursorHelper Item(string name, float x, float y, GamepadCursorItemState state = GamepadCursorItemState.Idle)
        {
            var item = new GameObject(name, typeof(RectTransform));
            item.transform.localPosition = new Vector3(x, y, 0f);
            return new GamepadCursorHelper { item = item, itemState = state };
        }

        static GamepadCursor Make(params GamepadCursorHelper[] helpers)
        {
            var holder = new GameObject("cursor");
            holder.SetActive(false);
            var cursor = holder.AddComponent<GamepadCursor>();
            cursor.SetHelpers(new List<GamepadCursorHelperCollection> { new GamepadCursorHelperCollection { gamepadHelpers = new List<GamepadCursorHelper>(helpers) } }, 0, 0);
            return cursor;
        }

        static List<(GamepadDirection, int)> Links(GamepadCursorHelper helper) => helper.explicitNavigations.ConvertAll(n => (n.direction, n.target));

        [Fact]
        public void AHoveredItemIsNotLockedWhileALockedOrHeldOneAndAnUnknownOneAre()
        {
            var first = Item("first", 0, 0);
            var cursor = Make(first, Item("second", 10, 0));

            cursor.SetItemState(GamepadCursorItemState.Hover, 0);
            // Hover leaves item 0 unlocked; Locked and Pickup lock it, and Pickup also counts as
            // being held.
            Assert.False(cursor.IsItemLocked(first.item));
            cursor.SetItemState(GamepadCursorItemState.Locked, 0);
            Assert.True(cursor.IsItemLocked(first.item));
            cursor.SetItemState(GamepadCursorItemState.Pickup, 0);
            Assert.True(cursor.IsItemLocked(first.item) && cursor.IsItemBeingHeld());
            // An object that no helper holds counts as locked.
            Assert.True(cursor.IsItemLocked(new GameObject("elsewhere")));
        }

        [Fact]
        public void AutoSortLinksItemsByRowsLeftToRightAndDownToTheNearestSkippingLockedAndHandLinkedOnes()
        {
            // Top row: a, b, c (c a little lower, within the row threshold); bottom row: d under c.
            GamepadCursorHelper a = Item("a", 0, 100), b = Item("b", 100, 100), c = Item("c", 200, 98), d = Item("d", 190, 0);
            // The locked item is skipped by sorting, and manual keeps its own link because it
            // already has explicit navigation.
            GamepadCursorHelper locked = Item("locked", 300, 100, GamepadCursorItemState.Locked), manual = Item("manual", 400, 0);
            manual.explicitNavigations = new List<GamepadNavigation> { new GamepadNavigation { direction = GamepadDirection.Up, target = 0 } };
            // Indices follow this order: d 0, locked 1, c 2, manual 3, b 4, a 5.
            var cursor = Make(d, locked, c, manual, b, a);
            Set(cursor, "useAutoSortNavigation", true);
            Set(cursor, "isVertical", true);
            Set(cursor, "isHorizontal", true);

            cursor.BuildAutoSortedNavigation();

            var (left, right, down) = (GamepadDirection.Left, GamepadDirection.Right, GamepadDirection.Down);
            // a goes right to b and down to d; b goes left to a, right to c and down to d; c has
            // no right link because locked is skipped.
            Assert.Equal(new[] { (right, 4), (down, 0) }, Links(a));
            Assert.Equal(new[] { (left, 5), (right, 2), (down, 0) }, Links(b));
            Assert.Equal(new[] { (left, 4), (down, 0) }, Links(c));
            // d's only link goes up to index 5, which is a.
            Assert.Equal(new[] { (GamepadDirection.Up, 5) }, Links(d));
            Assert.Null(locked.explicitNavigations);
            Assert.Equal(new[] { (GamepadDirection.Up, 0) }, Links(manual));
            // The current index ends on a, the top-left item.
            Assert.Equal(5, Get(cursor, "currentIndex"));
        }
    }
}
