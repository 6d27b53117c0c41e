using Photon.Pun;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>What kind of entity is played (its role) and who controls it.</summary>
    public class EntityPlayable
    {
        private readonly PlayableEntity entity;

        public EntityPlayable(PlayableEntity entity) => this.entity = entity;

        /// <summary>The entity's kind: the role it plays now.</summary>
        public RoleType EntityType => entity.PlayerRole != null ? entity.PlayerRole.RoleType : RoleType.None;

        /// <summary>Whether another machine drives the entity (its network view is not ours).</summary>
        public bool IsControlledRemotely => entity.PhotonView != null && PhotonNetwork.InRoom && !entity.PhotonView.IsMine;
    }
}
