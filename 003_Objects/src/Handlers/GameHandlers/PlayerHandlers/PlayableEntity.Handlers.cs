using System.Linq;
using Objects;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity as the transition, voting, draft, map and sandbox screens read it.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        /// <summary>The sprites an entity is drawn with.</summary>
        public struct EntitySprites
        {
            public Sprite bodySprite;
        }

        /// <summary>An entity's id with the side it plays for.</summary>
        public struct EntityCharacterID
        {
            public string Id;
            public EntityAuthorities Authority;

            public override string ToString() => Id;
        }

        /// <summary>The entity's role as the player info reports it.</summary>
        public class PlayerInfoAPI
        {
            private readonly PlayableEntity entity;

            public PlayerInfoAPI(PlayableEntity entity) => this.entity = entity;

            /// <summary>The player's role, by the name of the controller's current role.</summary>
            public global::ERole Role =>
                entity is PlayerController controller && System.Enum.TryParse(controller.CurrentRole.ToString(), out global::ERole role)
                    ? role
                    : global::ERole.NONE;
        }

        /// <summary>The entity's movement as the network sees it: who owns it.</summary>
        public class EntityLocomotionAPI2D
        {
            private readonly PlayableEntity entity;

            public EntityLocomotionAPI2D(PlayableEntity entity) => this.entity = entity;

            public int NetworkOwnerId => entity.PhotonView != null ? entity.PhotonView.OwnerActorNr : -1;
        }

        /// <summary>Finds the spawned entities by their id or their view's instantiation id.</summary>
        public static class EntityID
        {
            public static bool TryGetPlayableEntity(string userId, out PlayableEntity entity)
            {
                entity = null;
                return userId != null && PlayableEntities.TryGetValue(userId, out entity) && entity != null;
            }

            public static bool TryGetPlayableEntity(int instantiationId, out PlayableEntity entity)
            {
                entity = PlayableEntities.Values.FirstOrDefault(e => e != null && e.PhotonView != null && e.PhotonView.InstantiationId == instantiationId);
                return entity != null;
            }
        }

        public EntitySprites sprites => new EntitySprites
        {
            bodySprite = spriteBodyRenderer != null ? spriteBodyRenderer.sprite : null
        };

        /// <summary>The entity's identity, role and looks, as a plain info record (with its own spectator entry, as the player lists read it).</summary>
        public PlayableEntityInfo playerInfo => new PlayableEntityInfo
        {
            playerId = Id,
            playerName = Nickname,
            displayName = Nickname,
            playerRole = PlayerRole,
            isGhost = IsGhost,
            isLocal = IsLocal,
            color = colorId,
            teamId = TeamId,
            hatId = Cosmetics?.Hat,
            clothesId = Cosmetics?.Clothes,
            eyesId = Cosmetics?.Eyes,
            spectatorPlayerInfo = { new SpectatorPlayerInfo { playerId = Id, isGhost = IsGhost } }
        };

        public string PlayerID => Id;

        public bool isImposter => IsImpostor;

        public bool isAlive => IsAlive;

        public GameObject ThisObject => gameObject;

        public GameObject EntityControllerGameObject => gameObject;

        public EntityAuthorities Authority => IsImpostor ? EntityAuthorities.Imposter : EntityAuthorities.Crewmate;

        public EntityCharacterID CharacterID => new EntityCharacterID { Id = Id, Authority = Authority };

        /// <summary>Whether the entity plays on a team (a living, non-spectating player).</summary>
        public bool IsValidTeamerEntity => !IsSpectator && !IsGhost;

        public PlayerInfoAPI playerInfoAPI => new PlayerInfoAPI(this);

        public EntityLocomotionAPI2D entityLocomotionAPI2D => new EntityLocomotionAPI2D(this);
    

        /// <summary>Whether the entity is a fake player (a bot standing in for one).</summary>
        public bool IsFake => isBot;

        /// <summary>Whether the entity has been confirmed a real player (by a test).</summary>
        public bool IsConfirmedHuman { get; set; }
    }
}
