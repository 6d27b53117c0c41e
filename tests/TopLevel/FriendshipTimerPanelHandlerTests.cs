/*
 * Checks the friendship wait-timer panel's countdown, the unlocking of OK and the leave animation.
 * Panel builds the panel inactive with an Animator and filled parts, turns OK off and sets the
 * wait before activating it. The first case waits 1.5 s and watches the timer run out; the second
 * starts with no wait at all.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FriendshipTimerPanelHandlerTests
    {
        static FriendshipTimerPanelHandler Panel(long waitMs)
        {
            var go = Frames.Inactive("friendship timer");
            go.AddComponent<Animator>();
            var panel = go.AddComponent<FriendshipTimerPanelHandler>();
            Parts.Fill(panel);
            // OK starts disabled so the test can see the panel itself turn it back on when the
            // wait ends.
            panel.okButton.interactable = false;
            // The wait is set while the object is still inactive, so the panel already holds it on
            // its first active frame.
            panel.SetWaitTimeInMs(waitMs);
            go.SetActive(true);
            return panel;
        }

        [Fact]
        public void TheWaitCountsDownAndAtItsEndThePanelLeavesAndOkCanBePressed()
        {
            var panel = Panel(1500);
            var animator = panel.GetComponent<Animator>();
            try
            {
                Assert.True(((TMP_Text)Get(panel, "descriptionText")).gameObject.activeSelf);
                Frames.Wait(1f);
                Assert.False(panel.okButton.interactable);
                // After 1 s of a 1.5 s wait about 0.5 should remain, in seconds; the range allows
                // for uneven frame steps.
                Assert.InRange((float)Get(panel, "friendshipTimer"), 0.3f, 0.6f);
                Frames.Wait(0.6f);
                Assert.True(panel.okButton.interactable);
                Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("FriendshipTimerPanelDisappear"));
            }
            finally { Object.DestroyImmediate(panel.gameObject); }

            // No wait left: the description hides and the lower-limit text shows.
            var done = Panel(0);
            try
            {
                Assert.False(((TMP_Text)Get(done, "descriptionText")).gameObject.activeSelf);
                Assert.Equal(TranslationManager.Instance.GetKey("NEW_YEAR_TIMER_TEXT_LOWER_LIMIT"), ((TMP_Text)Get(done, "waitTimeText")).text);
                Frames.Wait(0.1f);
                // With no wait at all, OK is expected to stay disabled, unlike the timed case
                // above.
                Assert.False(done.okButton.interactable);
            }
            finally { Object.DestroyImmediate(done.gameObject); }
        }
    }
}
