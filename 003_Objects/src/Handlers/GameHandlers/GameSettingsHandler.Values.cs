namespace Handlers.GameHandlers
{
    public partial class GameSettingsHandler
    {
        /// <summary>The running game's settings: the game handler's (so GameHandler.GetService finds them).</summary>
        public static GameSettingsHandler Instance => GameHandler.settings;

        /// <summary>Whether the running game's setting of that id is on (set and not 0).</summary>
        public bool GetCurrentValue(string settingId) => CurrentOptions.GetSetting(settingId) != 0f;
    }
}
