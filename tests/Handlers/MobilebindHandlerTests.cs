/*
 * Builds two mobile option buttons that share one client settings object. Option 0 turns the
 * joystick on and off and lists option 1 among its other buttons, and option 1 picks the
 * joystick's side. Clicking the first shows the second labelled Left, clicking the second flips it
 * to Right and sets the right-side setting, and clicking the first again turns the joystick off
 * and hides the side option.
 */
using Handlers.CommonHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class MobilebindHandlerTests
    {
        [Fact]
        public void TheJoystickOptionTurnsTheJoystickOnAndShowsItsSideOptionWhichSwitchesToTheRight()
        {
            // The popup manager is created so PopupManager.Instance exists for the LastMultiChoice
            // check, which must stay 0 after the joystick is turned on.
            new GameObject("popups").AddComponent<PopupManager>();
            var settings = Frames.Inactive("client settings").AddComponent<ClientSettings>();
            MobilebindHandler Option(int id)
            {
                var option = UIParts.Prefab<MobilebindHandler>("mobile option " + id);
                Set(option, "buttonId", id);
                Set(option, "clientSettings", settings);
                return option;
            }
            MobilebindHandler joystick = Option(0), side = Option(1);
            Set(joystick, "OtherButtons", new[] { side });
            joystick.gameObject.SetActive(true);
            try
            {
                ((Button)Get(joystick, "button")).onClick.Invoke();
                Assert.True(MobilebindHandler.joystickActive);
                Assert.True(settings.joystickOption.Value);
                Assert.True(((Image)Get(joystick, "check")).enabled);
                Assert.True(side.gameObject.activeSelf);
                Assert.Equal("Left", ((TextMeshProUGUI)Get(side, "text")).text);
                Assert.Equal(0, PopupManager.Instance.LastMultiChoice);

                ((Button)Get(side, "button")).onClick.Invoke();
                Assert.True(settings.joystickOnRight.Value);
                Assert.Equal("Right", ((TextMeshProUGUI)Get(side, "text")).text);

                ((Button)Get(joystick, "button")).onClick.Invoke();
                Assert.False(MobilebindHandler.joystickActive);
                Assert.False(side.gameObject.activeSelf);
            }
            finally
            {
                // joystickActive is static, so it is reset here. The two joystick prefs keys are
                // deleted as well, so the choices made here do not carry into later tests.
                MobilebindHandler.joystickActive = false;
                foreach (var key in new[] { "joystick option", "joystick on right" }) PlayerPrefs.DeleteKey(key);
            }
        }
    }
}
