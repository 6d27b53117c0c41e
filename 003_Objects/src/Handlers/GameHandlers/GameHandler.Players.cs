using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using Photon.Realtime;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The match's entity list and map, as the game manager hands them out.
    /// </summary>
    public partial class GameHandler
    {
        public readonly PlayerListHandler PlayerHandler = new PlayerListHandler();

        public MapHandler MapHandler => MapHandler.Instance;
    }

    /// <summary>
    /// Takes entities off the list of playable entities when they leave.
    /// </summary>
    public class PlayerListHandler
    {
        public void RemoveEntity(PlayableEntity entity) => entity.UnregisterPlayer();
    }

    /// <summary>
    /// The room's players by actor number.
    /// </summary>
    public class NetworkHandler
    {
        public static NetworkHandler Instance { get; } = new NetworkHandler();

        /// <summary>The kind of lobby the player is in.</summary>
        public ELobbyType Type;

        public Dictionary<int, Player> AllPlayerDictionary => PhotonNetwork.CurrentRoom?.Players ?? new Dictionary<int, Player>();

        public static bool IsMasterClient() => PhotonNetwork.IsMasterClient;

        public static string GetLocalPlayerID() => PhotonNetwork.LocalPlayer?.UserId;

        public static bool IsLocalPlayer(string userId) => userId != null && userId == GetLocalPlayerID();
    }
}
