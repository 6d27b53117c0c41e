using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;

namespace Networking
{
    /// <summary>
    /// The Photon side of the match.
    /// </summary>
    public static class NetworkPhotonHandler
    {
        /// <summary>Whether the client is in a room whose players have their entities registered.</summary>
        public static bool ArePlayersRegistered => PhotonNetwork.InRoom && PlayableEntity.PlayableEntities.Count > 0;
    }
}
