using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Whether a match runs (past the lobby and the draft).</summary>
        public bool gameInProgress => gameState != GameState.InLobby && gameState != GameState.Drafting;

        /// <summary>The players' entities.</summary>
        public List<PlayableEntity> playerEntities => PlayerController.PlayerControllers.Values.Where(p => p != null).Cast<PlayableEntity>().ToList();

        /// <summary>Every entity in the match by user id.</summary>
        public Dictionary<string, PlayableEntity> playerReference => PlayableEntity.PlayableEntities;

        public PlayableEntity GetPlayerEntity(string userId) =>
            userId != null && PlayableEntity.TryGetEntity(userId, out PlayableEntity entity) ? entity : null;

        public PlayableEntity GetLocalPlayerEntity() => PlayableEntity.Instance;

        /// <summary>The user ids of the living players.</summary>
        public List<string> GetLivingPlayerIds() => playerEntities.Where(p => p.IsAlive).Select(p => p.UserID).ToList();

        public PlayerRoleInfo GetPlayerRole(PlayableEntity player) => new PlayerRoleInfo(player != null ? player.PlayerRole : null);

        public PlayerRoleInfo GetPlayerRole(string userId) => GetPlayerRole(GetPlayerEntity(userId));

        public RoleType GetPlayerRoleType(string userId) => GetPlayerRole(userId).Role;

        /// <summary>Whether the local player may act now: a match runs and it lives.</summary>
        public bool IsLocalPlayersTurn() => gameInProgress && PlayableEntity.Instance != null && PlayableEntity.Instance.IsAlive;

        /// <summary>Whether the view of that id is the local player's.</summary>
        public bool IsLocalPlayer(int viewId) => PlayableEntity.Instance != null && PlayableEntity.Instance.PhotonView != null && PlayableEntity.Instance.PhotonView.ViewID == viewId;
    }
}
