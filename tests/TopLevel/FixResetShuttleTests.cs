/*
 * Opens the reset-shuttle panel with one layout whose only lit column is x = 2. It checks the grid
 * the panel lays out, that the reset clears it, and that drawing the held pointer along that
 * column completes the round. Image i stands for square (x, y) with i = 8x + y - 1, so square (0,
 * 0) has no image and its grid slot stays null.
 */
using System;
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FixResetShuttleTests
    {
        [Fact]
        public void OpeningLaysOutAnEightByEightGridOfTheLayoutWithItsEndLitAndResettingClearsIt()
        {
            using var kit = new PanelKit();
            kit.Keep(Parts.TaskInput().gameObject);
            var panel = kit.Panel<FixResetShuttle>(out var go);
            var images = Enumerable.Range(0, 63).Select(i => kit.Image("square" + i, go.transform)).ToArray();
            Set(panel, "squareImages", images);
            Set(panel, "squareColliders", images.Select(i => i.gameObject.AddComponent<BoxCollider2D>()).ToArray());
            Set(panel, "layoutImage", kit.Image("layout", go.transform));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            Set(panel, "gamepadTaskHelper", kit.Keep(Frames.Inactive("helper")).AddComponent<GamepadTaskHelper>());
            // LayoutData is not public, so the layout and its one-element array are created from
            // the type rather than by name.
            var layoutType = typeof(FixResetShuttle).GetNestedType("LayoutData", System.Reflection.BindingFlags.NonPublic);
            var layout = Activator.CreateInstance(layoutType);
            var background = new Sprite();
            // Only the column x = 2 can be lit; the end is at (2, 0), which the grid flips to row 7.
            bool[] active = Enumerable.Range(0, 63).Select(i => (i + 1) / 8 == 2).ToArray();
            Set(layout, "EndPos", new Vector2(2, 0));
            Set(layout, "StartPos", new Vector2(2, 7));
            Set(layout, "Background", background);
            Set(layout, "SquaresActive", active);
            var layouts = Array.CreateInstance(layoutType, 1);
            layouts.SetValue(layout, 0);
            Set(panel, "layouts", layouts);
            // Every image starts as no pointer target, so the later check shows that opening the
            // panel is what makes the end square one.
            foreach (var image in images) image.raycastTarget = false;
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            Assert.Same(background, ((Image)Get(panel, "layoutImage")).sprite);
            var squares = (Array)Get(panel, "squares");
            Assert.Null(squares.GetValue(0, 0));
            var end = squares.GetValue(2, 7);
            Assert.True((bool)Get(end, "Lit"));
            // With x = 2 and y = 7, the end square maps to image 22.
            Assert.Same(images[2 * 8 + 7 - 1], Get(end, "Image"));
            Assert.True(images[2 * 8 + 7 - 1].raycastTarget);
            Assert.False((bool)Get(squares.GetValue(3, 7), "Lit"));

            panel.ResetAllSquares();
            Assert.False((bool)Get(end, "Lit"));
            Assert.All(images, i => Assert.False(i.enabled));

            // The held pointer drawn down the column lights it square by square (a jump to a square not next to the last
            // lights nothing); the column all lit resets the shuttle.
            for (int y = 0; y < 8; y++) images[15 + y].rectTransform.anchoredPosition = new Vector2(0, 420 - 120 * y);
            try
            {
                InputQueue.Press("<Mouse>/leftButton");
                // The walk starts on the lit end at y = 7, jumps to 5, then goes 6, 5, 4 and on
                // down to 1, leaving (2, 0) for the final point.
                foreach (int y in new[] { 7, 5, 6, 5, 4, 3, 2, 1 })
                {
                    Tests.TaskPanelWins.WinningMemberTests.Point(0, 420 - 120 * y);
                    Assert.False(round.IsCompleted);
                }
                Assert.False((bool)Get(squares.GetValue(2, 0), "Lit"));
                Tests.TaskPanelWins.WinningMemberTests.Point(0, 420);
                Assert.True(round.IsCompleted);
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
            kit.NoErrors();
        }
    }
}
