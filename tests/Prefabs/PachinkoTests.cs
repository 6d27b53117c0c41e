using Prefabs.UI.Task_Panels.Common;
using Prefabs.UI.Task_Panels.Godzilla;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class PachinkoTests
    {
        [Fact]
        public void GoalValuesCountDownToThirteenThenTheTaskCompletesAndThePanelStopsTakingInput()
        {
            var root = new GameObject("pachinko");
            root.SetActive(false);
            root.AddComponent<AudioSource>();
            var panel = root.AddComponent<Pachinko_IO>();
            var left = new GameObject("left").AddComponent<TextMeshProUGUI>();
            Set(panel, "ballsLeftToCollect", left);
            root.SetActive(true);
            bool? completed = null;
            panel.OnComplete += ok => completed = ok;
            var ball = new GameObject("ball").AddComponent<Rigidbody2D>();

            panel.BallHitGoal(ball, 5);
            panel.BallHitGoal(ball, 5);
            Assert.Equal("3", left.text);
            Assert.Null(completed);

            panel.BallHitGoal(ball, 3);
            Assert.True(completed);
            Assert.False(root.GetComponent<CanvasGroup>().interactable);
            Assert.Equal(1, root.GetComponent<Task>().Progress);
        }
    }
}
