using System;
using Photon.Pun;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The entity's team as the session's decoys read it.</summary>
    public class TeamDataController
    {
        public EPlayerTeam Team;
    }

    /// <summary>Where the entity was last teleported to: the id of its room ("00" is the lobby room).</summary>
    public class EntityTeleporter
    {
        private readonly PlayableEntity owner;

        public EntityTeleporter(PlayableEntity owner) => this.owner = owner;

        public string RoomID => owner.GetRoomID();
    }

    /// <summary>The entity's network handle: its view, and the RPCs sent through it.</summary>
    public class EntityNetworkView
    {
        private readonly PlayableEntity owner;

        public EntityNetworkView(PlayableEntity owner) => this.owner = owner;

        public PhotonView photonView => owner.photonView;

        public void RPC(string methodName, RpcTarget target, params object[] parameters) =>
            photonView.RPC(methodName, target, parameters);
    }

    /// <summary>
    /// The entity in the session: its key in the playable list, its network handle, who controls it
    /// (a player may take over a decoy), its team and room, and the tutorial's sabotage exceptions.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private EntityNetworkView networkView;
        private EntityTeleporter teleporter;

        /// <summary>The entity's key in PlayableEntities (its user id).</summary>
        public string Key => UserID;

        public EntityNetworkView pv => networkView ??= new EntityNetworkView(this);

        public EntityTeleporter Teleporter => teleporter ??= new EntityTeleporter(this);

        public readonly TeamDataController TeamDataController = new TeamDataController();

        /// <summary>Whether the player controls a decoy instead of its own body.</summary>
        public bool isControlled;

        public EControlMode ControlMode = EControlMode.Player;

        /// <summary>The entity the local player is after (its key).</summary>
        public string victimTarget;

        /// <summary>In the tutorial: when the sabotage may start, and when it counts as done.</summary>
        public Func<bool> tutoSabotageStartException;
        public Func<bool> tutoSabotageEndException;

        [PunRPC]
        public void SetControlled(bool controlled) => isControlled = controlled;

        /// <summary>Shows the entity's role line again (after its role's texts changed).</summary>
        public void RefreshRoleSpecificTexts() => UpdatePlayerNameRole();

        public void SetSabotageEventExceptionsForTuto(Func<bool> startException, Func<bool> endException)
        {
            tutoSabotageStartException = startException;
            tutoSabotageEndException = endException;
        }
    }
}
