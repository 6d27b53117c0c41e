/*
 * Builds a CleanShuttlePlatform_IO panel with a GameManager in the scene. The brush is an image
 * carrying a ScheduledTask, with a 10x10 head that has a collider and a ShapeOverlapController.
 * Two 40x40 stains sit at x = 200 and x = 400. The test turns interaction on through the panel's
 * task, then holds the left mouse button while moving the brush. A stain under the brush lasts
 * past 0.3 s but is gone by 0.9 s, and only the last stain's removal raises OnComplete with true.
 * The finally block releases the button and runs one frame so the press does not stay held after
 * the test.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using ScheduledTask = Prefabs.UI.Task_Panels.Common.ScheduledTask;

namespace Tests.TopLevel
{
    public class CleanShuttlePlatform_IOTests
    {
        [Fact]
        public void HoldingTheBrushOnAStainScrubsItAwayAfterItsDelayAndTheLastStainCompletesTheTask()
        {
            using var kit = new PanelKit();
            // A GameManager is put in the scene before the panel is built, kept by the kit with
            // the panel's other objects.
            kit.Keep(new GameObject("managers")).AddComponent<global::Managers.GameManagers.GameManager>();
            var panel = kit.Panel<CleanShuttlePlatform_IO>(out var go);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var brush = kit.Image("brush", go.transform).gameObject;
            brush.AddComponent<ScheduledTask>();
            var head = kit.Rect("head", brush.transform, 10, 10).gameObject;
            head.AddComponent<BoxCollider2D>().size = new Vector2(10, 10);
            // This picture is the sprite the brush image is expected to show while the brush sits
            // on a stain.
            head.AddComponent<ShapeOverlapController>().heavyClean = Parts.Picture();
            Set(panel, "brush", brush);
            Set(panel, "brushHead", head);
            Set(panel, "audioClipWipes", new[] { new AudioClip() });
            // Stain i is placed at x = 200 * (i + 1), so x = 200 and x = 400; the first second of
            // holding the button leaves both in place.
            panel.stains = Enumerable.Range(0, 2).Select(i =>
            {
                var stain = kit.Rect("stain" + i, go.transform, 40, 40).gameObject;
                stain.transform.position = new Vector3(200 * (i + 1), 0);
                stain.AddComponent<SpriteRenderer>();
                stain.AddComponent<StainObject>();
                return stain;
            }).ToArray();
            // Stays null until OnComplete fires, so the test can tell "not yet raised" apart from
            // a false result.
            bool? completed = null;
            panel.OnComplete += won => completed = won;
            kit.TaskFor(go).ToggleInteract();
            try
            {
                InputQueue.Press("<Mouse>/leftButton");
                // A full second of holding away from the stains removes none of them.
                Frames.Wait(1f);
                Assert.True(panel.stains.All(s => s.activeSelf));

                // The held brush over the first stain scrubs it: the brush settles on it and the stain goes after 0.7 s.
                brush.transform.position = panel.stains[0].transform.position;
                // At 0.3 s the stain is still there, but the brush already shows the head's
                // heavyClean sprite.
                Frames.Wait(0.3f);
                Assert.True(panel.stains[0].activeSelf);
                Assert.Same(head.GetComponent<ShapeOverlapController>().heavyClean, brush.GetComponent<Image>().sprite);
                // 0.3 s + 0.6 s = 0.9 s, past the 0.7 s delay, so the first stain is gone; one of
                // the two stains is left, so OnComplete has not fired.
                Frames.Wait(0.6f);
                Assert.False(panel.stains[0].activeSelf);
                Assert.Null(completed);

                brush.transform.position = panel.stains[1].transform.position;
                // One second is longer than the 0.7 s delay; this stain is the last one, so its
                // removal raises OnComplete(true).
                Frames.Wait(1f);
                Assert.False(panel.stains[1].activeSelf);
                Assert.True(completed);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
