using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;

namespace Handlers.SettingsHandler;

/// <summary>
/// What the map help reads from the help panel: the mode, map and role the player is in now.
/// </summary>
public partial class HelpPanelHandler
{
    public static HelpPanelHandler Instance => FindObjectOfType<HelpPanelHandler>();

    /// <summary>The mode being played (as its number); the main menu hallway outside a match.</summary>
    public int GetCurrentGameMode() => (int)(GameModeHandler.currentGameMode?.GetGameMode() ?? EGameMode.MAIN_MENU_HALLWAY);

    /// <summary>The local player's role; null when they have none.</summary>
    public GGDRole GetMapRole() => PlayableEntity.Instance?.Role;

    /// <summary>The map being played.</summary>
    public EMap GetCurrentMap() => SceneLoaderHandler.currentMapName;
}
