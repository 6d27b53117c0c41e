using Handlers.SettingsHandler;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The game's data tables, read once from Resources/GameData/&lt;name&gt; (JSON); a table with no
/// file is empty.
/// </summary>
public partial class GameDataManager
{
    private static SettingsPresetConfigs settingsPresetConfigs;
    private static RoleConfigs settingsRoleConfigs;
    private static RoleConfigs roleConfigs;

    /// <summary>The kind of game being set up.</summary>
    public static GameMode GameMode = GameMode.Siege;

    public static SettingsPresetConfigs SettingsPresetConfigs => settingsPresetConfigs ??= Load<SettingsPresetConfigs>(nameof(SettingsPresetConfigs));

    /// <summary>The roles as the settings describe them (with their chances).</summary>
    public static RoleConfigs SettingsRoleConfigs => settingsRoleConfigs ??= Load<RoleConfigs>(nameof(SettingsRoleConfigs));

    /// <summary>The roles as they are played.</summary>
    public static RoleConfigs RoleConfigs => roleConfigs ??= Load<RoleConfigs>(nameof(RoleConfigs));

    private static T Load<T>(string name) where T : new()
    {
        var asset = Resources.Load<TextAsset>("GameData/" + name);
        return asset != null ? JsonConvert.DeserializeObject<T>(asset.text) ?? new T() : new T();
    }
}
