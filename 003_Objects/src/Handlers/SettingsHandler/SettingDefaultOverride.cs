/*
 * Holds one game mode's replacement for a setting's recommended values. It also says whether a
 * player joining or a game ending should apply them again, and which min and max range the setting
 * widget switches to.
 */
namespace Handlers.SettingsHandler;

[System.Serializable]
public class SettingDefaultOverride
{
    public string gameMode;

    public float[] recommendedValuesOverride;

    /// <summary>
    /// When false, a refresh caused by a change in player count leaves the setting's current value
    /// alone.
    /// </summary>
    public bool refreshRecommendedValuesOnPlayerJoin;

    public bool refreshRecommendedValuesOnGameEnd;

    public int overrideMinValue;

    public int overrideMaxValue;

    /// <summary>An override with no range of its own (-1: the widget's own range), kept on a player joining or a game ending.</summary>
    public SettingDefaultOverride(string gamemode_, float[] recommendedValuesOverride_) : this(gamemode_, recommendedValuesOverride_, false, false, -1, -1) { }

    public SettingDefaultOverride(string gamemode_, float[] recommendedValuesOverride_, bool refreshRecommendedValuesOnPlayerJoin_, bool refreshRecommendedValuesOnGameEnd_, int overrideMin_, int overrideMax_)
    {
        gameMode = gamemode_;
        recommendedValuesOverride = recommendedValuesOverride_;
        refreshRecommendedValuesOnPlayerJoin = refreshRecommendedValuesOnPlayerJoin_;
        refreshRecommendedValuesOnGameEnd = refreshRecommendedValuesOnGameEnd_;
        overrideMinValue = overrideMin_;
        overrideMaxValue = overrideMax_;
    }
}
