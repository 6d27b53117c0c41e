/*
 * Serializable record of a game mode name and an array of recommended values.
 */
namespace Handlers.SettingsHandler;

[System.Serializable]
public class SettingDefaultOverride_f
{
    public string gameMode;

    public float[] recommendedValuesOverride;

    public SettingDefaultOverride_f(string gamemode_, float[] recommendedValuesOverride_) { }
}
