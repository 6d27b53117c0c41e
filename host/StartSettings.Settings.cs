using System.Collections.Generic;
using Handlers.CommonHandlers;
using UnityEngine;
using Tab = Handlers.CommonHandlers.ClientSettings.EClientSettingsTabs;

namespace Host
{
    /// <summary>
    /// The client settings' serialized values: each tab's controls (the panel's field) with the handler its change
    /// calls, in the order they lie on the tab (the bug report tab is built whole by FirstScene.Social.cs); the places of the tab buttons and of the tab's grid; the volumes'
    /// defaults.
    /// </summary>
    public static partial class StartSettings
    {
        public static readonly Dictionary<Tab, (string control, string handler)[]> SettingsControls = new()
        {
            [Tab.Sound] = new[]
            {
                ("masterVolume", "UpdateSliderMasterValue"), ("voiceVolume", "UpdateSliderVoiceValue"), ("musicVolume", "UpdateSliderMusicValue"),
                ("sfxVolume", "UpdateSliderSFXValue"), ("uiVolume", "UpdateSliderUIValue"), ("silentFartToggle", "SilentFartChange"),
                ("noMicModeToggle", "NoMicModeChange"), ("echoCancellationToggle", "EchoCancellationChange"), ("micAmp", "UpdateMicAmpValue"),
                ("voiceSensitivity", "UpdateMicSensitivityValue"), ("inputDevice", "SetInputDevice"),
                ("micBitRateDropdown", "OnMicBitRateChanged"), ("micFrameDurationDropdown", "OnMicFrameDurationChanged"),
            },
            [Tab.Gameplay] = new[]
            {
                ("screenResolutions", "OnResolutionChanged"), ("censorChatToggle", "CensorChatChange"), ("fullscreenToggle", "OnFullscreenChanged"),
                ("disableScreenFlashToggle", "ScreenFlashChange"), ("lowQualityToggle", "OnQualitySettingsChanged"), ("copyLinkToggle", "CopyLinkChange"),
                ("hideVoteBannersToggle", "HideVoteBannerChange"), ("muteNotificationsToggle", "MuteChatNotification"),
                ("hideChatToastsToggle", "HideChatToasts"), ("autoSendSTTToggle", "ToggleAutoSendSTT"), ("graphyToggle", "EnableGraphy"),
            },
            [Tab.Controls] = new[]
            {
                ("inputType", "UpdateDropdownInputTypeValue"), ("movementType", "UpdateMovementType"), ("controlsSchemeCycle", "OnControlsSchemeChanged"),
                ("standaloneControllerSensitivitySlider", "UpdateSensitivitySlider"),
            },
            [Tab.Players] = new[] { ("pardonKickedPlayersButton", "PardonPlayersClicked") },
            [Tab.Account] = new[] { ("emailIF", ""), ("passwordIF", "") },
            [Tab.Leave] = new[] { ("mainMenuButton", "ReturnToMain"), ("quitButton", "CloseApplication") },
        };

        /// <summary>The first tab button's centre (the others below it), and the size of a tab button and of a control.</summary>
        public static readonly Vector2 SettingsFirstTab = new Vector2(300, 900);
        public static readonly Vector2 SettingsFirstControl = new Vector2(700, 900);
        public static readonly Vector2 SettingsStep = new Vector2(400, 100);
        public static readonly Vector2 SettingsControlSize = new Vector2(360, 80);
        /// <summary>The menu panels' canvas lies over the menu's (and under the popups').</summary>
        public const int PanelsSortingOrder = 5;

        /// <summary>Controls a column on a tab's grid.</summary>
        public const int SettingsRows = 5;

        /// <summary>An open dropdown's list lies over every canvas.</summary>
        public const int DropdownListSortingOrder = 30000;

        /// <summary>The options of the dropdowns whose values the panel's code names (the input type's 1 is push-to-talk).</summary>
        public static readonly Dictionary<string, string[]> SettingsDropdownOptions = new() { ["inputType"] = new[] { "Open Mic", "Push To Talk" } };

        /// <summary>A slider's range: from 0 to this, in whole steps (the volumes' percentages).</summary>
        public const int SettingsSliderMax = 100;

        /// <summary>The volumes (0 to 100) the panel shows until the player moves them: full.</summary>
        public static void Apply(ClientSettings settings) =>
            settings.defaultMaster = settings.defaultVoice = settings.defaultMusic = settings.defaultSFX = settings.defaultUI = 100;
    }
}
