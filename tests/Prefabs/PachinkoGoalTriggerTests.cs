using Prefabs.UI.Task_Panels.Godzilla;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class PachinkoGoalTriggerTests
    {
        [Fact]
        public void ALaunchedBallEnteringAGoalScoresItsValueThenShrinksIntoTheHoleAndIsRemoved()
        {
            var root = new GameObject("pachinko");
            root.SetActive(false);
            root.AddComponent<AudioSource>();
            var panel = root.AddComponent<Pachinko_IO>();
            var left = new GameObject("left").AddComponent<TextMeshProUGUI>();
            var board = new GameObject("board", typeof(RectTransform)).GetComponent<RectTransform>();
            var prefab = new GameObject("ball prefab") { tag = "Ball" };
            prefab.AddComponent<CircleCollider2D>().radius = 0.5f;
            var ball = prefab.AddComponent<PachinkoBall>();
            Set(ball, "rigidBody", prefab.AddComponent<Rigidbody2D>());
            prefab.SetActive(false);
            Set(panel, "ballsLeftToCollect", left);
            Set(panel, "triggerImage", new GameObject("trigger", typeof(RectTransform)).AddComponent<Image>());
            Set(panel, "triggerArrow", new GameObject("arrow", typeof(RectTransform)).AddComponent<Image>());
            Set(panel, "ballPrefab", ball);
            Set(panel, "ballParent", board);
            root.SetActive(true);

            // A goal worth 5 wide enough to hold the launch point at once.
            var goal = new GameObject("goal");
            var area = goal.AddComponent<BoxCollider2D>();
            area.size = new Vector2(100, 100);
            area.isTrigger = true;
            Set(goal.AddComponent<PachinkoGoalTrigger>(), "master", panel);
            Set(goal.GetComponent<PachinkoGoalTrigger>(), "goalValue", (byte)5);

            panel.PressTrigger();
            Assert.Equal(1, board.childCount);
            var launched = board.GetChild(0).GetComponent<PachinkoBall>();
            launched.gameObject.SetActive(true);
            EngineLoop.Run(2);
            Assert.Equal("8", left.text);
            Assert.True(launched.RollingIntoHole);
            // The launch speed is gone: only what gravity added since the goal stopped the ball.
            Assert.InRange(launched.Rigidbody2D.velocity.magnitude, 0f, 1f);

            EngineLoop.Run(25);
            Assert.True(launched == null);
            Assert.Equal("8", left.text);
        }
    }
}
