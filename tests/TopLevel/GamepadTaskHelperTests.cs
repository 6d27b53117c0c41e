using System.Collections.Generic;
using System.Linq;
using UnityEngine;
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
            var tab = new GamepadHelperCollection { gamepadHelpers = helpers, columnLength = 1 };
            helper.SetHelpers(tab, 0);
            Set(helper, "secondaryGamepadHelpers", new List<GamepadHelper>(helpers));
            Set(helper, "isHorizontal", true);
            Set(helper, "isSelected", true);
            void Press(int at, Vector2 way)
            {
                helper.SetCurrentIndex(at);
                tab.OnNavigation(0, at);
                typeof(GamepadTaskHelper).GetMethod("DetermineNavigation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(helper, new object[] { 0, way, true, way.x > 0 });
            }
            try
            {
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
    }
}
