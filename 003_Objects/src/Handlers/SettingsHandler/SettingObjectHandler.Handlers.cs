namespace Handlers.SettingsHandler;

/// <summary>
/// The setting's description and its start from the game settings.
/// </summary>
public partial class SettingObjectHandler
{
    /// <summary>The setting's description (id, kind, category).</summary>
    public GameSettingsHandler.SettingsObject settingObject = new GameSettingsHandler.SettingsObject();

    /// <summary>The setting's place in the game settings' cached descriptions.</summary>
    public int settingIndex;

    /// <summary>Takes the setting's current value from the game settings, when they hold one.</summary>
    public void Init()
    {
        string key = !string.IsNullOrEmpty(settingObject.settingID) ? settingObject.settingID : id;
        if (key != null && GameSettingsHandler.Instance.GetAllSettings().TryGetValue(key, out float current))
            value = current;
    }
}
