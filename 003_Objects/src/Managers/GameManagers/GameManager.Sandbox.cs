using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;
using Photon.Pun;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// What the sandbox panel reads of the match: whether it runs on a game server or on this
    /// machine alone, who hosts it, the local player, and the sandbox's own commands (reset the map,
    /// call a meeting, respawn everyone, move the role distribution).
    /// </summary>
    public partial class GameManager
    {
        private RoleManager sandboxRoleManager;
        private readonly Dictionary<RoleType, int> roleDistribution = new Dictionary<RoleType, int>();

        /// <summary>Whether the game runs in a room of the game server (not offline).</summary>
        public static bool ConnectedToGameServer => PhotonNetwork.InRoom && !PhotonNetwork.OfflineMode;

        /// <summary>Whether the game runs on the game server and this client hosts it.</summary>
        public static bool ConnectedAsHost => ConnectedToGameServer && PhotonNetwork.IsMasterClient;

        public PlayableEntity localPlayerEntity => PlayableEntity.Instance;

        /// <summary>Whether the game runs on this machine alone (no game server).</summary>
        public bool IsLocalGameFocus => !ConnectedToGameServer;

        public bool localPlayerIsHost => PhotonNetwork.IsMasterClient;

        /// <summary>The state of the game; ConnectToGame while the client joins a game server.</summary>
        public GameState currentGameState =>
            PhotonNetwork.IsConnected && !PhotonNetwork.InRoom && !PhotonNetwork.OfflineMode ? GameState.ConnectToGame : gameState;

        public RoleManager roleManager => sandboxRoleManager ??= new RoleManager();

        /// <summary>The clients' side of the host's sandbox commands.</summary>
        public SandboxClientCommands sendCommandToClients { get; } = new SandboxClientCommands();

        /// <summary>How many players each role has, as the sandbox moved it.</summary>
        public IReadOnlyDictionary<RoleType, int> RoleDistribution => roleDistribution;

        /// <summary>Takes the entities no longer there off the list of networked entities.</summary>
        public void LobbyRefreshNetworkIDList()
        {
            foreach (string id in PlayableEntity.PlayableEntities.Where(p => p.Value == null).Select(p => p.Key).ToList())
                PlayableEntity.PlayableEntities.Remove(id);
        }

        /// <summary>The local player calls an emergency meeting, as the emergency button does.</summary>
        public void CallEmergencyMeeting() => (localPlayerEntity as PlayerController)?.CallEmergency();

        /// <summary>Brings every dead entity back to life where it stands.</summary>
        public void RespawnAllEntities()
        {
            foreach (PlayableEntity entity in PlayableEntity.PlayableEntities.Values.Where(e => e != null && e.IsDead).ToList())
            {
                entity.IsDead = false;
                entity.SetAliveSprites();
                OnPlayerRespawnEvent(entity);
            }
        }

        /// <summary>Moves the count of players of the role by the amount (never under 0).</summary>
        public void AdjustRoleDistribution(EFaction faction, RoleType role, int amount)
        {
            roleDistribution.TryGetValue(role, out int count);
            roleDistribution[role] = Mathf.Max(0, count + amount);
        }

        /// <summary>
        /// The host's sandbox commands as the clients carry them out.
        /// </summary>
        public class SandboxClientCommands
        {
            /// <summary>Moves the count of players of the role (by their numbers) on this client.</summary>
            public void SyncChangeRoleDist(int faction, int role, int amount) =>
                Instance.AdjustRoleDistribution((EFaction)faction, (RoleType)role, amount);
        }
    }
}
