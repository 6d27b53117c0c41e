using Handlers.SettingsHandler;

namespace Handlers
{
    public partial class GameSettingsHandler
    {
        /// <summary>Opens the game's settings panel.</summary>
        public void OpenSettingsPanel() => NewSettingsPanelHandler.Instance.OpenPanel();
    }
}
