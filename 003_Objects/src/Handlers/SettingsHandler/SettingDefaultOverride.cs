namespace Handlers.SettingsHandler;

/// <summary>
/// Per-mode override keyed by a string mode id, matched against the mode passed to RefreshSettings.
/// </summary>
[System.Serializable]
public class SettingDefaultOverride
{
    public string gameMode;

    public float[] recommendedValuesOverride;

    /// <summary>
    /// These flags choose whether recommended values are applied again when a player joins or a
    /// game ends.
    /// </summary>
    public bool refreshRecommendedValuesOnPlayerJoin;

    public bool refreshRecommendedValuesOnGameEnd;

    public int overrideMinValue;

    public int overrideMaxValue;

    public SettingDefaultOverride(string gamemode_, float[] recommendedValuesOverride_) { }

    public SettingDefaultOverride(string gamemode_, float[] recommendedValuesOverride_, bool refreshRecommendedValuesOnPlayerJoin_, bool refreshRecommendedValuesOnGameEnd_, int overrideMin_, int overrideMax_) { }
}
