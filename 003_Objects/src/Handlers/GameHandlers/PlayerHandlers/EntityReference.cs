/*
 * Wraps one PlayableEntity and answers queries about it. Every accessor returns the same stored
 * entity. Unity's overloaded truth test makes graph, HasEntity and GetIsOtherPlayer report null or
 * false once the entity is missing or destroyed.
 */
using UnityEngine;
using Firebase.Auth;
using Cinemachine;
using Photon.Pun;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityReference
    {
        private PlayableEntity playableEntity;

        public EntityReference(PlayableEntity entity)
        {
            playableEntity = entity;
        }

        public PlayableEntity PlayableEntity => playableEntity;

        public PlayableEntity Get() => playableEntity;

        public PlayableEntity GetParentPlayer() => playableEntity;

        /// <summary>The entity's drawn object.</summary>
        public GameObject graph => playableEntity ? playableEntity.gameObject : null;

        public bool GetIsOtherPlayer() => playableEntity && playableEntity.GetIsOtherPlayer();

        public bool HasEntity()
        {
            if (playableEntity) return true;

            return false;
        }

        public static void SwapDifferentEntities(PlayableEntity entity1, PlayableEntity entity2)
        {
            // Returns early if either entity is null; otherwise it makes no change.
            if (entity1 == null || entity2 == null) return;
        }
    }
}
