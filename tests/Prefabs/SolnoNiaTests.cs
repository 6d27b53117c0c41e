/*
 * Builds the maze arcade panel by hand: a board holding a player and two ghosts, a joystick, and
 * score and timer texts. It then checks keyboard steering, the ignoreWrongMove option, and the
 * opening sequence that lays the first level. Make fills the panel's private fields by name but
 * leaves its GameObject inactive, so each test can change settings before switching it on. Key
 * presses go through InputQueue, and time passes with EngineLoop.Run or Frames.Wait.
 */
using System.Linq;
using Prefabs.UI.Task_Panels.Arcade;
using SolnoNia;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Maze = SolnoNia.SolnoNia;

namespace Tests.Prefabs
{
    public class SolnoNiaTests
    {
        static Maze Make(PanelKit kit, out SolnoNia_AgentPlayer player, out SolnoNia_AgentAI[] ghosts, out GameObject go)
        {
            var panel = kit.Panel<Maze>(out go);
            var board = kit.Rect("board", go.transform);
            player = kit.Add<SolnoNia_AgentPlayer>("player", board);
            var ghostArray = ghosts = Enumerable.Range(0, 2).Select(i => kit.Add<SolnoNia_AgentAI>("ghost" + i, board)).ToArray();
            var stick = kit.Rect("stick", go.transform);
            // The stick is switched off before the joystick component is added, so its images and
            // angles are set before the component starts running.
            stick.gameObject.SetActive(false);
            var joystick = stick.gameObject.AddComponent<ArcadeJoyStick_IO>();
            foreach (var image in new[] { "uprightImage", "pushedJoystick", "eventZone" }) Set(joystick, image, kit.Image(image, stick));
            var angles = new Utilities.SerializableDictionary<ArcadeJoyStick_IO.StickDirection, int>();
            // Each direction's angle is 45 times its enum value; a value of 2, for example, gives
            // 90.
            foreach (ArcadeJoyStick_IO.StickDirection d in System.Enum.GetValues(typeof(ArcadeJoyStick_IO.StickDirection))) angles[d] = 45 * (int)d;
            Set(joystick, "anglesInEachDirection", angles);
            Set(panel, "arcadeJoystick", joystick);
            Set(panel, "player", player);
            Set(panel, "AIs", ghostArray);
            Set(panel, "scoreText", kit.Add<SolnoNia_PixelText>("score", kit.Rect("score frame", go.transform)));
            Set(panel, "timerText", kit.Add<SolnoNia_PixelText>("timer", kit.Rect("timer frame", go.transform)));
            return panel;
        }

        [Fact]
        public void TheArrowsSteerThePlayerAndTheGhostsRunOnlyWhileThePlayerIsSteered()
        {
            using var kit = new PanelKit();
            var panel = Make(kit, out var player, out var ghosts, out var go);
            go.SetActive(true);
            EngineLoop.Run(2);
            // Before any key is pressed, no ghost is running.
            Assert.All(ghosts, g => Assert.False(g.IsRunning));

            InputQueue.Press("<Keyboard>/upArrow");
            EngineLoop.Run(3);
            // Holding up sets the player's direction to Up, and within the same three frames the
            // player and both ghosts are running.
            Assert.Equal(EDirection.Up, player.CurrentMoveDirection);
            Assert.True(player.IsRunning);
            Assert.All(ghosts, g => Assert.True(g.IsRunning));

            InputQueue.Release("<Keyboard>/upArrow");
            InputQueue.Press("<Keyboard>/leftArrow");
            EngineLoop.Run(3);
            Assert.Equal(EDirection.Left, player.CurrentMoveDirection);
            InputQueue.Release("<Keyboard>/leftArrow");
            EngineLoop.Run(3);
            // Once every arrow is released, the direction falls back to None and the ghosts stop.
            // So ghost movement follows whether the player is being steered, not where the player
            // is.
            Assert.Equal(EDirection.None, player.CurrentMoveDirection);
            Assert.All(ghosts, g => Assert.False(g.IsRunning));
            kit.NoErrors();
        }

        [Fact]
        public void IgnoringWrongMovesAStandingPlayerTakesNoTurnAndAMovingOneNoReversal()
        {
            using var kit = new PanelKit();
            var panel = Make(kit, out var player, out _, out var go);
            // Set before activation so the panel starts with the option on.
            Set(panel, "ignoreWrongMove", true);
            go.SetActive(true);

            InputQueue.Press("<Keyboard>/rightArrow");
            EngineLoop.Run(3);
            // With the option on, a right press on a standing player leaves its direction at None.
            Assert.Equal(EDirection.None, player.CurrentMoveDirection);
            InputQueue.Release("<Keyboard>/rightArrow");

            // SetMoveDir sets the player moving right directly, without going through input.
            player.SetMoveDir(Vector2.right);
            InputQueue.Press("<Keyboard>/leftArrow");
            EngineLoop.Run(3);
            // Left would reverse the rightward move, and the test expects it to be ignored.
            Assert.Equal(EDirection.Right, player.CurrentMoveDirection);
            InputQueue.Release("<Keyboard>/leftArrow");
            InputQueue.Press("<Keyboard>/upArrow");
            EngineLoop.Run(3);
            // Up is also ignored while the player moves right; the direction stays Right.
            Assert.Equal(EDirection.Right, player.CurrentMoveDirection);
            InputQueue.Release("<Keyboard>/upArrow");
            // One more frame lets the release be handled before errors are checked.
            EngineLoop.Run(1);
            kit.NoErrors();
        }
    

        [Fact]
        public void OpenedTheScreenRevealsAndFourSecondsLaterTheFirstMazeIsLaidOnTheBoardWithItsAgentsWaiting()
        {
            using var kit = new PanelKit();
            var canvas = kit.Rect("canvas");
            // The panel is placed under a canvas that has a CanvasScaler.
            canvas.gameObject.AddComponent<CanvasScaler>();
            var panel = Make(kit, out var player, out var ghosts, out var go);
            go.transform.SetParent(canvas, false);
            var screen = kit.Add<AnimatedPixelTransition>("transition", go.transform);
            var cover = kit.Image("cover", screen.transform);
            // The cover's material uses the shader found by the name Pixel Transition.
            cover.material = new Material(Shader.Find("Pixel Transition"));
            Set(screen, "transitionImage", cover);
            var data = ScriptableObject.CreateInstance<AnimatedPixelTransitionData>();
            // Only the Simple animation has data: a sprite made from a null texture over a 1 by 1
            // rect.
            data.textures = new Utilities.SerializableDictionary<AnimatedPixelTransitionData.EAnimation, AnimatedPixelTransitionData.AnimationData>
                { [AnimatedPixelTransitionData.EAnimation.Simple] = new() { sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero) } };
            Set(screen, "transitionData", data);
            Set(screen, "transitionDuration", 0.1f);
            Set(screen, "transitionCurve", AnimationCurve.Linear(0, 0, 1, 1));
            Set(screen, "transitionReverseCurve", AnimationCurve.Linear(0, 1, 1, 0));
            // The maze template stays inactive and is handed to the panel as its only level. The
            // test later checks that the laid level is a new object, not this one.
            var maze = kit.Keep(Frames.Inactive("maze"));
            maze.AddComponent<BoxCollider2D>().size = new Vector2(10, 8);
            Set(panel, "levels", new[] { maze.AddComponent<SolnoNia_Level>() });
            Set(panel, "transition", screen);
            Set(panel, "useTransitionScreenOnGameRestart", true);
            Set(panel, "gameMask", kit.Add<RectMask2D>("mask", go.transform));
            Set(panel, "rootRectTransform", kit.Rect("root", go.transform));
            Set(panel, "causticEffect", kit.Add<BriraVexShaderAnimation>("caustics", go.transform));
            // The player starts inactive; the test expects the panel to switch it on when the
            // level is laid.
            player.gameObject.SetActive(false);
            go.SetActive(true);

            // At 3 s no level sits under the board yet. By 4.5 s one does, and it is a copy rather
            // than the template.
            Frames.Wait(3f);
            Assert.Null(player.transform.parent.GetComponentInChildren<SolnoNia_Level>(true));
            Frames.Wait(1.5f);
            var laid = player.transform.parent.GetComponentInChildren<SolnoNia_Level>(true);
            Assert.NotNull(laid);
            Assert.NotSame(maze, laid.gameObject);
            Assert.True(player.gameObject.activeSelf);
            // The agents are placed but waiting: neither the player nor any ghost is running.
            Assert.False(player.IsRunning);
            Assert.All(ghosts, g => Assert.False(g.IsRunning));
            kit.NoErrors();
        }
    }
}
