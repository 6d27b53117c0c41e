/*
 * Builds an UnlockSabotage panel by hand, with four coloured dots in slots on a board, four cover
 * frames under a 400 by 400 mask and empty arrays for its other parts. It opens the panel through
 * its task, sweeps the pointer over one dot and off, then waits for the board to reset and checks
 * that the dots are back where they started and no errors were logged.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using static Tests.TaskPanelWins.WinningMemberTests;

namespace Tests.TopLevel
{
    public class UnlockSabotageTests
    {
        [Fact]
        public void ThePointerPassedOverADotAndOffItBeforeTheBoardIsResetLeavesNoGrabOnTheResetBoard()
        {
            using var kit = new PanelKit();
            var camera = kit.Keep(new GameObject("camera") { tag = "MainCamera" }).AddComponent<Camera>();
            // Half the screen height as orthographic size, centred on the screen, makes one world
            // unit one pixel, so a dot's world x and y can be passed to Point as screen
            // coordinates.
            camera.orthographicSize = Screen.height / 2f;
            camera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
            var panel = kit.Panel<UnlockSabotage>(out var go);
            go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
            var mask = kit.Rect("Mask", kit.Rect("DotMask", go.transform), 400, 400);
            var covers = Enumerable.Range(1, 4).Select(i => kit.Image("Frame" + i, mask)).ToArray();
            var board = kit.Add<InteractableButton>("board", go.transform).transform;
            var dots = Enumerable.Range(1, 4).Select(i =>
            {
                var slot = kit.Rect("slot " + i, board);
                kit.Rect("InnerLine", slot);
                kit.Rect("OuterArms", kit.Rect("OuterArms", kit.Rect("OuterLine", slot)));
                return kit.Image("Dot" + i, slot).gameObject;
            }).ToArray();
            // Each dot gets a 40 by 40 rect so the pointer has an area to pass over.
            foreach (var dot in dots) ((RectTransform)dot.transform).sizeDelta = new Vector2(40, 40);
            Set(panel, "dots", dots);
            Set(panel, "dotCircles", new GameObject[0]);
            Set(panel, "lines", new GameObject[0]);
            Set(panel, "coverImgs", covers);
            Set(panel, "dotColors", new[] { Color.red, Color.green, Color.blue, Color.yellow });
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("main frame", go.transform));
            Set(panel, "gamepadTaskHelper", kit.Helper());
            Set(panel, "dotButtons", new Button[0]);
            kit.TaskFor(go).ToggleInteract();
            // Two frames let the opened panel lay out its dots before their positions are recorded
            // as the corners.
            EngineLoop.Run(2);
            var corners = dots.Select(d => d.transform.localPosition).ToArray();

            // The pointer passes over the second dot and off the board within the first second and a half.
            Point(dots[1].transform.position.x, dots[1].transform.position.y);
            Frames.Wait(0.1f);
            Point(10, 10);

            // The board is reset (the dots back on their corners) with nothing grabbed, and the panel plays on.
            Frames.Wait(1.6f);
            Assert.Equal(corners, dots.Select(d => d.transform.localPosition).ToArray());
            kit.NoErrors();
        }
    }
}
