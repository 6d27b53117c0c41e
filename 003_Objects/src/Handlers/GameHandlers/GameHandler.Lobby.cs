/*
 * Static game-wide state shared with lobby code: a flag, the inventory metadata controller and the
 * lobby handler.
 */
using Handlers.LobbyHandlers;

namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        public static bool IsBitchLord;
        public static InventoryMetadataController InventoryMetadataController = new InventoryMetadataController();
        public static LobbyHandler LobbyHandle;
    }
}
