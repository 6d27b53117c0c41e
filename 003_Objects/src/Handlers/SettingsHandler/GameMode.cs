namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The kinds of game a settings preset is made for.
    /// </summary>
    public enum GameMode
    {
        Siege,
        PVP
    }
}
