/*
 * Builds a CharmSnake_IO panel with a snake image, four dots and four highlights, opens it as a
 * task and checks the snake's rise, a right click, a wrong click and the charm after reopening.
 * rightIndex is set before every click, so the test decides the right dot. Task progress carries
 * across the shut and reopened window, and OnComplete reports win or loss through result.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class CharmSnake_IOTests
    {
        [Fact]
        public void TheSnakeRisesAndTheRightDotScoresWithItsHighlightWhileAWrongOneFailsThePanel()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<CharmSnake_IO>(out var go);
            var snake = kit.Image("snake", go.transform);
            snake.transform.localPosition = new Vector3(0, -50);
            var buttons = Enumerable.Range(0, 4).Select(i => kit.Image("dot" + i, go.transform)).ToArray();
            var highlights = Enumerable.Range(0, 4).Select(i => kit.Rect("highlight" + i, go.transform).gameObject).ToArray();
            var helper = kit.Keep(Frames.Inactive("gamepad")).AddComponent<GamepadTaskHelper>();
            // dotCount of 3 means only the first three of the four dots are shown.
            Set(panel, "dotCount", 3);
            Set(panel, "snake", snake);
            Set(panel, "buttons", buttons);
            Set(panel, "highlights", highlights);
            Set(panel, "gamepadTaskHelper", helper);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            bool? result = null;
            panel.OnComplete += won => result = won;
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            Assert.True(buttons.Take(3).All(b => b.gameObject.activeSelf));
            Assert.False(buttons[3].gameObject.activeSelf);
            Assert.True(highlights.All(h => !h.activeSelf));
            Frames.Wait(0.5f);
            // Starting at y -50, the snake rises only a little in half a second, ending between
            // -49 and -40.
            Assert.InRange(snake.transform.localPosition.y, -49f, -40f);

            // The pass's pick is the second dot.
            Set(panel, "rightIndex", 1);
            // A right click adds one to progress without a result, shows that dot's highlight and
            // turns the dot blue; the highlight is gone 0.6 s later.
            panel.ClickDot(1);
            Assert.Equal(1, task.Progress);
            Assert.Null(result);
            Assert.True(highlights[1].activeSelf);
            Assert.Equal(Color.blue, buttons[1].color);
            Frames.Wait(0.6f);
            Assert.False(highlights[1].activeSelf);

            Set(panel, "rightIndex", 1);
            // Clicking dot 2 when dot 1 is right reports a loss and leaves progress at 1.
            panel.ClickDot(2);
            Assert.False(result);
            Assert.Equal(1, task.Progress);

            // Its window shut and opened again, two more right notes make the snake's three dots: it is charmed.
            Frames.Wait(0.5f);
            // Two toggles shut and reopen the window; two more right clicks bring progress from 1
            // to 3, the dot count, so the snake is charmed and the round completes.
            round.ToggleInteract();
            round.ToggleInteract();
            for (int i = 0; i < 2; i++)
            {
                Set(panel, "rightIndex", 0);
                panel.ClickDot(0);
            }
            Assert.True(result);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
