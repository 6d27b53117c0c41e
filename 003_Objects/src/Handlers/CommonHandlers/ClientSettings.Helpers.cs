using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Handlers.CommonHandlers;

/// <summary>
/// The settings panel's helpers: the mixer and mic levels, the mobile joystick options, the
/// support page, and the volumes as the audio handlers read them.
/// </summary>
public partial class ClientSettings
{
    /// <summary>An on/off option kept in the player's prefs under its key.</summary>
    public class PrefBool
    {
        private readonly string key;
        private readonly bool defaultValue;

        public PrefBool(string key, bool defaultValue = false)
        {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public bool Value
        {
            get => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
            set
            {
                PlayerPrefs.SetInt(key, value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>Whether the mobile controls use a joystick.</summary>
    public readonly PrefBool joystickOption = new PrefBool("joystick option");

    /// <summary>Whether the joystick sits on the right.</summary>
    public readonly PrefBool joystickOnRight = new PrefBool("joystick on right");

    /// <summary>Whether the joystick follows the finger (continuous) rather than staying placed.</summary>
    public readonly PrefBool joystickContinuous = new PrefBool("joystick continuous");

    /// <summary>The support page shown on the bug report tab.</summary>
    public SupportPageState SupportPage { get; private set; }

    /// <summary>
    /// The player's volume of the kind (0 to 100) from the prefs; the default, when none is saved,
    /// is the open settings panel's (100 without one).
    /// </summary>
    public static float GetVolume(SettingsExtensions.Volume volume, out int defaultValue)
    {
        var panel = FindObjectOfType<ClientSettings>(true);
        (string key, int fallback) = volume switch
        {
            SettingsExtensions.Volume.Voice => (VOICE_VOLUME_KEY, panel != null ? panel.defaultVoice : 100),
            SettingsExtensions.Volume.Music => (MUSIC_VOLUME_KEY, panel != null ? panel.defaultMusic : 100),
            SettingsExtensions.Volume.SFX => (SFX_VOLUME_KEY, panel != null ? panel.defaultSFX : 100),
            SettingsExtensions.Volume.UI => (UI_VOLUME_KEY, panel != null ? panel.defaultUI : 100),
            _ => (MASTER_VOLUME_KEY, panel != null ? panel.defaultMaster : 100)
        };
        defaultValue = fallback;
        return PlayerPrefs.GetInt(key, fallback);
    }

    /// <summary>Sets the mixer's level (in decibels) and shows it on the label as a percentage.</summary>
    private void UpdateVolume(string mixerParameter, float decibels, TextMeshProUGUI label)
    {
        if (globalAudioMixer != null)
            globalAudioMixer.SetFloat(mixerParameter, decibels);
        if (label != null)
            label.text = Mathf.RoundToInt(Mathf.Pow(10f, decibels / 20f) * 100f).ToString("0");
    }

    /// <summary>Saves the mic's sensitivity, gives it to the recorder and shows it on the label.</summary>
    private void UpdateSensitivityValue(float value, TMP_Text label)
    {
        PlayerPrefs.SetInt(MIC_SENSITIVITY, Mathf.RoundToInt(value));
        var settings = MicController.Instance.GetRecordingSettings();
        settings.Sensitivity = value;
        MicController.Instance.PushRecordingSettings(settings);
        if (label != null)
            label.text = value.ToString("0");
    }

    /// <summary>Lets go of the player row picked in the player list (its settings popup closes).</summary>
    private void UnreadyPlayer()
    {
        if (selectedRow != null)
            SetPlayerSettingsPopup(selectedRow, false);
    }

    /// <summary>Sets the gamepad's selectables up again on the next frame, once the popups changed.</summary>
    private IEnumerator RefreshNavHelper()
    {
        yield return null;
        if (gamepadNavHelper != null)
            gamepadNavHelper.SetupSelectables(true);
    }

    /// <summary>Opens the bug report tab on the support page.</summary>
    private void SetSupportPopupActive(SupportPageState state)
    {
        SupportPage = state;
        SetActivePanel((int)EClientSettingsTabs.BugReport);
        SetBugReportScreenActive(true);
    }

    /// <summary>Gives the report an id (the log is handed over when a report is submitted, not while it is written).</summary>
    private void RequestServerReportLogFiles()
    {
        cachedReportId = Guid.NewGuid().ToString("N");
    }

    /// <summary>Shows the open settings panel's texts again in the language now in use.</summary>
    public static void RefreshTranslations()
    {
        var panel = FindObjectOfType<ClientSettings>(true);
        if (panel != null)
            panel.SetBugMainCategories();
    }
}
