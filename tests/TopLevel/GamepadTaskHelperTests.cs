/*
 * Checks the gamepad task helper's navigation within one tab and its left-stick slider state. The
 * first test sets the current index, tells the tab of it, then calls the private
 * DetermineNavigation by reflection. The second attaches a virtual gamepad and task input, enables
 * navigation and sliding, and follows a stick push and release.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class GamepadTaskHelperTests
    {
        [Fact]
        public void ManualNavigationInASingleTabMovesAlongItInsteadOfRunningPastTheTabs()
        {
            var go = Frames.Inactive("task helper");
            var helper = Parts.Lists(go.AddComponent<GamepadTaskHelper>());
            var helpers = Enumerable.Range(0, 3).Select(i => { var h = Parts.Child(helper, "h" + i).AddComponent<GamepadHelper>(); h.isHorizontal = true; return h; }).ToList();
            // Three horizontal helpers in a single tab of column length 1, also listed as the
            // secondary helpers.
            var tab = new GamepadHelperCollection { gamepadHelpers = helpers, columnLength = 1 };
            helper.SetHelpers(tab, 0);
            Set(helper, "secondaryGamepadHelpers", new List<GamepadHelper>(helpers));
            Set(helper, "isHorizontal", true);
            Set(helper, "isSelected", true);
            void Press(int at, Vector2 way)
            {
                helper.SetCurrentIndex(at);
                tab.OnNavigation(0, at);
                // Arguments: tab 0, the direction, true, and whether the direction points right.
                typeof(GamepadTaskHelper).GetMethod("DetermineNavigation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(helper, new object[] { 0, way, true, way.x > 0 });
            }
            try
            {
                // From index 1, right goes to 2 and left to 0; from index 0 both directions leave
                // it at 0.
                Press(1, Vector2.right);
                Assert.Equal(2, helper.GetCurrentIndex());
                Press(1, Vector2.left);
                Assert.Equal(0, helper.GetCurrentIndex());
                Press(0, Vector2.right);
                Assert.Equal(0, helper.GetCurrentIndex());
                Press(0, Vector2.left);
                Assert.Equal(0, helper.GetCurrentIndex());
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }

        [Fact]
        public void ASliderStickPushedBackAndLetGoFreesTheSliderAndTheStick()
        {
            var pad = InputSystem.AddDevice("Gamepad");
            var input = Parts.TaskInput();
            var go = Frames.Inactive("task helper");
            var helper = Parts.Lists(go.AddComponent<GamepadTaskHelper>());
            var slider = Parts.Child(helper, "slider").AddComponent<JoystickSliderHelper>();
            slider.slider = slider.gameObject.AddComponent<UnityEngine.UI.Slider>();
            helper.SetHelpers(new GamepadHelperCollection { gamepadHelpers = new List<GamepadHelper> { slider }, columnLength = 1 }, 0);
            Set(helper, "needsLJoyStickSlider", true);
            go.SetActive(true);
            helper.SetNavigation(true);
            helper.SetCanSlide(true);
            helper.OnGamepadConnected();
            try
            {
                // Stick pushed left starts the slide, seen as GetIsSliding(1); centring it ends
                // both flags.
                InputQueue.Move("<Gamepad>/leftStick", new Vector2(-1, 0));
                Frames.Wait(0.05f);
                Assert.True(helper.GetLeftSliderMoving() && helper.GetIsSliding(1));
                InputQueue.Move("<Gamepad>/leftStick", Vector2.zero);
                Frames.Wait(0.05f);
                Assert.False(helper.GetLeftSliderMoving() || helper.GetIsSliding(1));
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(input.gameObject);
                InputSystem.RemoveDevice(pad);
            }
        }
    }
}
