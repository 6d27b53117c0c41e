/*
 * Checks the map scroll helper, which turns its arrow buttons and the gamepad's right stick into
 * OnArrowClicked events on the navigation handler, reported as (right, byGamepad). Each test
 * builds the helper inactive, fills its parts and records events. In finally it unsubscribes and
 * destroys, because the navigation handler is reached through the ControlsManager singleton and
 * outlives the test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class GamepadMapScrollHelperTests
    {
        [Fact]
        public void AnArrowButtonMovesTheMapThatWayOnTheNextFrame()
        {
            var go = Frames.Inactive("map scroll");
            var helper = go.AddComponent<GamepadMapScrollHelper>();
            Parts.Fill(helper);
            var moves = new List<(bool right, bool byGamepad)>();
            void Moved(bool right, bool byGamepad) => moves.Add((right, byGamepad));
            var navigation = ControlsManager.Instance.InputHandler.InputHandlerNavigation;
            navigation.OnArrowClicked += Moved;
            go.SetActive(true);
            try
            {
                // One frame runs after activation before the buttons are fetched and clicked.
                EngineLoop.RunFrame();
                var buttons = go.GetComponentsInChildren<Button>();
                buttons[1].onClick.Invoke();
                // The click is reported on the following frame, not at once: buttons[1] gives
                // (true, true), and buttons[0] later gives (false, true).
                Assert.Empty(moves);
                EngineLoop.RunFrame();
                Assert.Equal((true, true), Assert.Single(moves));
                buttons[0].onClick.Invoke();
                Frames.Wait(0.05f);
                Assert.Equal((false, true), moves[1]);
            }
            finally
            {
                navigation.OnArrowClicked -= Moved;
                Object.DestroyImmediate(go);
            }
        }

        [Fact]
        public void TheArrowsKeepTheColourTheyWereGivenAsTheScrollerComesOn()
        {
            var go = Frames.Inactive("map scroll");
            var helper = go.AddComponent<GamepadMapScrollHelper>();
            Parts.Fill(helper);
            var left = (Image)Fields.Get(helper, "leftArrow");
            // Grey set before activation must survive the scroller coming on; the untouched right
            // arrow stays white.
            left.color = Color.gray;
            try
            {
                go.SetActive(true);
                Assert.Equal(Color.gray, left.color);
                Assert.Equal(Color.white, ((Image)Fields.Get(helper, "rightArrow")).color);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }

        [Fact]
        public void TheRightStickMovesTheMapOnceAPushWhileTheScrollerIsOnAndNotAtAllOnceItIsOffOrGone()
        {
            // A virtual gamepad supplies the stick input and is removed in finally.
            var pad = InputSystem.AddDevice("Gamepad");
            var go = Frames.Inactive("map scroll");
            var helper = go.AddComponent<GamepadMapScrollHelper>();
            Parts.Fill(helper);
            var moves = new List<(bool right, bool byGamepad)>();
            void Moved(bool right, bool byGamepad) => moves.Add((right, byGamepad));
            var navigation = ControlsManager.Instance.InputHandler.InputHandlerNavigation;
            navigation.OnArrowClicked += Moved;
            // One push: stick fully right, then back to centre, each held 0.05s.
            void Push()
            {
                InputQueue.Move("<Gamepad>/rightStick", new Vector2(1, 0));
                Frames.Wait(0.05f);
                InputQueue.Move("<Gamepad>/rightStick", Vector2.zero);
                Frames.Wait(0.05f);
            }
            try
            {
                Frames.Wait(0.05f);
                go.SetActive(true);
                EngineLoop.RunFrame();
                // A first click and wait settle the scroller; its move is cleared so only pushes
                // are counted.
                go.GetComponentsInChildren<Button>()[1].onClick.Invoke();
                Frames.Wait(0.05f);
                moves.Clear();

                // Switched off and on again with the gamepad in, the scroller moves the map once a push.
                go.SetActive(false);
                go.SetActive(true);
                Push();
                Assert.Equal((true, true), Assert.Single(moves));

                // Off, and then gone, it moves nothing.
                go.SetActive(false);
                Push();
                go.SetActive(true);
                // Destroyed while active, the helper must not pass the next push on.
                Object.DestroyImmediate(go);
                Push();
                // Still only the move from the first push.
                Assert.Single(moves);
            }
            finally
            {
                navigation.OnArrowClicked -= Moved;
                Object.DestroyImmediate(go);
                InputSystem.RemoveDevice(pad);
            }
        }
    }
}
