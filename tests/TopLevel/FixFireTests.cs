/*
 * Drives the fire panel with mouse input. While the button is held, the extinguisher should follow
 * the pointer with its smoke shown and its loop clip set, and letting go should put it back and
 * clear both. The task should complete only once no fire animator still has its Fire flag set. The
 * panel is wired by hand through its named fields and opened through its round. The finally block
 * releases the button and runs a frame so no pressed state carries into later tests.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;
using DraggableItem = Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class FixFireTests
    {
        [Fact]
        public void TheExtinguisherIsDraggedWithItsSmokeAndSoundGoesBackWhenLetGoAndPuttingOutEveryFireCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FixFire>(out var go);
            var extinguisher = kit.Rect("extinguisher", go.transform);
            // This is the start position the extinguisher must come back to on release, and the
            // press below lands on it at (100, 100).
            extinguisher.anchoredPosition = new Vector2(100f, 100f);
            Set(panel, "draggableItems", new[] { new DraggableItem(extinguisher, panel) });
            Set(panel, "extenguisherObj", extinguisher.gameObject);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var fires = Enumerable.Range(0, 2).Select(i => kit.Add<Animator>("fire" + i, go.transform)).ToArray();
            Set(panel, "fire", fires);
            Set(panel, "animator", go.AddComponent<Animator>());
            var smoke = kit.Rect("smoke", go.transform).gameObject;
            Set(panel, "smokeCenter", smoke);
            var source = kit.Add<AudioSource>("extinguisher sound", go.transform);
            Set(panel, "extinguisherSource", source);
            var loop = new AudioClip { samples = 1000 };
            Set(panel, "extinguisherLoop", loop);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            try
            {
                InputQueue.Move("<Mouse>/position", new Vector2(100f, 100f));
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                Assert.True(smoke.activeSelf);
                Assert.Same(loop, source.clip);
                InputQueue.Move("<Mouse>/position", new Vector2(300f, 200f));
                EngineLoop.RunFrame();
                // With the pointer at (300, 200), the smoke sits exactly under it while the
                // extinguisher is expected 40 units higher, at (300, 240).
                Assert.Equal(new Vector3(300f, 240f), extinguisher.position);
                Assert.Equal(new Vector3(300f, 200f), smoke.transform.position);

                InputQueue.Release("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                Assert.Equal(new Vector3(100f, 100f), extinguisher.position);
                Assert.False(smoke.activeSelf);
                Assert.Null(source.clip);

                // The fires go out by their animations, whose events ask the panel to check.
                fires[0].SetBool("Fire", true);
                // Only fires[0] is ever flagged and fires[1] never is, so clearing fires[0] is
                // what turns the second check into a win.
                go.SendMessage("CheckWin");
                Assert.False(go.GetComponent<Task>().IsComplete);
                fires[0].SetBool("Fire", false);
                go.SendMessage("CheckWin");
                Assert.True(go.GetComponent<Task>().IsComplete);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
