/*
 * Checks that the off-line reactor button swaps to its held sprite while pressed and back on
 * release, and that it ignores presses during a red alert. It also checks that the button is let
 * go when the panel is deactivated, and that after the window is closed and reopened a press held
 * for a moment completes the round. The finally block clears the static red alert so later tests
 * do not inherit it.
 */
using Prefabs.UI.Task_Panels.Common;
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FixStabilizeReactor_IOTests
    {
        [Fact]
        public void OffLineTheReactorButtonShowsHeldWhilePressedIsIgnoredInARedAlertAndLetGoOnClosing()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FixStabilizeReactor_IO>(out var go);
            var button = kit.Image("button", go.transform);
            Sprite normal = Parts.Picture(), held = Parts.Picture();
            Set(panel, "taskButtonImage", button);
            Set(panel, "taskText", kit.Text("text", go.transform));
            Set(panel, "normalSprite", normal);
            Set(panel, "heldSprite", held);
            var round = kit.TaskFor(go);
            try
            {
                round.ToggleInteract();
                Frames.Wait(0.1f);
                Assert.Same(normal, button.sprite);
                Assert.False(TaskPanel.PlayerWarningShown);

                panel.OnButtonDown();
                Assert.Same(held, button.sprite);
                panel.OnButtonUp();
                Assert.Same(normal, button.sprite);

                TaskPanel.SetRedAlert(true);
                panel.OnButtonDown();
                Assert.Same(normal, button.sprite);
                TaskPanel.SetRedAlert(false);

                panel.OnButtonDown();
                // Deactivating the panel while the button is down must restore the normal sprite
                // and clear the held flag without completing the task.
                go.SetActive(false);
                Assert.Same(normal, button.sprite);
                Assert.False((bool)Get(panel, "buttonHeldLocally"));
                Assert.False(round.IsCompleted);

                // Its window shut and opened again, the button held a moment stabilizes the reactor (off line, one button does).
                round.ToggleInteract();
                round.ToggleInteract();
                panel.OnButtonDown();
                Frames.Wait(0.1f);
                Assert.True(round.IsCompleted);
                kit.NoErrors();
            }
            finally { TaskPanel.SetRedAlert(false); }
        }
    }
}
