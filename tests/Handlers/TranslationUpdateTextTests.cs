/*
 * Checks that TranslationUpdateText changes its label's translation key with the game mode. The
 * private SettingDefaultOverride for Draft is built by reflection and set as the only override.
 * The label shows the bare key, so the assertions compare keys. After the first frame, each
 * SetGameMode call rewrites the text at once. The finally block destroys the label and restores
 * the mode that was current before.
 */
using System;
using System.Reflection;
using Handlers;
using Handlers.SettingsHandler;
using TMPro;
using UnityEngine;
using Velnodex.Translation;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class TranslationUpdateTextTests
    {
        [Fact]
        public void ASettingsLabelTakesTheWordingOfTheModePlayedAndItsOwnInTheOthers()
        {
            // The label stays inactive so every private field is set before its components run on
            // activation.
            var label = Frames.Inactive("max players label");
            var helper = label.AddComponent<TranslationHelper>();
            var text = label.AddComponent<TextMeshProUGUI>();
            Set(helper, "TextMPObject", text);
            Set(helper, "TranslateKey", "Settings/MaxPlayers");
            var updater = label.AddComponent<TranslationUpdateText>();
            Set(updater, "translationHelper", helper);
            var overrideType = typeof(TranslationUpdateText).GetNestedType("SettingDefaultOverride", BindingFlags.NonPublic);
            var draft = Activator.CreateInstance(overrideType);
            overrideType.GetField("gameMode").SetValue(draft, EGameMode.Draft);
            overrideType.GetField("translationKey").SetValue(draft, "Settings/MaxDrafters");
            var overrides = Array.CreateInstance(overrideType, 1);
            overrides.SetValue(draft, 0);
            Set(updater, "settingDefaultOverride", overrides);
            EGameMode mode = GameModeController.CurrentGameMode;
            // Draft is chosen before activation, so the first frame already shows the override
            // key.
            GameModeController.SetGameMode(EGameMode.Draft);
            try
            {
                label.SetActive(true);
                EngineLoop.RunFrame();
                Assert.Equal("Settings/MaxDrafters", text.text);

                GameModeController.SetGameMode(EGameMode.Classic);
                Assert.Equal("Settings/MaxPlayers", text.text);
                GameModeController.SetGameMode(EGameMode.Draft);
                Assert.Equal("Settings/MaxDrafters", text.text);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(label);
                GameModeController.SetGameMode(mode);
            }
        }
    }
}
