using System;
using Photon.Pun;
using Objects;
using Photon.Realtime;

namespace Managers
{
    public partial class RoomManager
    {
        /// <summary>Whether the player has just come back from a game (the menu tidies up once).</summary>
        public static bool JustPlayed;

        /// <summary>Whether the player is in a sandbox room.</summary>
        public static bool IsOnSandbox;

        /// <summary>Run once when the room closes or its game has been played.</summary>
        public static Action OnRoomClosedOrGamePlayed;

        /// <summary>The room's property of the game mode it plays (as quick play looks rooms up by it).</summary>
        public const string GameModeKey = APIs.Photon.Constants.RoomPropertyKeys.Gamemode;

        /// <summary>Creates the game the creation handler is set up for: a room in its region, on its map, in its mode.</summary>
        public void StartGame()
        {
            CreateRoomHandler handler = GameCreator.Instance.CreateHandler;
            IsOnSandbox = handler.IsSandbox;
            PhotonNetwork.CreateRoom(null, new RoomOptions { CustomRoomProperties = CreationProperties(handler), CustomRoomPropertiesForLobby = ListedProperties },
                APIs.Photon.PhotonAPI.GGDTypedLobby);
        }

        /// <summary>The game mode the room plays: its mode property, by name or number (Classic when it has none).</summary>
        public EGameMode GetCurrentGameMode()
        {
            object mode = cachedRoom != null ? cachedRoom.CustomProperties[GameModeKey] : null;
            return mode switch
            {
                EGameMode gameMode => gameMode,
                string name when System.Enum.TryParse(name, out EGameMode named) => named,
                int value => (EGameMode)value,
                byte value => (EGameMode)value,
                _ => EGameMode.Classic
            };
        }
    }
}
