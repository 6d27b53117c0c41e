/*
 * Drives TaskSpotDetail's circle fill over real frames. A one-second duration is injected into the
 * component by field name. The first test checks that the fill restarts from empty, grows in
 * proportion to elapsed time, and stops near full. The second checks that switching the circle off
 * mid-fill empties it and keeps it empty. Each test builds its own detail and image, and destroys
 * both in a finally block so that no objects leak into later tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Frames;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TaskSpotDetailTests
    {
        [Fact]
        public void TheCircleFillsFromEmptyOverItsDurationAndStops()
        {
            var detail = new GameObject("detail").AddComponent<TaskSpotDetail>();
            var circle = new GameObject("circle").AddComponent<Image>();
            Set(detail, "circleImage", circle);
            Set(detail, "animationCircleDuration", 1f);
            try
            {
                // The fill starts at 1 so the next assertion can show that activating the circle
                // resets it to 0 rather than carrying on from full.
                circle.fillAmount = 1f;
                detail.SetCircleActive(true);
                Assert.Equal(0f, circle.fillAmount);
                Wait(0.5f);
                // With a one-second duration, half a second should give a fill near 0.5; the
                // 0.4–0.6 band absorbs frame-timing jitter.
                Assert.InRange(circle.fillAmount, 0.4f, 0.6f);
                Wait(1f);
                float last = circle.fillAmount;
                Assert.InRange(last, 0.9f, 1f);
                // By 1.5 s the fill has passed its duration, so a further 0.2 s must leave it
                // unchanged; this shows the animation ends instead of looping.
                Wait(0.2f);
                Assert.Equal(last, circle.fillAmount);
            }
            finally
            {
                Object.DestroyImmediate(detail.gameObject);
                Object.DestroyImmediate(circle.gameObject);
            }
        }

        [Fact]
        public void AHiddenCircleEmptiesAndStaysEmpty()
        {
            var detail = new GameObject("detail").AddComponent<TaskSpotDetail>();
            var circle = new GameObject("circle").AddComponent<Image>();
            Set(detail, "circleImage", circle);
            Set(detail, "animationCircleDuration", 1f);
            try
            {
                detail.SetCircleActive(true);
                Wait(0.5f);
                // Hidden at roughly half full, the circle must drop to 0 and stay there for the
                // following second.
                detail.SetCircleActive(false);
                Wait(1f);
                Assert.Equal(0f, circle.fillAmount);
            }
            finally
            {
                Object.DestroyImmediate(detail.gameObject);
                Object.DestroyImmediate(circle.gameObject);
            }
        }
    }
}
