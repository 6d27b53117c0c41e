/// <summary>The names the player's settings are saved under in PlayerPrefs.</summary>
public class PlayerPrefNames
{
    /// <summary>The kinds of saved settings.</summary>
    public enum PlayerPrefVarType
    {
        SettingsSliderVolumeGameValue
    }

    /// <summary>The name a setting of the kind is saved under: the kind, then the setting's own name.</summary>
    public string GetPrefVarName(PlayerPrefVarType type, string name) => type + "_" + name;
}
