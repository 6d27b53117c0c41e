/*
 * Loads one options model from the PlayerPrefs JSON when the singleton is created, and writes the
 * whole model back on save. A missing key, or JSON that reads as null, gives a fresh model.
 */
using Newtonsoft.Json;
using Objects;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>The player's options, saved as JSON in the player prefs.</summary>
    public class OptionsDataManager
    {
        private const string SaveKey = "OptionsSaveData";

        public static OptionsDataManager Instance { get; } = new OptionsDataManager();

        public OptionsSaveModel OptionSaveData = Load();

        private static OptionsSaveModel Load() =>
            PlayerPrefs.HasKey(SaveKey) ? JsonConvert.DeserializeObject<OptionsSaveModel>(PlayerPrefs.GetString(SaveKey)) ?? new OptionsSaveModel() : new OptionsSaveModel();

        public void SaveSettings()
        {
            PlayerPrefs.SetString(SaveKey, JsonConvert.SerializeObject(OptionSaveData));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Creates and stores empty tutorial options on the first request, so later calls return
        /// the same instance; they are persisted only when settings are saved.
        /// </summary>
        public static GGDTutorialOptions GetSavedTutorialOptions(OptionsSaveModel saveData) => saveData.Tutorial ??= new GGDTutorialOptions();

        /// <summary>Saves the tutorial's options with the rest.</summary>
        public static void RequestSaveTutorialOptions(GGDTutorialOptions options)
        {
            Instance.OptionSaveData.Tutorial = options;
            Instance.SaveSettings();
        }
    }
}
