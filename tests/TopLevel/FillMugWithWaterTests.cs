/*
 * Checks the mug filling panel. Opening drops the mug to y -69.5. Holding the mouse button turns
 * on one of three streams placed under its faucet, and releasing it stops every stream with the
 * mug shown raised. About three seconds of pouring in total completes the round.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FillMugWithWaterTests
    {
        [Fact]
        public void HoldingTheMousePoursOneStreamUnderItsFaucetAndLettingGoStopsThemAll()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FillMugWithWater>(out var go);
            var mug = kit.Rect("mug", go.transform).gameObject;
            mug.transform.localPosition = new Vector3(5f, 40f);
            Set(panel, "mug", mug);
            var streams = Enumerable.Range(0, 3).Select(i =>
            {
                var animator = kit.Add<Animator>("stream" + i, go.transform);
                kit.Add<ParticleSystem>("water", animator.transform);
                return animator;
            }).ToArray();
            Set(panel, "waterStreamAnimators", streams);
            // Faucet x positions, matched by index with the stream animators.
            Set(panel, "underFaucetPositions", new[] { -50f, 0f, 50f });
            Set(panel, "gamepadCursor", kit.Keep(Frames.Inactive("cursor")).AddComponent<GamepadCursor>());
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            try
            {
                Assert.Equal(new Vector3(5f, -69.5f), mug.transform.localPosition);
                InputQueue.Press("<Mouse>/leftButton");
                Frames.Wait(0.1f);
                // Which stream runs is not fixed, so the test reads it back and checks that
                // stream's position and emission.
                int active = (int)Get(panel, "activeStream");
                Assert.InRange(active, 0, 2);
                Assert.Equal(new[] { -50f, 0f, 50f }[active], streams[active].transform.localPosition.x);
                Assert.True(streams[active].GetComponentInChildren<ParticleSystem>().emission.enabled);

                InputQueue.Release("<Mouse>/leftButton");
                Frames.Wait(0.1f);
                Assert.Equal(-1, (int)Get(panel, "activeStream"));
                // The mug moved up from -69.5 during the 0.1 seconds of pouring.
                Assert.InRange(mug.transform.localPosition.y, -69f, -60f);

                // Poured three seconds in all, the mug is full and the task done.
                InputQueue.Press("<Mouse>/leftButton");
                // 0.1 seconds earlier plus 2.7 seconds here makes 2.8 seconds, under three, so the
                // round is not yet complete; 0.3 seconds more passes three.
                Frames.Wait(2.7f);
                Assert.False(round.IsCompleted);
                Frames.Wait(0.3f);
                Assert.True(round.IsCompleted);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
