/*
 * Builds a SlamGavel panel with a gavel image carrying a tip, a pad, three slam clips and 2000 by
 * 2000 click bounds. Two frames after the task turns interactive, the gavel must have moved from
 * where it was left to its rest position. The pad is then moved onto the tip and the left mouse
 * button held, and every frame in which hitCount changes logs the index of the clip just played.
 * Five slams must play clips 0, 1, 2, 0, 2, the last one must fall within 0.31 seconds of real
 * time, and the task must complete only then.
 */
using System.Collections.Generic;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SlamGavelTests
    {
        [Fact]
        public void AGavelDroppedLowGoesBackToRestAndHeldOnThePadItSlamsEveryThirdOfASecondWithTheFifthSlam3ThatCompletes()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SlamGavel>(out var go);
            var gavel = kit.Image("gavel", go.transform);
            var tip = kit.Rect("tip", gavel.transform, 10, 10);
            var pad = kit.Rect("pad", go.transform);
            var sfx = kit.Add<SfxGroup>("sfx", go.transform);
            sfx.clips = new[] { new AudioClip { name = "Slam1" }, new AudioClip { name = "Slam2" }, new AudioClip { name = "Slam3" } };
            Set(panel, "gavelImage", gavel);
            Set(panel, "gavelTip", tip);
            Set(panel, "gavelPad", pad);
            Set(panel, "sfx", sfx);
            Set(panel, "clickSpotBoundries", kit.Rect("bounds", go.transform, 2000, 2000));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            // The gavel is left at (100, 100) so the next assertion shows the panel moved it.
            gavel.rectTransform.anchoredPosition = new Vector2(100, 100);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            EngineLoop.Run(2);
            // Two frames take the gavel from (100, 100) to its rest spot at (608, 322).
            Assert.Equal(new Vector2(608, 322), gavel.rectTransform.anchoredPosition);

            // With the pad over the tip, every frame while the button is held finds the gavel on
            // the pad.
            pad.position = tip.position;
            var played = new List<int>();
            try
            {
                InputQueue.Press("<Mouse>/leftButton");
                // The 200-frame cap ends the loop if fewer than five slams ever happen, and the
                // clip check below then fails instead of hanging.
                for (int hits = 0; played.Count < 5 && hits < 200; hits++)
                {
                    int before = (int)Get(panel, "hitCount");
                    // Checked before each frame, this proves the task stays open through the first
                    // four slams.
                    Assert.False(round.IsCompleted);
                    EngineLoop.RunFrame();
                    if ((int)Get(panel, "hitCount") != before) played.Add((int)Get(sfx, "lastPlayed"));
                }
                Assert.Equal(new[] { 0, 1, 2, 0, 2 }, played);
                // lastClick is compared with real time since startup, so the last slam must have
                // happened within the last 0.31 seconds.
                Assert.InRange(Time.realtimeSinceStartup - (float)Get(panel, "lastClick"), 0f, 0.31f);
                Assert.True(round.IsCompleted);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
