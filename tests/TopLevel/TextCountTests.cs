/*
 * Checks TextCount's counting display across engine frames. The target is set at once, then raised
 * and lowered. The shown text should step toward the target over time, and the badge should tint
 * green while counting up and red while counting down. Finally, a target set while the object is
 * hidden should be applied at once when it is shown again, and a target of zero leaves the text
 * blank and the badge off.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Frames;

namespace Tests.TopLevel
{
    public class TextCountTests
    {
        [Fact]
        public void TheShownNumberStepsTowardItsTargetGreenUpRedDownAndJumpsThereWhileHidden()
        {
            var count = new GameObject("count").AddComponent<TextCount>();
            count.TextUI = new GameObject("text").AddComponent<Text>();
            count.ImageRef = new GameObject("badge").AddComponent<Image>();
            // Expected badge tints, compared exactly against the image colour.
            Color green = new Color(0.4f, 1f, 0.4f, 1f), red = new Color(1f, 0.4f, 0.4f, 1f);
            try
            {
                // Passing true puts 2 on screen at once. Moving to 4 then counts up, so at 0.3 s
                // the text still reads 2 and the badge is green.
                count.SetTarget(2, true);
                count.SetTarget(4);
                Wait(0.3f);
                Assert.Equal("2", count.TextUI.text);
                Assert.Equal(green, count.ImageRef.color);
                // After about 2.3 s in all, the count has reached 4.
                Wait(2f);
                Assert.Equal("4", count.TextUI.text);

                // Moving down from 4 to 1 turns the badge red within 0.1 s.
                count.SetTarget(1);
                Wait(0.1f);
                Assert.Equal(red, count.ImageRef.color);

                // The target changes while inactive, so one frame after reactivation the display
                // must already show the end state: no text and a disabled badge.
                count.gameObject.SetActive(false);
                count.SetTarget(0);
                count.gameObject.SetActive(true);
                EngineLoop.RunFrame();
                Assert.Equal("", count.TextUI.text);
                Assert.False(count.ImageRef.enabled);
            }
            finally
            {
                Object.DestroyImmediate(count.gameObject);
            }
        }
    }
}
