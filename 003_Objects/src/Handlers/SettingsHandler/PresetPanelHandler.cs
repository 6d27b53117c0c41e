/*
 * Keeps a dictionary of named settings presets in PlayerPrefs as indented JSON under
 * "GeneratedPresets". It shows one PresetRow per preset and copies a preset's values into
 * GameSettingsHandler when that preset is loaded. Init must run first: it creates both
 * dictionaries, reads the stored presets, adds built-in presets that are missing, builds the rows
 * and tries a load. Saving, overwriting and deleting go through popups, and each path updates the
 * Presets dictionary, the matching row and PlayerPrefs together. SelectedPresetId ties these paths
 * together, because SavePresetsToFile and SetGameSettingsFromPreset act on whichever preset it
 * names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using TMPro;


namespace Handlers.SettingsHandler
{
    /// <summary>
    /// Serializable data for one preset, written and read by Newtonsoft.Json as a value in a
    /// string-keyed dictionary; its public fields are what gets stored.
    /// </summary>
    [System.Serializable]
    public class Preset
    {
        /// <summary>
        /// Name is the label shown on the row, Date is the short date at creation and Version is
        /// the application version at creation; no code here changes them after construction.
        /// </summary>
        public string Name, Date, Version;
        /// <summary>
        /// Holds the GameMode enum value as a float; PresetRow casts it back to the enum for
        /// display.
        /// </summary>
        public float GameMode;
        /// <summary>
        /// Maps setting names to values: toggles as 1 or 0, dropdowns as an option index, sliders
        /// as the raw slider value.
        /// </summary>
        public Dictionary<string, float> PresetOptions;
        /// <summary>
        /// Maps role keys to their banned toggle state; every key must exist in
        /// GameSettingsHandler's banned role objects when the preset is applied.
        /// </summary>
        public Dictionary<string, bool> BannedRoleOptions;

        public Preset(string savedName, float savedGameMode, string dateTime, string version)
        {
            Name = savedName;
            GameMode = savedGameMode;
            Date = dateTime;
            Version = version;
        }

        /// <summary>
        /// Stores the given dictionaries by reference, replacing the earlier ones; callers pass
        /// freshly built copies, so later changes to the live settings do not flow into the preset.
        /// </summary>
        public void SavePreset(Dictionary<string, float> gameSettings, Dictionary<string, bool> bannedRoleSettings)
        {
            PresetOptions = gameSettings;
            BannedRoleOptions = bannedRoleSettings;
        }
    }


    public partial class PresetPanelHandler : MonoBehaviour
    {
        public static PresetPanelHandler Instance;

        [Separator("Panel", true)]
        [SerializeField] private string[] IgnoredPresetValues;
        [SerializeField] private GameObject GOPresetRow;
        [SerializeField] private ScrollRect PresetScroll;
        [SerializeField] private RectTransform ContentContainer;
        [SerializeField] private RectTransform PresetContainer;
        [SerializeField] private GameObject NewSetting;

        public ModularUIButtonHandler LoadButton;
        public ModularUIButtonHandler SaveButton;

        [Separator("Save/Overwrite/Delete", true)]
        [SerializeField] private GameObject NewSavePopup;
        [SerializeField] private TMP_InputField SavePanelPresetIdText;
        [SerializeField] private GameObject OverwriteSavePopup;
        [SerializeField] private GameObject DeleteSavePopup;
        [SerializeField] private TMP_Text DeletePromptText;

        [Separator("Gamepad", true)]
        public Image newSaveHighlight;
        public Button newSaveButton;
        public GameObject overwriteTarget, deleteTarget;

        /// <summary>
        /// Rows and presets are keyed by the same preset id; AddPresetRow, SavePreset and
        /// DeletePresetAction keep both dictionaries in step.
        /// </summary>
        private Dictionary<string, PresetRow> PresetRows;
        private Dictionary<string, Preset> Presets;

        /// <summary>
        /// Id of the highlighted preset, where "-1" means nothing is chosen; DeletePresetId holds
        /// the id awaiting confirmation between DeletePreset and DeletePresetAction.
        /// </summary>
        private string SelectedPresetId;
        private string DeletePresetId;

        public ScrollRect GetPresetScroll => PresetScroll;
        public Dictionary<string, PresetRow> GetPresetRows => PresetRows;

        /// <summary>
        /// Handle to the running layout rebuild, so that a new rebuild can stop the old one.
        /// </summary>
        private Coroutine RebuildLayoutCoroutine;

        /// <summary>
        /// Re-evaluates the selection whenever a preset is selected or the settings change, but
        /// only while the panel is enabled; OnDisable removes both handlers again.
        /// </summary>
        private void OnEnable()
        {
            GameSettingsHandler.OnSelectPreset += ShowValidPresetsForMap;
            GameSettingsHandler.OnSettingsUpdated += ShowValidPresetsForMap;
        }

        private void OnDisable()
        {
            GameSettingsHandler.OnSelectPreset -= ShowValidPresetsForMap;
            GameSettingsHandler.OnSettingsUpdated -= ShowValidPresetsForMap;
        }

        public void Init()
        {
            PresetRows = new Dictionary<string, PresetRow>();
            Presets = new Dictionary<string, Preset>();
            SelectedPresetId = "-1";

            // "-" marks that nothing is stored; CheckCompatability writes the same marker to force
            // the presets to be regenerated.
            string jsonText = PlayerPrefs.GetString("GeneratedPresets", "-");
            Debug.Log("GeneratedPresets: " + jsonText);

            if(jsonText != "-")
            {
                Presets = JsonConvert.DeserializeObject<Dictionary<string, Preset>>(jsonText);

                Debug.Log($"Found {Presets.Count} presets.");
            }

            // Regenerates when fewer presets are stored than the built-in configs provide. Stored
            // entries keep their values and only get their GameMode corrected. Missing entries are
            // built from the live settings and bans, so a fresh built-in preset equals the
            // settings in force when Init runs.
            if (Presets.Count == 0 || Presets.Count < GameSettingsHandler.AvailableSettingsPresets)
            {
                foreach (var prefab in GameDataManager.SettingsPresetConfigs.Prefabs)
                {
                    // The profile string of each prefab is its preset key, so a built-in preset
                    // that is already stored is matched and not added twice.
                    string presetKey = GameSettingsHandler.GetSettingsProfileString(prefab);

                    float gameModeType = (float)GameSettingsHandler.SettingsPresetGameModeConfigMapping[prefab];

                    if (Presets.ContainsKey(presetKey))
                    {
                        if (Presets[presetKey].GameMode != gameModeType)
                            Presets[presetKey].GameMode = gameModeType;
                    }
                    else
                    {
                        Debug.Log("Created Preset, ID: " + presetKey);

                        Preset preset = new Preset(GameSettingsHandler.SettingsPresetNameMapping[prefab],
                                                   gameModeType,
                                                   DateTime.Now.ToShortDateString().ToString(),
                                                   Application.version);

                        Dictionary<string, float> settings = new Dictionary<string, float>();
                        foreach (var setting in GameSettingsHandler.Instance.GetAllSettings())
                            settings.Add(setting.Key, setting.Value);

                        Dictionary<string, bool> bannedRoles = new Dictionary<string, bool>();
                        foreach (var ban in GameSettingsHandler.Instance.GetAllBans())
                            bannedRoles.Add(ban.Key, ban.Value);

                        preset.SavePreset(settings, bannedRoles);

                        Presets.Add(presetKey, preset);
                    }
                }

                // The regenerated set is written back to PlayerPrefs here without a
                // PlayerPrefs.Save call, unlike the save and delete paths.
                JsonSerializerSettings settings1 = new JsonSerializerSettings();
                settings1.Formatting = Formatting.Indented;

                string presetString = JsonConvert.SerializeObject(Presets, settings1);

                PlayerPrefs.SetString("GeneratedPresets", presetString);
            }

            // Rows are created in dictionary order, which also sets their order under
            // PresetContainer.
            foreach (var preset in Presets.Keys)
                AddPresetRow(preset, Presets[preset]);

            // With SelectedPresetId still "-1", this applies a preset only if one is stored under
            // that key; otherwise nothing is applied here.
            LoadPreset();
        }

        public void AddPresetRow(string PresetId, Preset preset)
        {
            // Keeps at most one row per id; an id that already has a row is ignored.
            if (PresetRows.ContainsKey(PresetId))
                return;

            Debug.LogWarning("Added Preset: " + PresetId);

            // Break if we didn't find a valid Gameobject to instantiate
            if (GOPresetRow == null)
            {
                Debug.LogWarning("Couldn't instantiate new Presetrow since prefab is null");
                return;
            }

            GameObject instance = Instantiate(GOPresetRow);
            // HideAndDontSave keeps the row out of the hierarchy view and out of saved scenes.
            instance.hideFlags = HideFlags.HideAndDontSave;
            // AssignPresetId sets the row's PresetName to this same id, which
            // ShowValidPresetsForMap relies on when it looks rows up by PresetName.
            instance.GetComponent<PresetRow>().AssignPresetId(PresetId, preset);
            instance.transform.SetParent(PresetContainer.transform);
            // SetParent keeps the world scale, so the prefab's local scale is applied again after
            // parenting.
            instance.transform.localScale = GOPresetRow.transform.localScale;

            PresetRows.Add(PresetId, instance.GetComponent<PresetRow>());
        }

        public void ShowValidPresetsForMap()
        {
            Debug.Log($"Show Valid Presets For Map [{GameSettingsHandler.CurrentPresetName}][3]");

            // Every row is shown again before a preset is picked; the loop runs over a copied list
            // of the rows.
            foreach (var presetRow in PresetRows.Values.ToList())
            {
                PresetRows[presetRow.PresetName].gameObject.SetActive(true);
            }

            string selectedPresetId = "-1";
            // The current map config's integer value, as a string, is tried as a preset key; for
            // example, a map value of 4 looks for key "4".
            string currentMapId = ((int)GameSettingsHandler.CurrentMapConfig).ToString();
            Debug.Log($"1");

            // With more than two presets, the map's preset wins unless
            // RoleAssigningHandler.ReloadPresetOverride is set; the runtime-selected preset name
            // comes next. If neither applies, the id stays "-1" and the selection is left as it
            // is.
            if (Presets.Count > 2)
            {
                Debug.Log($"2");

                if (Presets.ContainsKey(currentMapId) && !RoleAssigningHandler.ReloadPresetOverride)
                {
                    Debug.Log($"ShowValidPreset: Setting preset to currentMapId ({currentMapId})");
                    selectedPresetId = currentMapId;
                }
                else if (GameSettingsHandler.RuntimePresetSelected)
                {
                    Debug.Log($"ShowValidPreset: Setting preset to currentMapId ({GameSettingsHandler.CurrentPresetName})");
                    selectedPresetId = GameSettingsHandler.CurrentPresetName;
                }
            }
            else
            {
                Debug.Log($"3");

                // With two or fewer presets, the first row in dictionary order gets the border and
                // becomes the candidate.
                PresetRow row = PresetRows.Values.ToList()[0];
                row.GetComponent<PresetRow>().EnableBorder(true);
                selectedPresetId = row.PresetName;
            }

            // Only ids present in Presets are selected, so "-1" or an unknown name changes
            // nothing.
            if(Presets.ContainsKey(selectedPresetId))
                SetSelectedPreset(selectedPresetId);

            APIHandler.MethodLog("PresetPanelHandler - " + selectedPresetId, 3);
        }

        /// <summary>
        /// Marks a row as selected and, in lobby scenes, decides whether Load may be pressed. It
        /// does not apply the preset; LoadPreset does that using SelectedPresetId.
        /// </summary>
        public void SetSelectedPreset(string presetName)
        {
            // This is the id of the row we clicked on
            SelectedPresetId = presetName;

            foreach (KeyValuePair<string, PresetRow> entry in PresetRows)
            {
                // Check if this level is the selected one for each preset button
                if (entry.Key == SelectedPresetId)
                    entry.Value.EnableBorder(true);
                else
                    entry.Value.EnableBorder(false);
            }

            // Only load it now if the player already created scps
            if (SceneChanger.CurrentScene.ToString().ToLower().Contains("lobby"))
            {
                // Outside PVP, Load stays disabled while fewer than three wireframes are selected,
                // so two selected keeps it off. A null selection list skips this check. In scenes
                // whose name does not contain "lobby", the button is left untouched.
                if (GameDataManager.GameMode != GameMode.PVP && WireframeHandler.CurrentlySelectedWireframeNames != null)
                {
                    // If too few are selected, return
                    if (WireframeHandler.CurrentlySelectedWireframeNames.Count < 3)
                    {
                        SetLoadButtonActive(false);
                        return;
                    }
                }

                SetLoadButtonActive(true);
            }
        }

        public bool ArePopupsOpened()
        {
            return NewSavePopup.activeSelf || OverwriteSavePopup.activeSelf || DeleteSavePopup.activeSelf;
        }

        /// <summary>
        /// Hides all three popups and clears the gamepad grid, so focus does not stay on hidden
        /// buttons.
        /// </summary>
        public void CloseSavePanels()
        {
            NewSavePopup.SetActive(false);
            OverwriteSavePopup.SetActive(false);
            DeleteSavePopup.SetActive(false);
            GamepadNavHelper.SetGridEmpty();
        }

        private void SetSaveLoadButtons()
        {
            SaveButton.CurrentControlType = ModularUIButtonHandler.ControlType.interactable;
            LoadButton.CurrentControlType = ModularUIButtonHandler.ControlType.interactable;
        }

        public void SetLoadButtonActive(bool active)
        {
            LoadButton.CurrentControlType = active ? 
                                            ModularUIButtonHandler.ControlType.interactable : 
                                            ModularUIButtonHandler.ControlType.disabled;
        }

        /// <summary>
        /// Only one rebuild runs at a time: any pending one is stopped before a new one starts.
        /// </summary>
        private void RebuildLayout()
        {
            StopRebuildLayout();
            RebuildLayoutCoroutine = StartCoroutine(C_RebuildLayout());
        }

        private void StopRebuildLayout()
        {
            if (RebuildLayoutCoroutine != null)
                StopCoroutine(RebuildLayoutCoroutine);
        }

        /// <summary>
        /// Forces layout on the content, again a frame later, and then on the preset list a frame
        /// after that, so size changes from added or removed rows settle before scrolling. Setting
        /// verticalNormalizedPosition to 0 scrolls the list to the bottom.
        /// </summary>
        private IEnumerator C_RebuildLayout()
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(ContentContainer);
            yield return null;
            LayoutRebuilder.ForceRebuildLayoutImmediate(ContentContainer);
            yield return null;
            LayoutRebuilder.ForceRebuildLayoutImmediate(PresetContainer);
            PresetScroll.verticalNormalizedPosition = 0;
            RebuildLayoutCoroutine = null;
        }

        public void NewPresetSave()
        {
            // Moves gamepad focus to the new-save field only when this object's GamepadNavHelper
            // is enabled.
            if (GetComponent<GamepadNavHelper>().enabled)
                GamepadNavHelper.SelectGridItem(newSaveHighlight.transform, true);
        }

        /// <summary>
        /// Entry point of the new-save popup. An empty name just closes it, a name that already has
        /// a row opens the overwrite prompt, and any other name is saved at once.
        /// </summary>
        public void SavePreset()
        {
            string savedName = SavePanelPresetIdText.text;
            string savedId = savedName;
            if (savedName == "")
            {
                NewSavePopup.SetActive(false);
                GamepadNavHelper.SetGridEmpty();
                return;
            }

            // Keys are compared exactly as typed, so names that differ only in case are separate
            // ids.
            if (PresetRows.Keys.Contains(savedId))
            {
                APIHandler.MethodLog("PresetPanelHandler - Duplicate Preset Name Found - " + savedName, 3);
                NewSavePopup.SetActive(false);
                OverwriteSavePopup.SetActive(true);
                GamepadNavHelper.SelectGridItem(overwriteTarget.transform, true);
            }
            else
            {
                SavePreset(savedId);
            }
        }

        /// <summary>
        /// Confirms the overwrite prompt and saves under the name still in the input field.
        /// </summary>
        public void SavePresetNameAction()
        {
            OverwriteSavePopup.SetActive(false);
            SavePreset(SavePanelPresetIdText.text);
        }

        /// <summary>
        /// Saves the live settings under savedName. An existing preset gets fresh copies of the
        /// settings and bans and its row is relabelled; otherwise a new Siege-mode preset and row
        /// are created. In both cases the preset is selected before SavePresetsToFile runs, because
        /// that method writes into whichever preset SelectedPresetId names.
        /// </summary>
        public void SavePreset(string savedName)
        {
            if (Presets.ContainsKey(savedName))
            {
                Debug.Log($"Saving to {savedName} - {Presets[savedName].Name}");

                Dictionary<string, float> settings = new Dictionary<string, float>();
                foreach (var setting in GameSettingsHandler.Instance.GetAllSettings())
                    settings.Add(setting.Key, setting.Value);

                Dictionary<string, bool> bannedRoles = new Dictionary<string, bool>();
                foreach (var ban in GameSettingsHandler.Instance.GetAllBans())
                    bannedRoles.Add(ban.Key, ban.Value);

                Presets[savedName].SavePreset(settings, bannedRoles);
                SetSelectedPreset(savedName);

                // Refreshes the row's labels from the updated preset.
                PresetRows[savedName].AssignPresetId(savedName, Presets[savedName]);

                SavePresetsToFile();
                return;
            }

            // A new preset is created only when the scroll view, the container and the row prefab
            // all exist; otherwise nothing is stored.
            if (PresetScroll != null)
            {
                if (PresetContainer == null)
                    return;

                if (GOPresetRow != null)
                {
                    // The display name is the input text lowercased, while the key is savedName as
                    // passed, so typing "Night" stores key "Night" with Name "night".
                    Preset preset = new Preset(SavePanelPresetIdText.text.ToLower(),
                                               (int)GameMode.Siege,
                                               DateTime.Now.ToShortDateString().ToString(),
                                               Application.version);

                    Dictionary<string, float> settings = new Dictionary<string, float>();

                    foreach (var setting in GameSettingsHandler.Instance.GetAllSettings())
                        settings.Add(setting.Key, setting.Value);

                    Dictionary<string, bool> bans = new Dictionary<string, bool>();

                    foreach (var ban in GameSettingsHandler.Instance.GetAllBans())
                        bans.Add(ban.Key, ban.Value);

                    preset.SavePreset(settings, bans);

                    // Add would throw on a duplicate key; the ContainsKey branch above returns
                    // first for every existing key.
                    Presets.Add(savedName, preset);

                    AddPresetRow(savedName, preset);

                    SetSelectedPreset(savedName);

                    SavePresetsToFile();
                }
                else
                {
                    Debug.LogWarning("Couldn't instantiate new Presetrow since prefab is null");
                }
            }
        }

        /// <summary>
        /// Requires SelectedPresetId to be a key in Presets. It copies the live settings and bans
        /// into that preset once more, adding any new keys. It then writes all presets as indented
        /// JSON, saves PlayerPrefs, closes the new-save popup and lays the list out again.
        /// </summary>
        private void SavePresetsToFile()
        {
            Preset preset = Presets[SelectedPresetId];

            foreach (var setting in GameSettingsHandler.Instance.GetAllSettings())
                preset.PresetOptions[setting.Key] = setting.Value;

            foreach (var setting in GameSettingsHandler.Instance.GetAllBans())
                preset.BannedRoleOptions[setting.Key] = setting.Value;

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.Formatting = Formatting.Indented;
            string presetString = JsonConvert.SerializeObject(Presets, settings);
            PlayerPrefs.SetString("GeneratedPresets", presetString);
            PlayerPrefs.Save();

            NewSavePopup.SetActive(false);
            GamepadNavHelper.SetGridEmpty();
            APIHandler.MethodLog("PresetPanelHandler - Saved preset to file", 3);

            RebuildLayout();
        }

        /// <summary>
        /// Applies the selected preset, or the one named by overrideSeletedPresetId when that is
        /// non-empty, which then also becomes the selection. Values in currentSettings replace the
        /// preset's own values for matching keys. After a load, the Load button is disabled until
        /// SetSelectedPreset turns it on again.
        /// </summary>
        public void LoadPreset(string overrideSeletedPresetId = "", Dictionary<string, float> currentSettings = null)
        {
            Debug.Log("Loading from prefs: " + PlayerPrefs.GetString("GeneratedPresets", "-"));

            if (Presets.Count == 0)
            {
                APIHandler.MethodLog("PresetPanelHandler - No presets found");
                return;
            }

            if (overrideSeletedPresetId != "")
                SelectedPresetId = overrideSeletedPresetId;

            if (Presets.ContainsKey(SelectedPresetId) && Presets[SelectedPresetId] != null)
            {
                GameSettingsHandler.Instance.CurrentPresetId = SelectedPresetId;
                SetGameSettingsFromPreset(Presets[SelectedPresetId], currentSettings);
                SetLoadButtonActive(false);
            }
        }

        public void LoadPresetAction()
        {
            if (!WireframeHandler.AreScpsSpawned)
            {
                LoadPreset();
            }
            else
            {
                LoadPreset();
            }
        }

        /// <summary>
        /// Walks every settings object and copies the preset's value into its UI and into
        /// GameSettingsHandler. GameMode, IncreaseMinimumPlayers, Voting and RoleSpawning, matched
        /// by GameObject name, are never changed. Toggle, dropdown and slider components are
        /// checked in that order and the first one found is used. Settings missing from the preset
        /// are skipped, and bans are applied last.
        /// </summary>
        private void SetGameSettingsFromPreset(Preset preset, Dictionary<string, float> currentSettings = null)
        {
            if (preset == null)
                return;

            Debug.Log($"Setting game settings to: [generatedsettings] {JsonConvert.SerializeObject(preset)}");

            foreach (SettingObjectHandler s in GameSettingsHandler.Instance.GetSettingsObjects())
            {
                switch (s.name)
                {
                    case "GameMode":
                        continue;
                    case "IncreaseMinimumPlayers":
                        continue;
                    case "Voting":
                        continue;
                    case "RoleSpawning":
                        continue;
                }

                UIToggleButtonHandler toggleSetting = s.GetComponent<UIToggleButtonHandler>();
                UIDropdownHandler dropdownSetting = s.GetComponent<UIDropdownHandler>();
                UISliderHandler sliderSetting = s.GetComponent<UISliderHandler>();

                if (toggleSetting != null)
                {
                    if (!preset.PresetOptions.ContainsKey(toggleSetting.GetSettingName))
                        continue;
                    // A value from currentSettings is written into the stored preset itself, so
                    // the in-memory preset keeps that value afterwards.
                    if (currentSettings != null && currentSettings.Keys.Contains(toggleSetting.GetSettingName) && preset.PresetOptions.ContainsKey(toggleSetting.GetSettingName))
                        preset.PresetOptions[toggleSetting.GetSettingName] = currentSettings[toggleSetting.GetSettingName];

                    // Only an exact 1 counts as on; values such as 0.5 or 2 turn the toggle off.
                    toggleSetting.toggleValue = preset.PresetOptions[toggleSetting.GetSettingName] == 1 ? true : false;
                    GameSettingsHandler.Instance.SetCurrentSetting(toggleSetting.GetSettingName, toggleSetting.toggleValue ? 1f : 0f);
                    toggleSetting.SetSelectedStatus();
                }
                else if (dropdownSetting != null)
                {
                    if (!preset.PresetOptions.ContainsKey(dropdownSetting.GetSettingName))
                        continue;
                    if (currentSettings != null && currentSettings.Keys.Contains(dropdownSetting.GetSettingName) && preset.PresetOptions.ContainsKey(dropdownSetting.GetSettingName))
                        preset.PresetOptions[dropdownSetting.GetSettingName] = currentSettings[dropdownSetting.GetSettingName];

                    // The float is truncated to an option index, so 2.0 selects the third option;
                    // the index must lie within both optionsConfigs and optionGameObjects.
                    int index = (int)preset.PresetOptions[dropdownSetting.GetSettingName];
                    dropdownSetting.valueText.text = dropdownSetting.optionsConfigs[index].Name;
                    dropdownSetting.SetCurrentSelectedIndex(index);
                    GameSettingsHandler.Instance.SetCurrentSetting(dropdownSetting.GetSettingName, (float)dropdownSetting.currentSelectedIndex);
                    dropdownSetting.optionGameObjects[index].GetComponent<DropdownOptionHandler>().SetSelectedStatus();
                }
                else if (sliderSetting != null)
                {
                    if (!preset.PresetOptions.ContainsKey(sliderSetting.GetSettingName))
                        continue;
                    if (currentSettings != null && currentSettings.Keys.Contains(sliderSetting.GetSettingName) && preset.PresetOptions.ContainsKey(sliderSetting.GetSettingName))
                        preset.PresetOptions[sliderSetting.GetSettingName] = currentSettings[sliderSetting.GetSettingName];

                    // The label shows the truncated integer while the slider keeps the full value;
                    // for example, 3.7 shows "3".
                    sliderSetting.valueText.text = ((int)preset.PresetOptions[sliderSetting.GetSettingName]).ToString();
                    sliderSetting.Slider.value = preset.PresetOptions[sliderSetting.GetSettingName];
                    GameSettingsHandler.Instance.SetCurrentSetting(sliderSetting.GetSettingName, sliderSetting.Slider.value);
                    sliderSetting.SetSelectedStatus();
                }
                else
                    Debug.LogWarning("Missing UI component");
            }

            // When no presets exist, CheckCompatability regenerates them, and the bans from this
            // preset are not applied.
            if (!CheckCompatability(SelectedPresetId))
                return;

            // Each ban key is looked up directly in the banned role objects, and both the toggle
            // value and its visual state are set.
            foreach (var ban in preset.BannedRoleOptions)
            {
                Debug.Log($"Setting {ban.Key} to {ban.Value}");
                GameSettingsHandler.Instance.GetBannedRoleObjects()[ban.Key].GetComponent<UIToggleButtonHandler>().toggleValue = ban.Value;
                GameSettingsHandler.Instance.GetBannedRoleObjects()[ban.Key].GetComponent<UIToggleButtonHandler>().SetSelectedStatus();
            }
        }

        /// <summary>
        /// Returns false only when Presets is empty. In that case it resets the stored JSON to "-",
        /// saves, and runs Init again, which rebuilds the built-in presets from the live settings.
        /// </summary>
        private bool CheckCompatability(string presetKey)
        {
            // If they don't have a valid preset that they can load/save fallback and return true
            if (Presets.Count == 0)
            {
                Debug.LogWarning("PresetPanelHandler - No valid presets found");
                PlayerPrefs.SetString("GeneratedPresets", "-");
                PlayerPrefs.Save();
                Init();
                return false;
            }

            return true;
        }

        public void DeletePreset(string presetId)
        {
            // Preset "0" cannot be deleted; PresetRow matches this by disabling the delete button
            // for that id.
            if (presetId == "0")
                return;

            // Stores the id so that the confirmation, through DeletePresetAction, knows what to
            // remove; the prompt names the preset and its creation date.
            DeletePresetId = presetId;

            DeletePromptText.text = $"Are you sure you want to <br> delete {Presets[DeletePresetId].Name} at {Presets[DeletePresetId].Date}?";
            DeleteSavePopup.SetActive(true);
            GamepadNavHelper.SelectGridItem(deleteTarget.transform, true);
        }

        /// <summary>
        /// Handles a confirmed delete. Before removing anything, it picks a fallback by scanning
        /// rows from last to first in dictionary order for the first preset whose Name differs from
        /// the deleted one. If none is found, the fallback is "", and SetSelectedPreset then clears
        /// every border.
        /// </summary>
        public void DeletePresetAction()
        {
            if (!PresetRows.ContainsKey(DeletePresetId))
                return;

            string fallBackPresetId = "";
            for (int i = PresetRows.Count - 1; i >= 0; i--)
            {
                if (Presets[PresetRows.ElementAt(i).Key].Name != Presets[DeletePresetId].Name)
                {
                    fallBackPresetId = PresetRows.ElementAt(i).Key;
                    break;
                }
            }

            // Destroys the row, removes the id from both dictionaries, and then stores the
            // remaining presets.
            Destroy(PresetRows[DeletePresetId].gameObject);
            PresetRows.Remove(DeletePresetId);
            Presets.Remove(DeletePresetId);

            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.Formatting = Formatting.Indented;
            string presetString = JsonConvert.SerializeObject(Presets, settings);
            PlayerPrefs.SetString("GeneratedPresets", presetString);
            PlayerPrefs.Save();

            RebuildLayout();

            GamepadNavHelper.SetGridEmpty();
            DeleteSavePopup.SetActive(false);

            SetSelectedPreset(fallBackPresetId);
        }
    }
}
