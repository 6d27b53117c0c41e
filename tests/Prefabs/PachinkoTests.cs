/*
 * Tests the pachinko panel's scoring, lever and ball handling. The balls-left text shows a tally
 * of 13, and each goal value is taken off it. Reaching zero completes the task, locks input and
 * makes later goals score nothing. Launcher builds a panel with its lever images, ball prefab and
 * board, so launched balls appear as children of the board, where they can be moved or counted.
 */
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
        // A panel with its lever, launching the given ball prefab onto a board.
        static Pachinko_IO Launcher(PachinkoBall prefab, out TextMeshProUGUI left, out RectTransform board)
        {
            var root = new GameObject("pachinko");
            // The object stays inactive while its fields are set, so the panel starts with all
            // references present.
            root.SetActive(false);
            root.AddComponent<AudioSource>();
            var panel = root.AddComponent<Pachinko_IO>();
            left = new GameObject("left").AddComponent<TextMeshProUGUI>();
            board = new GameObject("board", typeof(RectTransform)).GetComponent<RectTransform>();
            // Copies of an inactive prefab start inactive, which is why a launched ball is
            // activated by hand before it is expected to move.
            prefab.gameObject.SetActive(false);
            Set(panel, "ballsLeftToCollect", left);
            Set(panel, "triggerImage", new GameObject("trigger", typeof(RectTransform)).AddComponent<Image>());
            Set(panel, "triggerArrow", new GameObject("arrow", typeof(RectTransform)).AddComponent<Image>());
            Set(panel, "ballPrefab", prefab);
            Set(panel, "ballParent", board);
            root.SetActive(true);
            return panel;
        }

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

            // 13 − 5 − 5 leaves 3 shown, and the task is not yet done.
            panel.BallHitGoal(ball, 5);
            panel.BallHitGoal(ball, 5);
            Assert.Equal("3", left.text);
            Assert.Null(completed);

            // The last 3 brings the tally to 0: the task completes, the CanvasGroup stops taking
            // input and the Task reports full progress.
            panel.BallHitGoal(ball, 3);
            Assert.True(completed);
            Assert.False(root.GetComponent<CanvasGroup>().interactable);
            Assert.Equal(1, root.GetComponent<Task>().Progress);

            // A ball still rolling after the win scores nothing more.
            int completions = 0;
            // This handler counts only completions after the win; a further goal must add none.
            panel.OnComplete += ok => completions++;
            panel.BallHitGoal(ball, 5);
            Assert.Equal(0, completions);
        }
    
        [Fact]
        public void APullLaunchesOneBallTheLeverMustComeBackBeforeTheNextAndABallOffTheBoardIsDroppedUnscored()
        {
            var prefab = new GameObject("ball prefab");
            Set(prefab.AddComponent<PachinkoBall>(), "rigidBody", prefab.AddComponent<Rigidbody2D>());
            var panel = Launcher(prefab.GetComponent<PachinkoBall>(), out var left, out var board);

            panel.PressTrigger();
            // The second press comes before the lever has returned, so only one ball is on the
            // board.
            panel.PressTrigger();
            Assert.Equal(1, board.childCount);

            // Moved far below the board, the ball is removed within two frames, and the tally
            // stays at 13.
            board.GetChild(0).localPosition = new Vector3(0, -500, 0);
            EngineLoop.Run(2);
            Assert.Equal(0, board.childCount);
            Assert.Equal("13", left.text);

            // After 400 frames the lever is back, and a press launches again.
            EngineLoop.Run(400);
            panel.PressTrigger();
            Assert.Equal(1, board.childCount);
        }

        [Fact]
        public void ALaunchedBallEnteringAGoalScoresItsValueThenShrinksIntoTheHoleAndIsRemoved()
        {
            // The ball is tagged Ball and given a collider, so the goal trigger treats it as a
            // ball.
            var prefab = new GameObject("ball prefab") { tag = "Ball" };
            prefab.AddComponent<CircleCollider2D>().radius = 0.5f;
            var ball = prefab.AddComponent<PachinkoBall>();
            Set(ball, "rigidBody", prefab.AddComponent<Rigidbody2D>());
            var panel = Launcher(ball, out var left, out var board);

            // A goal worth 5 wide enough to hold the launch point at once.
            var goal = new GameObject("goal");
            // A 100 by 100 trigger worth 5 already covers the launch point, so the ball is inside
            // it as soon as it is active.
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
            // 13 − 5 leaves 8, and the ball is marked as rolling into the hole.
            Assert.Equal("8", left.text);
            Assert.True(launched.RollingIntoHole);
            // The launch speed is gone: only what gravity added since the goal stopped the ball.
            Assert.InRange(launched.Rigidbody2D.velocity.magnitude, 0f, 1f);

            // Within 25 frames the ball has shrunk away and been destroyed without scoring a
            // second time.
            EngineLoop.Run(25);
            Assert.True(launched == null);
            Assert.Equal("8", left.text);
        }
    }
}
