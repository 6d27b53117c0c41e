/*
 * Checks that each arrow button of the map scroll helper raises the navigation's OnArrowClicked
 * with its direction and the gamepad flag, one frame after the click. The handler is removed in
 * the finally block because the navigation object outlives this test.
 */
using System.Collections.Generic;
using UnityEngine;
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
                EngineLoop.RunFrame();
                var buttons = go.GetComponentsInChildren<Button>();
                // The second button is the right arrow, the first the left arrow.
                buttons[1].onClick.Invoke();
                // Nothing is raised during the click itself; the event comes on the next frame.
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
    }
}
