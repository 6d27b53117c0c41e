using Handlers.SettingsHandler;

/// <summary>The banned roles as the room's settings panel drives them.</summary>
public partial class BannedDraftRolesHandler
{
    /// <summary>The setting a banned role's square is made from.</summary>
    public SettingObjectHandler prefab;

    /// <summary>The bans follow the mode's defaults (a full change of mode).</summary>
    public bool defaultMode;

    /// <summary>Whether the roles are banned when all are toggled.</summary>
    public bool chosenBannedProperty;

    /// <summary>Bans, or unbans, every role.</summary>
    public void ToggleAll(bool banned)
    {
        foreach (var role in draftBanRoles.Values)
            role.SetValue(banned, false);
    }
}
