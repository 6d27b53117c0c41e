using System.Linq;
using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// A player's network face, on its entity's object: its ids, its record, its Photon player's
    /// properties, and the calls that go over the network for it.
    /// </summary>
    public class PlayerControl : MonoBehaviour
    {
        private PlayableEntity entity;

        /// <summary>This client's player control; null before the local player has spawned.</summary>
        public static PlayerControl LocalPlayer => PlayableEntity.Instance != null ? PlayableEntity.Instance.Player : null;

        /// <summary>The entity this control belongs to.</summary>
        public PlayableEntity Entity => entity != null ? entity : entity = GetComponent<PlayableEntity>();

        public string PlayerId => Entity != null ? Entity.UserID : null;
        public string playerId => PlayerId;

        /// <summary>The code friends know the player by: its user id.</summary>
        public string FriendCode => PlayerId;

        public string playerName => playerProps != null && !string.IsNullOrEmpty(playerProps.NickName) ? playerProps.NickName : Entity != null ? Entity.Name : name;

        public PlayerData Data => Entity != null ? Entity.Data : null;

        public PhotonView photonView => Entity != null ? Entity.PhotonView : GetComponent<PhotonView>();

        /// <summary>The Photon player behind the entity (the one with its user id, else its view's owner).</summary>
        public Player playerProps =>
            PhotonNetwork.PlayerList?.FirstOrDefault(p => p.UserId != null && p.UserId == PlayerId)
            ?? (photonView != null ? photonView.Owner : null);

        /// <summary>The renderer the player's body is drawn with.</summary>
        public Renderer mesh => GetComponentInChildren<Renderer>();

        /// <summary>The role that killed the player, if a role did.</summary>
        public Objects.PlayerRoles.GGDRole DeadBy;

        /// <summary>The player's synced position.</summary>
        public NetTransform NetTransform => netTransform ??= new NetTransform(this);
        private NetTransform netTransform;

        public bool IsDead() => Entity != null && Entity.IsDead;

        public PlayerOutfit GetDefaultOutfit() => Data != null ? Data.DefaultOutfit : new PlayerOutfit();

        /// <summary>The player's value under the key, from its Photon player's properties.</summary>
        public T Get<T>(EPlayerProperty property) => playerProps.Get<T>(property);

        public bool SetCustomProperties(Hashtable properties) => playerProps != null && playerProps.SetCustomProperties(properties);

        /// <summary>
        /// Asks for the target's murder by this player; the target dies when it may be killed (a living target of a
        /// living killer): it turns into a ghost, is dead, knows its killer, leaves its body, and the game tells of the death.
        /// </summary>
        public void CmdCheckMurder(PlayerControl target)
        {
            if (target == null || target.Entity == null || target.IsDead() || IsDead()) return;
            target.DeadBy = Entity != null ? Entity.PlayerRole : null;
            target.Data.KillerId = PlayerId;
            target.Entity.TurnIntoGhost(EDeathReason.Killed);
            target.Entity.SetDead(true);
            // The killed player leaves its body where it died, to be found and reported.
            var game = Managers.GameManagers.GameManager.Instance;
            if (game.GetBodyPrefabFromBodyType(BodyType.Body) is BodyHandler prefab)
            {
                BodyHandler body = Instantiate(prefab, game.GetBodyAlteredPositionFromBodyType(BodyType.Body, target.transform.position), Quaternion.identity);
                body.bodyUserId = target.PlayerId;
                game.AddBody(body);
            }
            game.OnPlayerDeathEvent(true, Entity, target.Entity);
        }

        /// <summary>The player dies, leaving no body to report.</summary>
        [PunRPC]
        public void RPCKillPlayerWithoutReport(string killerName)
        {
            if (Entity == null || Entity.IsDead) return;
            Entity.TurnIntoGhost(EDeathReason.Assassinated);
        }
    }

    /// <summary>
    /// The synced position of a player.
    /// </summary>
    public class NetTransform
    {
        private readonly PlayerControl control;

        public NetTransform(PlayerControl control) => this.control = control;

        /// <summary>Puts the player at the position at once.</summary>
        public void SnapTo(Vector2 position)
        {
            var body = control.Entity != null ? control.Entity.Rigidbody : null;
            if (body != null) body.position = position;
            control.transform.position = new Vector3(position.x, position.y, control.transform.position.z);
        }
    }
}
