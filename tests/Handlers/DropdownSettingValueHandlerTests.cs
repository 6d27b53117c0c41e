/*
 * Checks that a dropdown setting records the chosen option's index on the setting object beside
 * it. The dropdown, the setting object and the value handler share one GameObject, which is built
 * inactive, activated, and given one frame to start. Setting dropdown.value to 2 then shows up as
 * currentOptionIndex 2 and as the string 2.
 */
using System.Collections.Generic;
using Handlers;
using Handlers.SettingsHandler;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class DropdownSettingValueHandlerTests
    {
        [Fact]
        public void PickingAnOptionRecordsItsIndexOnTheSettingObject()
        {
            // The setting's object as the settings screen holds it: its dropdown and its value handler beside it.
            var go = Frames.Inactive("setting");
            var dropdown = go.AddComponent<TMP_Dropdown>();
            dropdown.options = new List<TMP_Dropdown.OptionData> { new("Low"), new("Medium"), new("High") };
            var setting = go.AddComponent<SettingObjectHandler>();
            go.AddComponent<DropdownSettingValueHandler>().dropdown = dropdown;
            go.SetActive(true);
            EngineLoop.RunFrame();

            dropdown.value = 2;

            Assert.Equal(2, setting.currentOptionIndex);
            Assert.Equal("2", go.GetComponent<DropdownSettingValueHandler>().GetValueFromUIString());
        }
    }
}
