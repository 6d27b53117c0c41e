using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers
{
    public partial class BodyHandler
    {
        /// <summary>The record of the player whose body this is; null when that player has left.</summary>
        public PlayerData Owner => PlayableEntity.TryGetEntity(bodyUserId, out PlayableEntity entity) ? entity.Data : null;

        /// <summary>How the body's player died.</summary>
        public EDeathReason CauseOfDeath = EDeathReason.None;

        /// <summary>Whether the running sabotage took the body.</summary>
        public bool IsThisBodySabotaged;

        private bool consumed;

        /// <summary>Whether a vulture ate the body.</summary>
        public bool IsConsumed() => consumed;

        /// <summary>Where the body lies now.</summary>
        public Vector3 actualPosition => transform.position;

        /// <summary>The network view the body's calls go through.</summary>
        public PhotonView photonView => PhotonView.Get(this);

        /// <summary>Whether the body was stolen.</summary>
        public bool hasBeenStolen;

        /// <summary>The player attached to the body (a possessor), None while there is none.</summary>
        public EPlayerID attachedPlayerID = EPlayerID.None;

        /// <summary>The scale of the monster attached to the body; 1 while there is none.</summary>
        public float attachedMonsterScale = 1f;

        /// <summary>The entity dragging the body; null while nobody does.</summary>
        public PlayableEntity DraggedBy => isBeingDragged && dragTarget != null ? dragTarget.player : null;

        /// <summary>The body's rigidbody (added the first time it is asked for).</summary>
        public Rigidbody2D RigidbodyRef => Utilities.ComponentExtensions.GetOrAddComponent<Rigidbody2D>(this);

        /// <summary>The side of the body's player: none for dummies and players gone, cultist for the evil roles.</summary>
        public ETeam attachedPlayerTeam
        {
            get
            {
                if (bodyType == BodyType.DUMMY || !PlayableEntity.TryGetEntity(bodyUserId, out PlayableEntity entity) || entity.PlayerRole == null)
                    return ETeam.Neutral;
                return entity.PlayerRole.IsEvil ? ETeam.Cultist : ETeam.Villager;
            }
        }

        /// <summary>Whether the body is stuck in a wall or carried inside a shuttle or boat.</summary>
        public bool IsBlockedOrInsideContainer() => isInsideWall || bindToShuttle || bindToBoat;

        public static void DestroyBody(BodyHandler body) => body.DestroyBody();

        /// <summary>Plays the effect of a destroyed body where it lay.</summary>
        public static void PlayBodyDestroyedEffects(BodyHandler body)
        {
            var effect = PrefabBuilder.Instance.Build("body_destroyed_effect", true);
            if (effect != null) effect.transform.position = body.transform.position;
        }

        /// <summary>A vulture ate the body (sent to every client): it is marked and hidden.</summary>
        [PunRPC]
        public void RPCConsumeBody()
        {
            consumed = true;
            TurnInvisibleBody();
        }
    }
}
