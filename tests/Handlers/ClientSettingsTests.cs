/*
 * Tests the settings panel: loading saved settings on opening, saving a ticked setting, resetting
 * defaults, and placing the player list. xUnit makes a new instance per test, so each test gets a
 * fresh panel from UIParts.Prefab. The panel is given by reflection one tab per enum value, the
 * two prompt buttons, and volume sliders reaching 100. Dispose deletes the saved keys and resets
 * the static flags and listener volume that the tests change.
 */
using System;
using System.Linq;
using Handlers.CommonHandlers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class ClientSettingsTests : IDisposable
    {
        private readonly ClientSettings settings;

        /// <summary>The settings panel with a tab (button and content) for each of its tabs; it opens when activated.</summary>
        public ClientSettingsTests()
        {
            settings = UIParts.Prefab<ClientSettings>("client settings");
            // There is one tab per EClientSettingsTabs value, each with a button, a content object
            // and an empty scroll rect array, so code walking the tabs finds every one filled.
            Fields.Set(settings, "tabs", Enum.GetValues(typeof(ClientSettings.EClientSettingsTabs)).Cast<ClientSettings.EClientSettingsTabs>()
                .Select(tab => new ClientSettings.ClientSettingsTab
                {
                    tab = tab, tabHandler = UIParts.ModularButton(tab + " tab"),
                    tabContent = new GameObject(tab + " content"), scrollRect = new ScrollRect[0]
                }).ToArray());
            foreach (var button in new[] { "promptYesButton", "promptNoButton" })
                Fields.Set(settings, button, UIParts.ModularButton(button));
            foreach (var slider in new[] { "masterVolume", "voiceVolume", "musicVolume", "sfxVolume", "uiVolume" })
                ((Slider)Fields.Get(settings, slider)).maxValue = 100;
            // The toggle is wired by hand as the prefab's event would be, so setting isOn calls
            // CensorChatChange.
            Toggle("censorChatToggle").onValueChanged.AddListener(_ => settings.CensorChatChange());
        }

        public void Dispose()
        {
            foreach (var key in new[] { ClientSettings.DISABLE_SCREEN_FLASH, ClientSettings.MASTER_VOLUME_KEY, ClientSettings.CENSOR_CHAT })
                PlayerPrefs.DeleteKey(key);
            ClientSettings.ScreenFlashDisabled = ClientSettings.CensorChat = false;
            AudioListener.volume = 1f;
        }

        private Toggle Toggle(string name) => (Toggle)Fields.Get(settings, name);

        [Fact]
        public void OpeningTheSettingsShowsTheSavedOnesAndAppliesTheirVolume()
        {
            PlayerPrefs.SetInt(ClientSettings.DISABLE_SCREEN_FLASH, 1);
            PlayerPrefs.SetInt(ClientSettings.MASTER_VOLUME_KEY, 40);

            settings.gameObject.SetActive(true);
            // Activation plus one frame loads the saved values, and a master volume of 40 shows on
            // the slider and becomes AudioListener.volume 0.4.
            EngineLoop.RunFrame();

            Assert.True(ClientSettings.ScreenFlashDisabled);
            Assert.True(Toggle("disableScreenFlashToggle").isOn);
            Assert.Equal(40f, ((Slider)Fields.Get(settings, "masterVolume")).value);
            Assert.Equal(0.4f, AudioListener.volume, 3);
        }

        [Fact]
        public void TickingASettingSavesItAndDefaultsTurnItOffAgain()
        {
            settings.gameObject.SetActive(true);

            // No frame is run here, because the listener added in the constructor saves the choice
            // at once.
            Toggle("censorChatToggle").isOn = true;
            Assert.True(ClientSettings.CensorChat);
            Assert.Equal(1, PlayerPrefs.GetInt(ClientSettings.CENSOR_CHAT));

            settings.DefaultSettings();
            Assert.False(Toggle("censorChatToggle").isOn);
        }

        [Fact]
        public void TheListViewOfAShortRoomListShowsItsPlayers()
        {
            // An empty room list counts as short, so the list view puts the player list parent at
            // z = -0.089.
            RoomSystem.ReceivedRoomList = new RoomSystem.RoomPlayerData[0];
            settings.TogglePlayerListView();
            Assert.Equal(new Vector3(0f, 0f, -0.089f), ((GameObject)Fields.Get(settings, "playerListParent")).transform.localPosition);
        }
    }
}
