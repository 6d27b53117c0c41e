/*
 * Checks slider, counter and cycling setting widgets. Each one is built by Widget<T> on an
 * inactive setting object of type SensitivityYK with integer values and its own focus number.
 * Every test fills the widget's fields and then activates it, so the widget starts with all its
 * references in place. The tests cover value display and scaling, range overrides, boolean ranges,
 * lobby rescaling and clamping a value to an option list.
 */
using Handlers;
using Handlers.SettingsHandler;
using Managers.SettingsManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class SettingWidgetTests
    {
        /// <summary>A setting's object with its widget of type T, as the settings panel holds them.</summary>
        private static T Widget<T>(int focus) where T : SettingValueHandler
        {
            // The object starts inactive so the caller can fill the widget's fields before Unity
            // starts it up.
            var go = Frames.Inactive("setting " + focus);
            var setting = go.AddComponent<SettingObjectHandler>();
            setting.type = BaseSetting.SettingType.SensitivityYK;
            setting.focus = focus;
            // INTEGER is the default setting type here. One counter test switches it to BOOLEAN
            // later.
            setting.settingObject.settingType = GameSettingsHandler.SettingsObject.SettingType.INTEGER;
            return go.AddComponent<T>();
        }

        [Fact]
        public void DraggingASliderShowsItsScaledValueAndReleasingItStoresTheSetting()
        {
            var widget = Widget<SliderSettingValueHandler>(201);
            widget.slider = widget.gameObject.AddComponent<Slider>();
            widget.slider.maxValue = 10;
            widget.valueText = new GameObject("value").AddComponent<TextMeshProUGUI>();
            widget.valueMultiplier = 10;
            widget.gameObject.SetActive(true);
            EngineLoop.RunFrame();

            // The slider value 4 times the multiplier 10 is shown as "40". Nothing is stored yet,
            // so the saved value still reads 0.
            widget.slider.value = 4;
            Assert.Equal("40", widget.valueText.text);
            Assert.Equal(0f, SettingsController.GetFloatSetting(BaseSetting.SettingType.General, BaseSetting.SettingType.SensitivityYK, 201, 0));

            widget.SendSettings();
            // SendSettings stores the raw slider value 4, not the displayed 40.
            Assert.Equal(4f, SettingsController.GetFloatSetting(BaseSetting.SettingType.General, BaseSetting.SettingType.SensitivityYK, 201, 0));
        }

        [Fact]
        public void ASlidersRangeFollowsTheRoomsOverridesAndMinusOneRestoresItsOwn()
        {
            var widget = Widget<SliderSettingValueHandler>(202);
            widget.slider = widget.gameObject.AddComponent<Slider>();
            widget.slider.maxValue = 10;
            widget.slider.value = 8;
            widget.gameObject.SetActive(true);

            // An override range of 2 to 5 lowers the slider's value from 8 to 5 and raises its
            // minimum to 2.
            widget.SyncMinMaxValues(2, 5);
            Assert.Equal(5f, widget.slider.value);
            Assert.Equal(2f, widget.slider.minValue);

            // Passing -1 for both bounds brings back the slider's own range, 0 to 10.
            widget.SyncMinMaxValues(-1, -1);
            Assert.Equal(0f, widget.slider.minValue);
            Assert.Equal(10f, widget.slider.maxValue);
        }

        [Fact]
        public void ACounterShowsItsValueOrItsTextAndABooleanSettingCountsToOne()
        {
            var counter = Widget<CounterSliderSettingValueHandler>(203);
            counter.slider = counter.gameObject.AddComponent<SoundUISlider>();
            counter.slider.maxValue = 10;
            counter.counter = new GameObject("count").AddComponent<TextMeshProUGUI>();
            // Only the value 0 has a text, "Off". It is shown only while areValuesTexts is set.
            counter.valueTexts = new[] { new CounterSliderSettingValueHandler.CounterSliderTextValue { value = 0, text = "Off", translationKey = "" } };
            counter.gameObject.SetActive(true);
            EngineLoop.RunFrame();

            // With areValuesTexts off, the counter shows the plain number.
            counter.slider.value = 7;
            Assert.Equal("7", counter.counter.text);

            counter.areValuesTexts = true;
            counter.slider.value = 0;
            Assert.Equal("Off", counter.counter.text);

            counter.GetComponent<SettingObjectHandler>().settingObject.settingType = GameSettingsHandler.SettingsObject.SettingType.BOOLEAN;
            // Once the setting is BOOLEAN, setting a value limits the slider's maximum to 1.
            counter.SetValueToUI(0);
            Assert.Equal(1f, counter.slider.maxValue);
        }

        [Fact]
        public void InALobbyACountersRangeIsCappedBelowThePlayerCountAndItsValueRescaled()
        {
            var counter = Widget<CounterSliderSettingValueHandler>(204);
            counter.slider = counter.gameObject.AddComponent<SoundUISlider>();
            counter.slider.maxValue = 10;
            counter.slider.value = 5;
            counter.counter = new GameObject("count").AddComponent<TextMeshProUGUI>();
            // The single range here is 1 to 2. In the lobby context the maximum becomes 2, and the
            // old value 5 out of 10 shows as 1, which is 5/10 × 2.
            counter.minimumValues = new[] { 1 };
            counter.maximumValues = new[] { 2 };
            counter.gameObject.SetActive(true);
            GameSettingsHandler.Instance.launchContext = GameSettingsHandler.LaunchContext.LOBBY;

            counter.SetValueToUI(5);

            Assert.Equal(2f, counter.slider.maxValue);
            Assert.Equal(1f, counter.slider.value);
            Assert.Equal("1", counter.counter.text);
        }
    
        [Fact]
        public void ACyclingSettingShowsTheOptionOfItsValueClampedToItsOptions()
        {
            var cycle = Widget<CyclingSettingValueHandler>(205);
            cycle.button = cycle.gameObject.AddComponent<Button>();
            cycle.text = new GameObject("option").AddComponent<TextMeshProUGUI>();
            cycle.possibleValues = new[] { "Low", "Medium", "High" };
            cycle.gameObject.SetActive(true);
            EngineLoop.RunFrame();

            // The value 7.9 is clamped to the last index, 2, which is "High". The value -2 is
            // clamped to index 0, which is "Low".
            cycle.SetValueToUI(7.9f);
            Assert.Equal("High", cycle.text.text);
            Assert.Equal(2f, cycle.GetValueFromUI());
            cycle.SetValueToUI(-2);
            Assert.Equal("Low", cycle.GetValueFromUIString());
        }
    }
}
