using System.Reflection;
using Handlers.CommonHandlers;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.MenuSceneHandlers;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.HostRun;
using Tab = Handlers.CommonHandlers.ClientSettings.EClientSettingsTabs;

namespace Tests.ShopAndSettings
{
    /// <summary>Screen 0's client settings, Try Online and find-game filter, from the start by a player's clicks.</summary>
    public class SettingsAndOnlineTests
    {
        /// <summary>The place of a tab's control (StartSettings.Settings' grid).</summary>
        static Rect Control(Tab tab, string name)
        {
            int index = System.Array.FindIndex(StartSettings.SettingsControls[tab], c => c.control == name);
            Vector2 first = StartSettings.SettingsFirstControl, step = StartSettings.SettingsStep;
            return new Rect(first.x + index / StartSettings.SettingsRows * step.x, first.y - index % StartSettings.SettingsRows * step.y, 10, 10);
        }

        static Rect TabButton(Tab tab) => new Rect(StartSettings.SettingsFirstTab.x, StartSettings.SettingsFirstTab.y - (int)tab * StartSettings.SettingsStep.y, 10, 10);

        [Fact]
        public void ASliderClickedAnOptionPickedAndCensorChatClickedChangeTheirSettingsAndApplyAgainAtTheNextStart()
        {
            try
            {
                StartToTheMenuScene();
                ClientSettings settings = GlobalPanelsHandler.Instance.ClientSettingsPanel;
                Click(StartSettings.MenuButtons["Settings"]);
                // A click on the panel where the menu's Quit button lies underneath reaches nothing.
                Click(StartSettings.MenuButtons["Quit"]);
                Assert.False(EngineLoop.QuitRequested);
                // On the Sound tab, a click three quarters along the master volume's slider sets it.
                Rect master = Control(Tab.Sound, "masterVolume");
                Click(new Rect(master.x + StartSettings.SettingsControlSize.x / 4, master.y, 1, 1));
                Assert.Equal(0.75f, AudioListener.volume);
                // The mic bit rate lists one option a value of the panel's: its last, picked, is the last value.
                Rect bitRate = Control(Tab.Sound, "micBitRateDropdown");
                Click(bitRate);
                EngineLoop.RunFrame();
                Click(new Rect(bitRate.x, bitRate.y - 5 * StartSettings.SettingsControlSize.y, 1, 1));
                Assert.Equal(70000, PlayerPrefs.GetInt("Recorder Bit Rate"));

                // The input type's list opens under it; a click beside the list closes it, a click on an option picks it.
                Click(TabButton(Tab.Controls));
                Rect inputType = Control(Tab.Controls, "inputType");
                TMPro.TMP_Dropdown dropdown = System.Array.Find(settings.GetComponentsInChildren<TMPro.TMP_Dropdown>(), d => d.name == "inputType");
                Click(inputType);
                Click(new Rect(1500, 200, 1, 1));
                Assert.Null(dropdown.transform.Find("Dropdown List"));
                Assert.Equal(1, dropdown.value);
                Click(inputType);
                EngineLoop.RunFrame();
                Click(new Rect(inputType.x, inputType.y - StartSettings.SettingsControlSize.y, 1, 1));
                Assert.Equal(0, PlayerPrefs.GetInt(ClientSettings.INPUT_TYPE_KEY));

                Click(TabButton(Tab.Gameplay));
                Click(Control(Tab.Gameplay, "censorChatToggle"));
                Assert.True(ClientSettings.CensorChat);
                Assert.Equal(1, PlayerPrefs.GetInt(ClientSettings.CENSOR_CHAT));
                LeaveTheRoom();

                // A new run (the engine cleaned as after a test) reads the prefs from their file: the censor is on from
                // the start, and the panel shows the saved options.
                new CleanEngineAttribute().After(null);
                (ClientSettings.CensorChat, AudioListener.volume) = (false, 1f);
                typeof(PlayerPrefs).GetField("values", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                StartToTheMenuScene();
                Assert.True(ClientSettings.CensorChat);
                Assert.Equal(0.75f, AudioListener.volume);
                Click(StartSettings.MenuButtons["Settings"]);
                Assert.Equal(0, System.Array.Find(Object.FindObjectOfType<ClientSettings>().GetComponentsInChildren<TMPro.TMP_Dropdown>(true), d => d.name == "inputType").value);
                Click(TabButton(Tab.Gameplay));
                Assert.True(System.Array.Find(Object.FindObjectOfType<ClientSettings>().GetComponentsInChildren<Toggle>(), t => t.name == "censorChatToggle").isOn);
            }
            finally
            {
                PlayerPrefs.DeleteKey(ClientSettings.CENSOR_CHAT);
                PlayerPrefs.DeleteKey(ClientSettings.INPUT_TYPE_KEY);
                PlayerPrefs.DeleteKey(ClientSettings.MASTER_VOLUME_KEY);
                (ClientSettings.CensorChat, AudioListener.volume) = (false, 1f);
                LeaveTheRoom();
            }
        }

        [Fact]
        public void TryOnlineRefreshesTheRoomsAndTheFilterButtonOpensAndClosesItsMenu()
        {
            try
            {
                StartToTheMenuScene();
                MenuSceneHandler menu = MenuSceneHandler.Instance;
                Click(StartSettings.TryOnlineButton);
                Assert.True(menu.refreshLoadingPanel.activeSelf);

                Click(StartSettings.MenuButtons["Find Filter"]);
                Assert.True(menu.findGamePanel.filterMenu.activeSelf);
                Assert.True(menu.findGamePanel.IsFilterMenuActive());
                // The open filter's dropdowns take their clicks: the language filter's list opens under it, its second option picked.
                Rect language = StartSettings.FindFilters["Language Filter"];
                Click(language);
                EngineLoop.RunFrame();
                Click(new Rect(language.x, language.y - 2 * StartSettings.SettingsControlSize.y, 1, 1));
                Assert.Equal(1, menu.findGamePanel.languageFilterDropdown.value);
                Click(StartSettings.MenuButtons["Find Filter"]);
                Assert.False(menu.findGamePanel.filterMenu.activeSelf);
            }
            finally { LeaveTheRoom(); }
        }
    }
}
