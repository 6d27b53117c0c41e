/*
 * Checks the valve panel end to end: a kit builds the panel with four valves whose valid
 * directions are 0 to 3, and opening it is expected to leave exactly one valve off its valid
 * direction. Turning that valve round until it points its valid way publishes a move event for
 * each turn and completes the task. The event listener is registered on a global event center, so
 * the test clears that singleton afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class TurnValvesTests
    {
        [Fact]
        public void OpenedThreeValvesStandRightAndTurningTheFourthRoundToItsDirectionTellsTheBusAndCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<TurnValves>(out var go);
            var valves = Enumerable.Range(0, 4).Select(i => new Valve { lever = kit.Rect("lever" + i, go.transform).gameObject, directions = new bool[4], validDir = i }).ToArray();
            Set(panel, "valves", valves);
            var sfx = kit.Add<SfxGroup>("sfx", go.transform);
            sfx.clips = new[] { new AudioClip() };
            Set(panel, "sfx", sfx);
            var heard = new List<TasksValveMoveEvent>();
            EventCenter.getInstance().addListener<TasksValveMoveEvent>(heard.Add);
            try
            {
                kit.TaskFor(go).ToggleInteract();
                EngineLoop.Run(2);
                // After two frames of opening, exactly one valve is expected to be off its valid
                // direction, and the loop below relies on there being a single wrong valve.
                var wrong = valves.Where(v => v.dir != v.validDir).ToArray();
                Assert.Single(wrong);
                Assert.False(go.GetComponent<Task>().IsComplete);

                int index = System.Array.IndexOf(valves, wrong[0]);
                // This first turn comes before any wait, so the test expects it to be refused and
                // to publish nothing.
                panel.TurnValve(index);
                Assert.Empty(heard);
                while (wrong[0].dir != wrong[0].validDir)
                {
                    // Waiting past the turn cooldown of about one and a half seconds lets each
                    // turn go through, and every turn reports whether the valve now stands right.
                    Frames.Wait(1.6f);
                    panel.TurnValve(index);
                    Assert.Equal(wrong[0].dir == wrong[0].validDir, heard.Last().isResolved);
                }
                Assert.Equal(index, heard.Last().valveIndex);
                Assert.True(go.GetComponent<Task>().IsComplete);
                kit.NoErrors();
            }
            finally
            {
                // Clears the private static instance by reflection so the listener added here
                // cannot reach later tests.
                typeof(EventCenter).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            }
        }
    }
}
