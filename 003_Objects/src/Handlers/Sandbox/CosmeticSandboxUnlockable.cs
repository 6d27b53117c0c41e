using Handlers.LobbyHandlers;

namespace Handlers.Sandbox
{
    #nullable disable
    /// <summary>
    /// Empty subclass that gives sandbox cosmetics their own type.
    /// </summary>
    public partial class CosmeticSandboxUnlockable : OutfitPresetUnlockable
    {
    }
}
