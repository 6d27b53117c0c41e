/*
 * Builds a mode whose three settings carry category indexes pointing into its General and Timers
 * categories, and sets a saved value for HideTime. Selecting the mode twice files each setting
 * under its category exactly once and loads the saved value. Selecting also hides the mode's own
 * object. Clicking the mode afterwards makes it current in the mode properties and in the cached
 * settings index.
 */
using Handlers;
using Handlers.SettingsHandler;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class GameModeHandlerTests
    {
        /// <summary>
        /// Builds a setting handler with an id and a category index; the index picks the category
        /// in the mode's categoryHandlers array, here 0 for General and 1 for Timers.
        /// </summary>
        private static SettingObjectHandler Setting(string id, int category)
        {
            var setting = new GameObject(id).AddComponent<SettingObjectHandler>();
            setting.settingObject.settingID = id;
            setting.settingObject.categoryIndex = category;
            return setting;
        }

        [Fact]
        public void PickingAModeFilesItsSettingsUnderTheirCategoriesOnceAndMakesItTheCurrentMode()
        {
            var properties = new GameObject("Mode Properties").AddComponent<GameModeProperties>();
            var list = new GameObject("Modes").transform;
            new GameObject("Classic").transform.SetParent(list);
            var mode = new GameObject("Hide and Seek").AddComponent<GameModeHandler>();
            mode.transform.SetParent(list);
            Fields.Set(mode, "toggle", mode.gameObject.AddComponent<UnityEngine.UI.Toggle>());
            var general = new GameObject("General").AddComponent<CategoryHandler>();
            var timers = new GameObject("Timers").AddComponent<CategoryHandler>();
            general.settingObjectHandlers = timers.settingObjectHandlers = new SettingObjectHandler[0];
            mode.categoryHandlers = new[] { general, timers };
            mode.settingObjectHandlers = new[] { Setting("HideTime", 1), Setting("Seekers", 0), Setting("SeekTime", 1) };
            // Storing HideTime beforehand lets the test show that the filed setting picks up 45.
            GameSettingsHandler.Instance.SetCurrentSetting("HideTime", 45f);

            mode.SelectGameMode(true);
            // The second select must not duplicate entries, so each category's array is checked
            // for exact contents.
            mode.SelectGameMode(true);

            Assert.Equal(new[] { "Seekers" }, System.Array.ConvertAll(general.settingObjectHandlers, s => s.name));
            Assert.Equal(new[] { "HideTime", "SeekTime" }, System.Array.ConvertAll(timers.settingObjectHandlers, s => s.name));
            Assert.Equal(45f, timers.settingObjectHandlers[0].value);
            Assert.False(mode.gameObject.activeSelf);

            mode.OnChangeGameModeClicked(true);
            // The expected 1 matches the mode's place under the Modes parent, after Classic.
            Assert.Equal(1, properties.CurrentGameMode);
            Assert.Equal(1, GameSettingsHandler.Instance.cachedGameModeIndex);
        }
    }
}
