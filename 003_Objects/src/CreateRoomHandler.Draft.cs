using System.Collections.Generic;

/// <summary>The create-room screen's custom match settings (the role bans preset) and where to find it.</summary>
public partial class CreateRoomHandler
{
    private static CreateRoomHandler found;

    /// <summary>The create-room screen in the scene; none outside it.</summary>
    public static CreateRoomHandler instance => found != null ? found : found = FindObjectOfType<CreateRoomHandler>();

    /// <summary>The custom match the screen makes.</summary>
    public CustomMatchSettings customMatchSettings = new CustomMatchSettings();
}

/// <summary>A custom match's settings: the role bans preset, by mode and role name.</summary>
public class CustomMatchSettings
{
    public Dictionary<string, bool> roleBanSettingsPreset = new Dictionary<string, bool>();
}
