/*
 * Opens the popcorn stove through PanelKit and checks the whole visit. The local participant's
 * TasksCompleted rises by one at once and not again. The panel object is untagged. The animator's
 * IsCooking flag turns on between 2 and 2.6 seconds after opening. Pressing E destroys the panel.
 */
using Managers.GameManagers;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MakePopcorn_IOTests
    {
        [Fact]
        public void OpeningTheStoveCountsTheTaskOnceStartsCookingAfterTwoAndAHalfSecondsAndUseClosesIt()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<MakePopcorn_IO>(out var go);
            var animator = go.AddComponent<Animator>();
            Set(panel, "animator", animator);
            var cook = kit.Add<Button>("cook", go.transform);
            cook.gameObject.AddComponent<Image>();
            Set(panel, "cookButton", cook);
            // The count is read before opening, so the assertions are relative to whatever earlier
            // tests left behind.
            int done = GameManager.GetMyParticipantInfo().TasksCompleted;
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            Assert.Equal(done + 1, GameManager.GetMyParticipantInfo().TasksCompleted);
            Assert.Equal("Untagged", go.tag);
            Frames.Wait(2f);
            // At 2 seconds cooking has not started; the next 0.6-second wait passes the 2.5-second
            // mark.
            Assert.False(animator.GetBool("IsCooking"));
            Frames.Wait(0.6f);
            Assert.True(animator.GetBool("IsCooking"));

            // Pressing E destroys the panel object, and the count check that follows shows that
            // closing does not count the task a second time.
            HostRun.Press("<Keyboard>/e");
            Assert.True(go == null);
            Assert.Equal(done + 1, GameManager.GetMyParticipantInfo().TasksCompleted);
            kit.NoErrors();
        }
    }
}
