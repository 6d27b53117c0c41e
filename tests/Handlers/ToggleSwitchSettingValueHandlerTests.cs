/*
 * Checks the toggle-switch setting widget. A value of 0.5 or more turns the toggle on, shows the
 * right-hand object and stores 1 for the setting it sits on. A value of 0.4 turns the toggle off,
 * shows the left-hand object and reads back as 0.
 */
using Handlers.SettingsHandler;
using Managers.SettingsManagers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class ToggleSwitchSettingValueHandlerTests
    {
        [Fact]
        public void AValueFromTheDataTurnsTheSwitchToItsSideFromOneHalfUpAndStoresTheSetting()
        {
            var go = new GameObject("setting 301");
            var setting = go.AddComponent<SettingObjectHandler>();
            setting.type = BaseSetting.SettingType.SensitivityYK;
            setting.focus = 301;
            var widget = go.AddComponent<ToggleSwitchSettingValueHandler>();
            widget.toggle = go.AddComponent<Toggle>();
            widget.leftObj = Parts.Child(widget, "off");
            widget.rightObj = Parts.Child(widget, "on");
            EngineLoop.RunFrame();

            widget.SetValueToUI(0.5f);
            Assert.True(widget.toggle.isOn);
            Assert.True(widget.rightObj.activeSelf);
            Assert.False(widget.leftObj.activeSelf);
            // The stored value is read under General, with the same setting type and focus 301
            // that the SettingObjectHandler was given; 0 is only the fallback.
            Assert.Equal(1f, SettingsController.GetFloatSetting(BaseSetting.SettingType.General, BaseSetting.SettingType.SensitivityYK, 301, 0));

            widget.SetValueToUI(0.4f);
            Assert.False(widget.toggle.isOn);
            Assert.False(widget.rightObj.activeSelf);
            Assert.True(widget.leftObj.activeSelf);
            Assert.Equal(0f, widget.GetValueFromUI());
        }
    }
}
