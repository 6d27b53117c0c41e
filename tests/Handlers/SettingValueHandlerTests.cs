using Handlers.SettingsHandler;
using Managers.SettingsManagers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class SettingValueHandlerTests
    {
        private static (SettingObjectHandler setting, Toggle toggle) ToggleSetting(int focus)
        {
            var go = new GameObject("setting " + focus);
            var toggle = go.AddComponent<Toggle>();
            var setting = go.AddComponent<SettingObjectHandler>();
            setting.type = BaseSetting.SettingType.SensitivityYK;
            setting.focus = focus;
            go.AddComponent<ToggleSettingValueHandler>().toggle = toggle;
            EngineLoop.RunFrame();
            return (setting, toggle);
        }

        [Fact]
        public void TickingAToggleStoresTheSettingOnItsObjectAndInTheSettings()
        {
            var (setting, toggle) = ToggleSetting(101);

            toggle.isOn = true;

            Assert.Equal(1f, setting.value);
            Assert.Equal(1f, SettingsController.GetFloatSetting(BaseSetting.SettingType.General, BaseSetting.SettingType.SensitivityYK, 101, 0));
        }

        [Fact]
        public void AnOpposingWidgetShowingItsTriggerValueIsReloadedFromItsSavedSetting()
        {
            var (setting, toggle) = ToggleSetting(102);
            var (opposite, oppositeToggle) = ToggleSetting(103);
            setting.oppositeSettingObject = opposite;
            setting.oppositeSettingValue = 1f;
            oppositeToggle.isOn = true;
            SettingsController.SetFloatSetting((BaseSetting.SettingType.SensitivityYK, 103, 0), 0f);

            toggle.isOn = true;

            Assert.False(oppositeToggle.isOn);
            Assert.Equal(0f, opposite.value);
        }
    }
}
