/*
 * Checks toggle setting widgets. Ticking a toggle stores 1 both on its SettingObjectHandler and in
 * SettingsController, keyed by setting type, focus number and 0. A widget's opposing widget is
 * reloaded from its saved value when it shows the trigger value. A change on a setting with a
 * parent is copied to every shown sensitivity setting. Each setting uses its own focus number, so
 * values stored by one test are never read by another.
 */
using Handlers.SettingsHandler;
using Managers.SettingsManagers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class SettingValueHandlerTests
    {
        /// <summary>
        /// Builds a setting object of type SensitivityYK with the given focus and a toggle widget.
        /// One frame is run so the widget is set up before the toggle changes.
        /// </summary>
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
            // The value is read back under the General category with the key (SensitivityYK,
            // focus, 0) and a default of 0, so an unsaved value would read as 0.
            Assert.Equal(1f, SettingsController.GetFloatSetting(BaseSetting.SettingType.General, BaseSetting.SettingType.SensitivityYK, 101, 0));
        }

        [Fact]
        public void AnOpposingWidgetShowingItsTriggerValueIsReloadedFromItsSavedSetting()
        {
            var (setting, toggle) = ToggleSetting(102);
            var (opposite, oppositeToggle) = ToggleSetting(103);
            setting.oppositeSettingObject = opposite;
            // The opposite widget shows 1, its trigger value, and its saved value is 0. Ticking
            // this setting reloads the opposite widget from that 0, which unticks it.
            setting.oppositeSettingValue = 1f;
            oppositeToggle.isOn = true;
            SettingsController.SetFloatSetting((BaseSetting.SettingType.SensitivityYK, 103, 0), 0f);

            toggle.isOn = true;

            Assert.False(oppositeToggle.isOn);
            Assert.Equal(0f, opposite.value);
        }

        [Fact]
        public void ASensitivityChangeUnderAParentSettingIsCopiedToEveryShownSettingButNotToHiddenOnes()
        {
            var ui = new GameObject("settings ui").AddComponent<SettingsUIController>();
            var (source, sourceToggle) = ToggleSetting(104);
            // The source is retyped to SensitivityXK and made its own parent setting. The shown
            // copy keeps type SensitivityYK, so its value is stored under SensitivityYK with focus
            // 105.
            source.type = BaseSetting.SettingType.SensitivityXK;
            source.parentToToggle = BaseSetting.SettingType.SensitivityXK;
            var (shown, shownToggle) = ToggleSetting(105);
            var (hidden, hiddenToggle) = ToggleSetting(106);
            // The hidden setting's object is inactive, so the copy skips it and it keeps 0.
            hidden.gameObject.SetActive(false);
            var (fov, fovToggle) = ToggleSetting(107);
            fov.type = BaseSetting.SettingType.FOV;
            // These are the setting objects the settings UI controller walks when copying the
            // change.
            ui.SettingObjects.AddRange(new[] { source, shown, hidden, fov });
            try
            {
                sourceToggle.isOn = true;

                Assert.True(shownToggle.isOn);
                Assert.Equal(1f, shown.value);
                Assert.Equal(1f, SettingsController.GetFloatSetting(BaseSetting.SettingType.General, BaseSetting.SettingType.SensitivityYK, 105, 0));
                Assert.False(hiddenToggle.isOn);
                Assert.Equal(0f, hidden.value);
                // Only the sensitivity settings take it: a shown FOV setting keeps its own.
                Assert.False(fovToggle.isOn);
                Assert.Equal(0f, fov.value);
            }
            finally
            {
                foreach (var obj in new Object[] { ui.gameObject, source.gameObject, shown.gameObject, hidden.gameObject, fov.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
