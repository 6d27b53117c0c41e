using TMPro;
using UnityEngine;
using static Handlers.SettingsHandler.SettingObjectHandler;

namespace Handlers.SettingsHandler;

/// <summary>
/// One setting whose value can follow a recommendation that depends on player count and game mode.
/// </summary>
public partial class SettingObjectHandler : MonoBehaviour
{
    /// <summary>
    /// Why settings are refreshed; it is passed through to SetRecommendedSetting.
    /// </summary>
    public enum RefreshSettingsReason
    {
        TotalPlayersChanged,
        GamemodeChanged,
        GameEnded,
        ReceivedSettings,
        GameModeChanged,
        InitialSettings
    }

    public string id;

    [Header("This array defines the recommended values for this setting", order = 0)]
    [Space(-10f, order = 1)]
    [Header("based on the number of players. If shorter than 16 it will keep the same settings for the missing players", order = 2)]
    [Space(10f, order = 3)]
    [Space(25f)]
    public float[] recommendedValues;

    [Header("You can add a recommended setting override for a specific", order = 0)]
    [Space(-10f, order = 1)]
    [Header("gamemode by adding an entry to this array and setting the", order = 2)]
    [Space(-10f, order = 3)]
    [Header("gamemode id and the recommendedValues override.", order = 4)]
    [Space(10f, order = 5)]
    [Space(25f)]
    public SettingDefaultOverride[] recommendedValuesOverrides;

    [HideInInspector]
    public float value;

    [HideInInspector]
    public bool settingEnabled;

    [Header("Override Setting Value")]
    public SettingValueHandler settingValueHandler;

    /// <summary>
    /// Keeps the last maximum set so it can be compared with the next one.
    /// </summary>
    private float previousSetMax;

    /// <summary>Takes the setting's value from the game settings and shows it.</summary>
    public void Load()
    {
        Init();
        lastValidSetting = value;
        if (settingHandler != null)
            settingHandler.SetValueToUI(value);
    }

    private void Awake()
    {
        // The recommendation starts as the value for the fewest players.
        if (recommendedValues != null && recommendedValues.Length > 0)
            recommendedConstant ??= new SettingConstant { strName = recommendedValues[0].ToString(), value = recommendedValues[0] };
    }

    private void OnEnable()
    {
        // Shown again, the setting shows the value it holds.
        if (settingHandler != null && settingEnabled)
            settingHandler.SetValueToUI(value);
    }

    public void Start()
    {
        if (toggle != null)
            toggle.onValueChanged.AddListener(on => { if (on) EnableSetting(); else DisableSetting(); });
    }

    public void EnableSetting()
    {
        settingEnabled = true;
        SetOpacity(1f);
        if (lastValidSetting != CONSTANT_OFF_VALUE && value == CONSTANT_OFF_VALUE)
            SetValue(lastValidSetting);
        changePending = true;
        onChangeSetting.Invoke();
    }

    public void DisableSetting()
    {
        // An off setting keeps its last value for when it is turned on again.
        settingEnabled = false;
        SetOpacity(0.5f);
        changePending = true;
        onChangeSetting.Invoke();
    }

    /// <summary>
    /// Takes the value and shows it; while the setting is on, the change is to be sent. A widget has already put the
    /// value in its local store (settingValue) when it tells the setting: the change counts against the last value.
    /// </summary>
    public void SetValue(float newValue)
    {
        bool changed = value != newValue || lastValidSetting != newValue;
        value = newValue;
        if (newValue != CONSTANT_OFF_VALUE)
            lastValidSetting = newValue;
        SettingValueHandler handler = settingHandler;
        if (handler != null && handler.GetValueFromUI() != newValue)
            handler.SetValueToUI(newValue);
        if (changed && settingEnabled)
        {
            changePending = true;
            onChangeSetting.Invoke();
        }
    }

    /// <summary>
    /// Recommended values are applied only when switchToRecommendedSettings is true.
    /// </summary>
    public void RefreshSettings(bool switchToRecommendedSettings, string gameMode, SettingObjectHandler.RefreshSettingsReason reason)
    {
        if (switchToRecommendedSettings)
            SetRecommendedSetting(gameMode, reason);
        SetState(reason);
    }

    /// <summary>
    /// Takes the value recommended for the room's players (by their number, the last one for more players), from the
    /// mode's override when it has one; an override may ask to keep the value when a player joins or a game ends.
    /// </summary>
    public void SetRecommendedSetting(string gameMode, SettingObjectHandler.RefreshSettingsReason reason)
    {
        float[] values = recommendedValues;
        SettingDefaultOverride modeOverride = System.Array.Find(recommendedValuesOverrides ?? new SettingDefaultOverride[0], o => o.gameMode == gameMode);
        if (modeOverride != null)
        {
            if (reason == RefreshSettingsReason.TotalPlayersChanged && !modeOverride.refreshRecommendedValuesOnPlayerJoin ||
                reason == RefreshSettingsReason.GameEnded && !modeOverride.refreshRecommendedValuesOnGameEnd)
                return;
            values = modeOverride.recommendedValuesOverride;
            if (modeOverride.overrideMaxValue != previousSetMax && settingHandler != null)
            {
                settingHandler.SyncMinMaxValues(modeOverride.overrideMinValue, modeOverride.overrideMaxValue);
                previousSetMax = modeOverride.overrideMaxValue;
            }
        }
        if (values == null || values.Length == 0)
            return;
        int players = Photon.Pun.PhotonNetwork.CurrentRoom != null ? Photon.Pun.PhotonNetwork.CurrentRoom.PlayerCount : 1;
        float recommended = values[Mathf.Clamp(players - 1, 0, values.Length - 1)];
        recommendedConstant = new SettingConstant { strName = recommended.ToString(), value = recommended };
        SetValue(recommended);
    }
}
