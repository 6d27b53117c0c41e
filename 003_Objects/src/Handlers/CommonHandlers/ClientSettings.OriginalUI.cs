using UI.Settings;

namespace Handlers.CommonHandlers;

public partial class ClientSettings
{
    /// <summary>The settings panel's own controls, as the gamepad navigation reads them.</summary>
    public OriginalUISettings OriginalUISetting = new OriginalUISettings();
}
