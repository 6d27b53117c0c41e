/*
 * Builds the presets panel by hand and checks saving, overwriting, loading, deleting and start-up
 * merging of presets. Stored presets live as one JSON dictionary under the "GeneratedPresets"
 * prefs key, which the tests write with Store and read back with StoredPresets. The built-in
 * presets are a private static field of GameDataManager, replaced through reflection. Each test
 * gets a fresh panel from the constructor and calls Open to run Init and then show it. Dispose
 * destroys every object made, the rows and the settings handler singleton, and resets the prefs
 * key, the built-in field and the current map.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Handlers;
using Handlers.SettingsHandler;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class PresetPanelTests : IDisposable
    {
        private readonly PresetPanelHandler panel;
        private readonly TMP_InputField nameInput;
        private readonly GameObject deletePopup;
        /// <summary>
        /// This holds every object created through Make, plus the two modular buttons, so Dispose
        /// can destroy them all.
        /// </summary>
        private readonly List<Object> made = new List<Object>();

        /// <summary>The presets panel as the settings scene holds it, with its row prefab and popups.</summary>
        public PresetPanelTests()
        {
            // Presets stored by an earlier run would change what the panel loads, so the key is
            // cleared before building.
            PlayerPrefs.DeleteKey("GeneratedPresets");
            var go = Make("presets");
            // The panel's object starts inactive, so the fields below are filled in before the
            // component becomes active in Open.
            go.SetActive(false);
            panel = go.AddComponent<PresetPanelHandler>();
            var row = Make("row prefab");
            row.AddComponent<PresetRow>().SelectedBorder = Make("border");
            row.GetComponent<PresetRow>().deleteTarget = Make("delete").AddComponent<Button>();
            row.GetComponent<PresetRow>().SelectedBorder.transform.SetParent(row.transform);
            row.GetComponent<PresetRow>().deleteTarget.transform.SetParent(row.transform);
            row.AddComponent<GamepadNavHelper>().enabled = false;
            Fields.Set(panel, "GOPresetRow", row);
            // One container serves as both the preset container and the content container.
            var container = Make("container").AddComponent<RectTransform>();
            container.SetParent(go.transform);
            Fields.Set(panel, "PresetContainer", container);
            Fields.Set(panel, "ContentContainer", container);
            Fields.Set(panel, "PresetScroll", go.AddComponent<ScrollRect>());
            Fields.Set(panel, "NewSavePopup", Make("new"));
            Fields.Set(panel, "OverwriteSavePopup", Make("overwrite"));
            Fields.Set(panel, "DeleteSavePopup", deletePopup = Make("delete popup"));
            Fields.Set(panel, "DeletePromptText", Make("prompt").AddComponent<TextMeshProUGUI>());
            Fields.Set(panel, "SavePanelPresetIdText", nameInput = Make("name").AddComponent<TMP_InputField>());
            made.Add((panel.LoadButton = UIParts.ModularButton("load")).gameObject);
            made.Add((panel.SaveButton = UIParts.ModularButton("save")).gameObject);
            panel.overwriteTarget = Make("overwrite target");
            panel.deleteTarget = Make("delete target");
            // All three popups start hidden, so a popup found active after a call shows that the
            // call opened it.
            foreach (var popup in new[] { "NewSavePopup", "OverwriteSavePopup", "DeleteSavePopup" })
                ((GameObject)Fields.Get(panel, popup)).SetActive(false);
            // The built-in list holds one preset, id "0" named Classic, and tests that need more
            // add to it.
            BuiltInPresets.SetValue(null, new SettingsPresetConfigs { Prefabs = { new SettingsPresetConfig { Id = "0", Name = "Classic" } } });
        }

        /// <summary>The settings panel starts the presets and shows them.</summary>
        private void Open()
        {
            panel.Init();
            panel.gameObject.SetActive(true);
        }

        private GameObject Make(string name)
        {
            var go = new GameObject(name);
            made.Add(go);
            return go;
        }

        private static void Store(Dictionary<string, Preset> presets) =>
            PlayerPrefs.SetString("GeneratedPresets", JsonConvert.SerializeObject(presets));

        private static Preset Saved(string name, Dictionary<string, float> options, Dictionary<string, bool> bans = null)
        {
            // The other arguments are fixed, so presets differ only in name, options and bans.
            var preset = new Preset(name, 0, "1/1/2024", "1");
            preset.SavePreset(options, bans ?? new Dictionary<string, bool>());
            return preset;
        }

        private static Dictionary<string, Preset> StoredPresets() =>
            JsonConvert.DeserializeObject<Dictionary<string, Preset>>(PlayerPrefs.GetString("GeneratedPresets", "-"));

        private static FieldInfo BuiltInPresets =>
            typeof(GameDataManager).GetField("settingsPresetConfigs", BindingFlags.NonPublic | BindingFlags.Static);

        public void Dispose()
        {
            // GetPresetRows may be null when the panel never started, and an empty dictionary is
            // used then. Each row is checked before destroying because a destroyed Unity object
            // tests false.
            foreach (var row in panel.GetPresetRows?.Values ?? new Dictionary<string, PresetRow>().Values)
                if (row) Object.DestroyImmediate(row.gameObject);
            foreach (var obj in made) Object.DestroyImmediate(obj);
            // The settings handler singleton is destroyed so the next test does not see settings
            // left by this one.
            Object.DestroyImmediate(GameSettingsHandler.Instance.gameObject);
            BuiltInPresets.SetValue(null, null);
            PlayerPrefs.DeleteKey("GeneratedPresets");
            // CurrentMapConfig is static, so the map set by a test is put back to None.
            GameSettingsHandler.CurrentMapConfig = EMap.None;
        }

        [Fact]
        public void SavingUnderANewNameAddsASelectedRowAndStoresTheCurrentSettings()
        {
            // The setting is changed before Open, and the new preset must store 30.
            GameSettingsHandler.Instance.SetCurrentSetting("KillCooldown", 30f);
            Open();
            nameInput.text = "Mine";

            // The name is not yet in use, so a row keyed by the name as typed is added and
            // selected. The stored preset's Name is lower case, so "Mine" becomes "mine".
            panel.SavePreset();

            PresetRow row = panel.GetPresetRows["Mine"];
            Assert.Same(Fields.Get(panel, "PresetContainer"), row.transform.parent);
            Assert.True(row.SelectedBorder.activeSelf);
            Preset stored = StoredPresets()["Mine"];
            Assert.Equal("mine", stored.Name);
            Assert.Equal(30f, stored.PresetOptions["KillCooldown"]);
        }

        [Fact]
        public void SavingUnderATakenNameAsksFirstThenOverwritesThatPreset()
        {
            // The preset is stored with KillCooldown 10, and the current value is then changed to
            // 45.
            Store(new Dictionary<string, Preset> { ["Mine"] = Saved("mine", new Dictionary<string, float> { ["KillCooldown"] = 10f }) });
            Open();
            panel.SetSelectedPreset("Mine");
            GameSettingsHandler.Instance.SetCurrentSetting("KillCooldown", 45f);
            nameInput.text = "Mine";

            // The first save only opens the overwrite question, so the stored value is still 10.
            panel.SavePreset();
            Assert.True(panel.ArePopupsOpened());
            Assert.Equal(10f, StoredPresets()["Mine"].PresetOptions["KillCooldown"]);

            // Confirming overwrites the same key with 45 and adds no second row.
            panel.SavePresetNameAction();
            Assert.Equal(45f, StoredPresets()["Mine"].PresetOptions["KillCooldown"]);
            Assert.Single(panel.GetPresetRows);
        }

        [Fact]
        public void LoadingAPresetSetsEachSettingControlAndBanButLeavesTheFixedOnes()
        {
            var toggle = Make("Fog").AddComponent<UIToggleButtonHandler>();
            Fields.Set(toggle, "settingName", "Fog");
            toggle.gameObject.AddComponent<SettingObjectHandler>();
            var slider = Make("Speed").AddComponent<UISliderHandler>();
            Fields.Set(slider, "settingName", "Speed");
            // The slider's maximum is raised to 10 because a Unity Slider defaults to the range 0
            // to 1, which would clamp the loaded 3 to 1.
            slider.Slider = slider.gameObject.AddComponent<Slider>();
            slider.Slider.maxValue = 10;
            slider.valueText = slider.gameObject.AddComponent<TextMeshProUGUI>();
            slider.gameObject.AddComponent<SettingObjectHandler>();
            // GameMode and Night are set up like the other toggles. Even so, the preset's GameMode
            // of 1 must not switch its toggle on, and Night, absent from the preset, stays off.
            var mode = Make("GameMode").AddComponent<UIToggleButtonHandler>();
            Fields.Set(mode, "settingName", "GameMode");
            mode.gameObject.AddComponent<SettingObjectHandler>();
            var night = Make("Night").AddComponent<UIToggleButtonHandler>();
            Fields.Set(night, "settingName", "Night");
            night.gameObject.AddComponent<SettingObjectHandler>();
            // The ban toggle has no SettingObjectHandler. It is a role ban named Duck and is set
            // from the preset's bans.
            var ban = Make("Duck ban").AddComponent<UIToggleButtonHandler>();
            Fields.Set(ban, "settingName", "Duck");
            ban.isRoleBan = true;
            Store(new Dictionary<string, Preset>
            {
                ["7"] = Saved("seven", new Dictionary<string, float> { ["Fog"] = 1f, ["Speed"] = 3f, ["GameMode"] = 1f },
                              new Dictionary<string, bool> { ["Duck"] = true })
            });
            Open();

            // The row is selected and then loaded. Afterwards the preset id is current and the
            // load button is disabled.
            panel.GetPresetRows["7"].SetSelectedPreset();
            panel.LoadPresetAction();

            Assert.True(toggle.toggleValue);
            Assert.Equal(3f, slider.Slider.value);
            Assert.Equal(1f, GameSettingsHandler.Instance.GetSetting("Fog"));
            Assert.Equal(3f, GameSettingsHandler.Instance.GetSetting("Speed"));
            Assert.False(mode.toggleValue);
            Assert.False(night.toggleValue);
            Assert.True(ban.toggleValue);
            Assert.Equal("7", GameSettingsHandler.Instance.CurrentPresetId);
            Assert.False(panel.LoadButton.interactable);
        }

        [Fact]
        public void DeletingAPresetSelectsAnotherButTheFirstPresetStays()
        {
            Store(new Dictionary<string, Preset>
            {
                ["0"] = Saved("classic", new Dictionary<string, float>()),
                ["5"] = Saved("mine", new Dictionary<string, float>())
            });
            Open();

            // Deleting preset "0" opens no popup, so the first preset is not removed this way.
            panel.GetPresetRows["0"].DeletePreset();
            Assert.False(deletePopup.activeSelf);

            panel.GetPresetRows["5"].DeletePreset();
            Assert.True(deletePopup.activeSelf);
            // Confirming removes both the row and the stored entry and selects "0" in their place.
            panel.DeletePresetAction();

            Assert.False(deletePopup.activeSelf);
            Assert.False(panel.GetPresetRows.ContainsKey("5"));
            Assert.False(StoredPresets().ContainsKey("5"));
            Assert.True(panel.GetPresetRows["0"].SelectedBorder.activeSelf);
        }

        [Fact]
        public void StartingAddsTheMissingBuiltInPresetsAndCorrectsTheGameModeOfStoredOnes()
        {
            ((SettingsPresetConfigs)BuiltInPresets.GetValue(null)).Prefabs[0].GameMode = GameMode.PVP;
            ((SettingsPresetConfigs)BuiltInPresets.GetValue(null)).Prefabs.Add(new SettingsPresetConfig { Id = "1", Name = "Quick" });
            Store(new Dictionary<string, Preset> { ["0"] = Saved("classic", new Dictionary<string, float> { ["Fog"] = 1f }) });
            GameSettingsHandler.Instance.SetCurrentSetting("Fog", 0f);

            // Start-up rewrites the stored "0" with the built-in game mode but keeps its options.
            // It also adds "1" with the current settings, so that preset's Fog is 0.
            Open();

            Dictionary<string, Preset> stored = StoredPresets();
            Assert.Equal((float)GameMode.PVP, stored["0"].GameMode);
            Assert.Equal(1f, stored["0"].PresetOptions["Fog"]);
            Assert.Equal("Quick", stored["1"].Name);
            Assert.Equal(0f, stored["1"].PresetOptions["Fog"]);
            Assert.Equal(2, panel.GetPresetRows.Count);
        }

        [Fact]
        public void AChangeOfSettingsSelectsTheCurrentMapsPresetWhenThereAreMoreThanTwo()
        {
            var empty = new Dictionary<string, float>();
            Store(new Dictionary<string, Preset>
            {
                ["0"] = Saved("classic", empty), ["a"] = Saved("a", empty), [((int)EMap.Eagleton).ToString()] = Saved("eagleton", empty)
            });
            Open();
            // The map is set after Open, so the settings change below is what moves the selection.
            GameSettingsHandler.CurrentMapConfig = EMap.Eagleton;

            // Changing any setting must select the preset keyed by the current map and unselect
            // "0".
            GameSettingsHandler.Instance.SetCurrentSetting("Fog", 1f);

            Assert.True(panel.GetPresetRows[((int)EMap.Eagleton).ToString()].SelectedBorder.activeSelf);
            Assert.False(panel.GetPresetRows["0"].SelectedBorder.activeSelf);
        }
    }
}
