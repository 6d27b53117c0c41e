using Prefabs.UI.Task_Panels.Common;
using Prefabs.UI.Task_Panels.Godzilla;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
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
    
        [Fact]
        public void APullLaunchesOneBallTheLeverMustComeBackBeforeTheNextAndABallOffTheBoardIsDroppedUnscored()
        {
            var root = new GameObject("pachinko");
            root.SetActive(false);
            root.AddComponent<AudioSource>();
            var panel = root.AddComponent<Pachinko_IO>();
            var left = new GameObject("left").AddComponent<TextMeshProUGUI>();
            var board = new GameObject("board", typeof(RectTransform)).GetComponent<RectTransform>();
            var prefab = new GameObject("ball prefab");
            Set(prefab.AddComponent<PachinkoBall>(), "rigidBody", prefab.AddComponent<Rigidbody2D>());
            prefab.SetActive(false);
            Set(panel, "ballsLeftToCollect", left);
            Set(panel, "triggerImage", new GameObject("trigger", typeof(RectTransform)).AddComponent<Image>());
            Set(panel, "triggerArrow", new GameObject("arrow", typeof(RectTransform)).AddComponent<Image>());
            Set(panel, "ballPrefab", prefab.GetComponent<PachinkoBall>());
            Set(panel, "ballParent", board);
            root.SetActive(true);

            panel.PressTrigger();
            panel.PressTrigger();
            Assert.Equal(1, board.childCount);

            board.GetChild(0).localPosition = new Vector3(0, -500, 0);
            EngineLoop.Run(2);
            Assert.Equal(0, board.childCount);
            Assert.Equal("13", left.text);

            EngineLoop.Run(400);
            panel.PressTrigger();
            Assert.Equal(1, board.childCount);
        }
    }
}
