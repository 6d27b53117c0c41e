using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Photon.Pun;
using Velnodex;

namespace Managers.GameManagers
{
    /// <summary>
    /// The hand-out of the roles at the start of a match: the master client deals them from the room's settings, and
    /// every client counts the players whose role it has made.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>
        /// Deals the players' roles from the room's settings (the master client only); each player's role goes to
        /// every client on the player's view.
        /// </summary>
        private void HandOutRoles()
        {
            if (!PhotonNetwork.IsMasterClient || isPickingRoles) return;
            isPickingRoles = true;
            ClearAllRoles();

            var players = PlayerController.PlayerControllers.Values.Where(player => player != null).ToList();
            var roles = PlayerRolesManager.DealRoles(RoomClient.CurrentRoom?.GameSettings ?? PlayerDataManager.PlayerData.Settings, players.Count);
            for (int i = 0; i < players.Count; i++)
                players[i].PhotonView.RPC(nameof(PlayableEntity.RPC_ReceiveRole), RpcTarget.All, (int)roles[i]);

            isPickingRoles = false;
        }

        /// <summary>The player's role is made on this client; the roles are confirmed once every player's is.</summary>
        public void ConfirmRole(string userId)
        {
            confirmedRolesPlayers ??= new List<string>();
            if (!confirmedRolesPlayers.Contains(userId)) confirmedRolesPlayers.Add(userId);
            rolesAreConfirmed = PlayerController.PlayerControllers.Keys.All(confirmedRolesPlayers.Contains);
        }
    }
}
