using APIs.Photon;
using ExitGames.Client.Photon;
using Handlers.MenuSceneHandlers;
using Objects;
using UnityEngine;

namespace Managers
{
    public partial class RoomManager
    {
        /// <summary>The properties the lobby lists a room with: those quick play and the room lists read.</summary>
        public static readonly string[] ListedProperties =
        {
            RoomInfoKeys.SELECTED_MAP, RoomProperties.Map, GameModeKey, Constants.RoomPropertyKeys.Region, Constants.RoomPropertyKeys.RoomState,
            Constants.RoomPropertyKeys.Language, Constants.RoomPropertyKeys.LevelGate, RoomProperties.RoomEntryList
        };

        /// <summary>
        /// The properties a room is made with, from the creation handler: its map (by index and by name), its mode (by
        /// name), its region, its state (0: open, in its lobby), the lobby language and level gate the player chose on the
        /// menu, and the ids of the players who entered it (none yet).
        /// </summary>
        public static Hashtable CreationProperties(CreateRoomHandler handler) => new Hashtable
        {
            [RoomInfoKeys.SELECTED_MAP] = handler.LocationIndex,
            [RoomProperties.Map] = ((EMap)handler.LocationIndex).ToString(),
            [GameModeKey] = (handler.IsTutorial ? EGameMode.Tutorial : handler.IsSandbox ? EGameMode.Sandbox : handler.GameMode).ToString(),
            [Constants.RoomPropertyKeys.Region] = handler.CreateGameRegion,
            [Constants.RoomPropertyKeys.RoomState] = 0,
            [Constants.RoomPropertyKeys.Language] = PlayerPrefs.GetInt(MenuSceneHandler.LANGUAGE_KEY, (int)SystemLanguage.English),
            [Constants.RoomPropertyKeys.LevelGate] = PlayerPrefs.GetInt(MenuSceneHandler.LEVEL_GATE_KEY, 0),
            [RoomProperties.RoomEntryList] = string.Empty
        };
    }
}
