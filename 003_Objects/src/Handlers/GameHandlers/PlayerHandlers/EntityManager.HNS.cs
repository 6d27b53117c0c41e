using System.Linq;
using Objects.PlayerRoles.HootAndSeek;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityManager
    {
        /// <summary>The local player in the hide-and-seek match (made on its object the first time it is asked for); null without one.</summary>
        public HNSEntity Self
        {
            get
            {
                var local = PlayableEntity.Instance;
                if (local == null) return null;
                var self = local.GetComponent<HNSEntity>();
                return self != null ? self : local.gameObject.AddComponent<HNSEntity>();
            }
        }

        public static HNSEntity Self_Self() => Instance.Self;

        /// <summary>The player whose network view has the id; null when none has.</summary>
        public EntityControllerBase GetPlayer(int photonId) =>
            PlayableEntity.PlayableEntities.Values.FirstOrDefault(e => e != null && e.PhotonView != null && e.PhotonView.ViewID == photonId);

        /// <summary>Whether the pet is the local player's own.</summary>
        public bool IsMyPetExists(Pet pet) =>
            pet != null && PlayableEntity.Instance != null && PlayableEntity.Instance.Cosmetics != null && PlayableEntity.Instance.Cosmetics.pet == pet.id;

        /// <summary>Takes the pet's entity (the entity of its id) out of the match.</summary>
        public void RequestRemoveCustomEntity(Pet pet)
        {
            if (pet == null) return;
            var entity = Object.FindObjectsOfType<EntityControllerBase>().FirstOrDefault(e => e.id == pet.id);
            if (entity != null) Object.Destroy(entity.gameObject);
        }
    }

    public partial class Pet
    {
        /// <summary>The pet an entity stands for (its id).</summary>
        public static explicit operator Pet(EntityControllerBase entity) => entity == null ? null : new Pet { id = entity.id };
    }
}
