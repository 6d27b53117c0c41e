namespace Objects.UI
{
    /// <summary>
    /// The local settings read by name from the device's saved data.
    /// </summary>
    public enum SettingsCalls
    {
        VoiceChat,
        AdminConsoleLevel,
        VolumeData,
        PlayerMaster
    }
}
