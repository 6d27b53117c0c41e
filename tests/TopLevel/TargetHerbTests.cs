/*
 * Checks TargetHerb's cross animation. ShowCross must show the cross image on the first of three
 * frames and step through them over 0.6 seconds. HideCross must stop the stepping and hide the
 * image, leaving the frame it had reached.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Frames;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TargetHerbTests
    {
        [Fact]
        public void TheCrossPlaysItsFramesOverTheDurationAndHidingStopsIt()
        {
            var herb = new GameObject("herb").AddComponent<TargetHerb>();
            var cross = new GameObject("cross").AddComponent<Image>();
            cross.gameObject.SetActive(false);
            Set(herb, "crossImage", cross);
            Sprite[] frames = Enumerable.Range(0, 3).Select(i => Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
            try
            {
                herb.ShowCross(frames, 0.6f);
                Assert.True(cross.gameObject.activeSelf);
                Assert.Same(frames[0], cross.sprite);
                // 0.6 seconds over three frames is 0.2 seconds each, so at 0.3 seconds the second
                // frame, index 1, is showing.
                Wait(0.3f);
                Assert.Same(frames[1], cross.sprite);

                herb.HideCross();
                // Half a second more would reach the third frame if stepping went on. The sprite
                // staying on frame 1 shows it stopped.
                Wait(0.5f);
                Assert.False(cross.gameObject.activeSelf);
                Assert.Same(frames[1], cross.sprite);
            }
            finally
            {
                Object.DestroyImmediate(herb.gameObject);
                Object.DestroyImmediate(cross.gameObject);
            }
        }
    }
}
