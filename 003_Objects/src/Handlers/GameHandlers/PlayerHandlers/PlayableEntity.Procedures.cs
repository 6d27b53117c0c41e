using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The kind of an entity: its name (a killer is a duck, the rest are geese), whether it
    /// interacts, and the UI triggers sent to it.
    /// </summary>
    public class EntityClass
    {
        private readonly PlayableEntity owner;

        public EntityClass(PlayableEntity owner) => this.owner = owner;

        public string Name => owner.PlayerRole != null && owner.PlayerRole.IsKiller() ? "Duck" : "Goose";

        public bool Interacts => owner.IsAlive;

        /// <summary>The last trigger sent to the entity's UI, with its arguments.</summary>
        public string LastTrigger { get; private set; }
        public string[] LastTriggerArguments { get; private set; }

        /// <summary>Sends the trigger to the entity's animator (when it has one).</summary>
        public void ABTriggerOverride(string trigger, string[] arguments)
        {
            LastTrigger = trigger;
            LastTriggerArguments = arguments;
            var animator = owner.GetComponentInChildren<Animator>();
            if (animator != null) animator.SetTrigger(trigger);
        }
    }

    /// <summary>The entity as the procedures log it: its class, owner, role, its A/B input and target marker.</summary>
    public abstract partial class PlayableEntity
    {
        private EntityClass entityClassInfo;
        private SpriteRenderer targetMarker;

        public EntityClass entityClass => entityClassInfo ??= new EntityClass(this);

        public string ownerID => UserID;

        public string roleID => PlayerRole != null ? PlayerRole.RoleType.ToString() : RoleType.None.ToString();

        /// <summary>Whether the entity's A/B input is on.</summary>
        public bool ABActive { get; private set; } = true;

        public void ABSetActive(bool active) => ABActive = active;

        /// <summary>The marker over the entity when a stalker targets it (hidden until shown).</summary>
        public SpriteRenderer TargetMarker
        {
            get
            {
                if (targetMarker != null) return targetMarker;
                var marker = new GameObject("Target Marker");
                marker.transform.SetParent(transform, false);
                marker.transform.localPosition = Vector3.up;
                marker.SetActive(false);
                return targetMarker = marker.AddComponent<SpriteRenderer>();
            }
        }

        public void SetUITargetMarkerSprite(Sprite sprite) => TargetMarker.sprite = sprite;
    }
}
