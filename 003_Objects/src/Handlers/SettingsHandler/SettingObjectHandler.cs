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

    public void Load() { }

    private void Awake() { }

    private void OnEnable() { }

    public void Start() { }

    public void EnableSetting() { }

    public void DisableSetting() { }

    public void SetValue(float newValue) { }

    /// <summary>
    /// Recommended values are applied only when switchToRecommendedSettings is true.
    /// </summary>
    public void RefreshSettings(bool switchToRecommendedSettings, string gameMode, SettingObjectHandler.RefreshSettingsReason reason) { }

    public void SetRecommendedSetting(string gameMode, SettingObjectHandler.RefreshSettingsReason reason) { }
}
