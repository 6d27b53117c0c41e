/*
 * Tests PourBeer through PanelKit with a jug, a stream, a jug trigger, two glasses that each have
 * foam and anchor spot children, and a sound group. For each glass, putting the jug trigger on the
 * glass and the pointer inside it shows the stream. Moving the pointer off hides the stream and
 * counts that glass as filled, so pointing at it again pours nothing. After the last glass the
 * task round is complete, the panel deactivates within half a second, and no errors are logged.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PourBeerTests
    {
        [Fact]
        public void TheJugOverAGlassWithThePointerOnItPoursAndStoppingFillsThatGlassAndTheLastGlassClosesThePanel()
        {
            // The kit is disposed when the test ends, so the finally block only has to put the
            // mouse back.
            using var kit = new PanelKit();
            var panel = kit.Panel<PourBeer>(out var go);
            var jug = kit.Rect("jug", go.transform).gameObject;
            var jugImage = kit.Image("jug image", go.transform);
            jugImage.rectTransform.position = new Vector3(1000, 600);
            // The jug trigger is 100 square; the loop moves it onto each glass in turn.
            var trigger = kit.Rect("jug trigger", go.transform, 100, 100);
            var stream = kit.Rect("stream", go.transform).gameObject;
            var glasses = Enumerable.Range(0, 2).Select(i =>
            {
                var glass = kit.Rect("glass" + i, go.transform, 60, 60);
                // Glasses are 60 square at (300,300) and (700,300), so a pointer offset of (10,10)
                // from a glass's position lands on that glass only.
                glass.position = new Vector3(300 + 400 * i, 300);
                kit.Rect("foam", glass);
                kit.Rect("anchor spot", glass);
                return glass;
            }).ToArray();
            var sfx = kit.Add<SfxGroup>("sfx", go.transform);
            sfx.clips = new[] { new AudioClip { name = "Pour" } };
            Set(panel, "jug", jug);
            Set(panel, "stream", stream);
            Set(panel, "jugImage", jugImage);
            Set(panel, "jugTrigger", trigger.transform);
            Set(panel, "glassTriggers", glasses);
            // An empty fill array: the test watches the stream and completion, not the fill
            // visuals.
            Set(panel, "glassFills", new RectTransform[0]);
            Set(panel, "sfx", sfx);
            Set(panel, "jugFillTop", kit.Rect("jug fill", go.transform).gameObject);
            Set(panel, "glassAnchor", kit.Rect("glass anchor", go.transform).gameObject);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            var round = kit.TaskFor(go);
            // The panel must already be shown by this interaction, since the loop asserts it is
            // active first.
            round.ToggleInteract();
            try
            {
                foreach (var glass in glasses)
                {
                    Assert.True(go.activeInHierarchy);
                    // The jug's spout over the glass, the pointer on it: it pours; the pointer off: the glass is filled.
                    trigger.position = glass.position;
                    InputQueue.Move("<Mouse>/position", (Vector2)glass.position + new Vector2(10, 10));
                    // Two frames let the panel see the new pointer position before the stream is
                    // checked.
                    EngineLoop.Run(2);
                    Assert.True(stream.activeSelf);
                    // (5,5) is far from both glasses, which ends the pour.
                    InputQueue.Move("<Mouse>/position", new Vector2(5, 5));
                    EngineLoop.Run(2);
                    Assert.False(stream.activeSelf);
                    // A filled glass takes no more.
                    InputQueue.Move("<Mouse>/position", (Vector2)glass.position + new Vector2(10, 10));
                    EngineLoop.Run(2);
                    Assert.False(stream.activeSelf);
                }
                Assert.True(round.IsCompleted);
                Frames.Wait(0.5f);
                // The half-second wait covers the panel closing after the round completes.
                Assert.False(go.activeInHierarchy);
                kit.NoErrors();
            }
            finally { InputQueue.Move("<Mouse>/position", Vector2.zero); }
        }
    }
}
