/// <summary>
/// The values of ESettingsMixerGroup that CarnivalManager.cs name.
/// </summary>
public enum ESettingsMixerGroup
{
    GhostAmbience
}
