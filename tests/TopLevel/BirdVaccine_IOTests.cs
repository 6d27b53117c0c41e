/*
 * Builds the vaccine task panel by hand from three colours. Each colour has a breaker button and a
 * vaccine bottle that both start hidden, plus symbols, a fluid prefab and a drop position. Once
 * interaction starts, one or two vaccines show with matching buttons. A press pours that vaccine's
 * fluid and switches the event system off while the pour runs. The task completes only after a
 * press finds every shown vaccine gone.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class BirdVaccine_IOTests
    {
        [Fact]
        public void OpeningShowsVaccinesWithTheirButtonsAPressPoursItsFluidAndTheTaskCompletesOnceEveryVaccineIsDrained()
        {
            using var kit = new PanelKit();
            var events = kit.Keep(new GameObject("event system")).AddComponent<EventSystem>();
            var panel = kit.Panel<BirdVaccine_IO>(out var go);
            var colors = new[] { Color.red, Color.green, Color.blue };
            Set(panel, "colors", colors);
            Set(panel, "symbols", new[] { new Sprite(), new Sprite() });
            // Each button sits under its own animated breaker object on the panel, and index i of
            // the buttons, symbols and bottles all belongs to colour i.
            var buttons = colors.Select((c, i) => kit.Add<Animator>("breaker" + i, go.transform).gameObject)
                .Select((b, i) => kit.Rect("button" + i, b.transform).gameObject).ToArray();
            foreach (var b in buttons) b.SetActive(false);
            Set(panel, "buttons", buttons);
            var buttonSymbols = buttons.Select(b => kit.Image("symbol", b.transform)).ToArray();
            Set(panel, "buttonsSymbols", buttonSymbols);
            var solutions = colors.Select((c, i) => kit.Rect("solution" + i, go.transform).gameObject).ToArray();
            foreach (var s in solutions) s.SetActive(false);
            Set(panel, "solutions", solutions);
            var solutionSymbols = solutions.Select(s => kit.Image("symbol", s.transform)).ToArray();
            Set(panel, "solutionsSymbols", solutionSymbols);
            var fluid = kit.Rect("fluid");
            kit.Image("stream", fluid);
            Set(panel, "fluidPrefab", fluid.gameObject);
            var fluids = kit.Rect("fluids", go.transform);
            Set(panel, "fluidParent", fluids.gameObject);
            Set(panel, "fluidLocations", new[] { new Vector2(1, 2), new Vector2(3, 4), new Vector2(5, 6) });
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip(), new AudioClip() });

            kit.TaskFor(go).ToggleInteract();
            EngineLoop.RunFrame();
            // The panel picks which vaccines appear, so the test reads the visible ones back and
            // checks only that there are one or two.
            var shown = Enumerable.Range(0, 3).Where(i => solutions[i].activeSelf).ToArray();
            Assert.InRange(shown.Length, 1, 2);
            foreach (var i in shown)
            {
                Assert.True(buttons[i].activeSelf);
                Assert.Same(solutionSymbols[i].sprite, buttonSymbols[i].sprite);
                Assert.Equal(colors[i], buttonSymbols[i].color);
                Assert.Equal(colors[i], solutionSymbols[i].color);
            }

            // A press pours the vaccine's fluid; while it is still there after the wait, the panel takes presses again.
            int first = shown[0];
            panel.ButtonClick(buttons[first]);
            var stream = fluids.GetChild(0).GetChild(0);
            Assert.Equal(colors[first], stream.GetComponent<Image>().color);
            // The stream lands at fluid location i, which is (1 + 2i, 2 + 2i); for colour 1 that
            // is (3, 4).
            Assert.Equal((Vector3)new Vector2(1 + 2 * first, 2 + 2 * first), stream.localPosition);
            // Input through the event system is off while the pour plays, and it is back on after
            // the 2.2 s wait.
            Assert.False(events.enabled);
            Frames.Wait(2.2f);
            Assert.True(events.enabled);
            Assert.False(go.GetComponent<Task>().IsComplete);

            // The breakers' drain animation takes the vaccines away before the check, which then completes the task.
            panel.ButtonClick(buttons[first]);
            foreach (var i in shown) solutions[i].SetActive(false);
            Frames.Wait(2.2f);
            Assert.True(events.enabled);
            Assert.True(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }
    }
}
