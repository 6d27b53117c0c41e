/*
 * Switches a TranslationHelper's key to suit the current game mode. Start records the key set in
 * the inspector as the default, subscribes to GameModeUpdated and applies the current mode at
 * once. Each mode change picks the matching override key, or the recorded default, and
 * re-translates; OnDestroy unsubscribes.
 */
using System;
using Velnodex;
using Velnodex.Translation;
using Handlers;
using Managers;
using UnityEngine;

namespace Handlers.SettingsHandler
{
    #nullable disable
    public class TranslationUpdateText : MonoBehaviour
    {
      [SerializeField]
      private TranslationHelper translationHelper;
      private string originalKey;
      [SerializeField]
      private TranslationUpdateText.SettingDefaultOverride[] settingDefaultOverride;

      private void Start()
      {
        // Must be read before the first OnGamemodeChanged, which overwrites Key.
        this.originalKey = this.translationHelper.Key;
        GameModeController.GameModeUpdated += new AGameModeController.GameModeUpdatedEventHandler(this.OnGamemodeChanged);
        this.OnGamemodeChanged(GameModeController.CurrentGameMode);
        this.translationHelper.UpdateTranslation(true);
      }

      private void OnDestroy() => GameModeController.GameModeUpdated -= new AGameModeController.GameModeUpdatedEventHandler(this.OnGamemodeChanged);

      private void OnGamemodeChanged(EGameMode gameMode)
      {
        string key = this.originalKey;
        string[] categories = this.translationHelper.Categories;
        if (this.settingDefaultOverride != null && this.settingDefaultOverride.Length != 0)
        {
          // The first override for the mode wins, so later duplicates are ignored; a mode with no
          // override gets the recorded key back.
          foreach (TranslationUpdateText.SettingDefaultOverride settingDefaultOverride in this.settingDefaultOverride)
          {
            if (gameMode == settingDefaultOverride.gameMode)
            {
              key = settingDefaultOverride.translationKey;
              break;
            }
          }
        }
        this.translationHelper.Key = key;
        this.translationHelper.Categories = categories;
        this.translationHelper.UpdateTranslation(true);
      }

      [Serializable]
      protected struct SettingDefaultOverride
      {
        public EGameMode gameMode;
        public string translationKey;
      }
    }
}
