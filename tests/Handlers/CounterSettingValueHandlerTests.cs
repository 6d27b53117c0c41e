/*
 * Checks a counter setting that shows a whole number in a text field and steps it with an up and a
 * down button, kept between a minimum and a maximum that are chosen by player count. The setting
 * object is built inactive and its handler's fields are wired first. It is then activated, and one
 * frame runs so the handler's startup code has run before any value is set. The test then presses
 * the buttons and reads the value back both as a string and as a float.
 */
using Handlers;
using Handlers.SettingsHandler;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class CounterSettingValueHandlerTests
    {
        [Fact]
        public void TheCounterStepsByItsButtonsWithinTheBoundsForThePlayerCount()
        {
            // The counter's setting object as the settings screen holds it: its text, its two buttons, and bounds
            // for no player (entry 0) and one player (entry 1).
            var go = Frames.Inactive("setting");
            go.AddComponent<SettingObjectHandler>();
            var handler = go.AddComponent<CounterSettingValueHandler>();
            handler.counter = new GameObject("count").AddComponent<TextMeshProUGUI>();
            handler.upButton = new GameObject("up").AddComponent<Button>();
            handler.downButton = new GameObject("down").AddComponent<Button>();
            handler.minimumValues = new[] { 1, 1 };
            handler.maximumValues = new[] { 2, 2 };
            go.SetActive(true);
            EngineLoop.RunFrame();

            // SetValueToUI(0) shows 1, the minimum, so down is disabled. One press of up gives 2,
            // the maximum, which disables up, and a second press stays at 2. Down then returns to
            // 1 and enables up again.
            handler.SetValueToUI(0);
            Assert.Equal("1", handler.GetValueFromUIString());
            Assert.False(handler.downButton.interactable);

            handler.upButton.onClick.Invoke();
            Assert.Equal(2f, handler.GetValueFromUI());
            Assert.False(handler.upButton.interactable);
            handler.upButton.onClick.Invoke();
            Assert.Equal(2f, handler.GetValueFromUI());

            handler.downButton.onClick.Invoke();
            Assert.Equal(1f, handler.GetValueFromUI());
            Assert.True(handler.upButton.interactable);
        }
    }
}
