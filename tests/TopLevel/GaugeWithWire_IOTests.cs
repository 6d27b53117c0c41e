/*
 * Checks the wire gauge variant. It is built through Gauge_IOTests.Gauge, starts at 0 and gets a
 * canvas, a start point, a button, a cursor and a rewind curve. The test starts the task and grabs
 * the handle before pushing. It then checks that the handle stays held during the pushes and is
 * let go once the goal is validated.
 */
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GaugeWithWire_IOTests
    {
        [Fact]
        public void TheHeldWireHandleStaysHeldWhilePulledAndValidatingTheGoalLetsItGo()
        {
            using var kit = new PanelKit();
            var gauge = Gauge_IOTests.Gauge<GaugeWithWire_IO>(kit, out var go);
            // Starting at 0, three pushes of 0.25 reach 0.75, inside the 0.6 to 0.8 goal.
            Set(gauge, "startGaugeValue", new MinMaxRange(0f, 0f));
            Set(gauge, "mainCanvas", kit.Rect("canvas", go.transform));
            Set(gauge, "startPoint", kit.Rect("start", go.transform));
            Set(gauge, "button", kit.Rect("button", go.transform));
            Set(gauge, "cursor", kit.Keep(Frames.Inactive("cursor")).AddComponent<GamepadCursor>());
            Set(gauge, "rewindAnimationCurve", AnimationCurve.Linear(0f, 1f, 1f, 0f));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // A frame runs after ToggleInteract so that the task is live before the handle is
            // grabbed.
            EngineLoop.RunFrame();

            // The handle is grabbed by the player's press on it; pulls while held keep it held.
            gauge.GrabWireHandle();
            gauge.PushButton();
            gauge.PushButton();
            gauge.PushButton();
            Assert.True((bool)Get(gauge, "isDragging"));
            // 1.2 s covers the one-second goal hold with a margin.
            Frames.Wait(1.2f);
            Assert.True((bool)Get(gauge, "hasValidateGoal"));
            Assert.False((bool)Get(gauge, "isDragging"));
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
