using System.Collections.Generic;
using System.Linq;
using Objects.PlayerRoles.Bloodhaven;
using Objects.UI;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity as the Bloodhaven roles see it: its camera, role controller, stats, reach,
    /// room, crate, artifacts, canvas, worn items and abilities.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private EntityCamera entityCamera;
        private EntityRoleController entityRoleController;
        private StatsManager entityStats;
        private CharacterInteractableObject entityReach;
        private Crate entityCrate;
        private ArtifactManager entityArtifacts;
        private PlayerCanvas entityCanvas;
        private EntityEquipment entityEquipment;

        /// <summary>The entities by player id.</summary>
        public static Dictionary<string, PlayableEntity> PlayerIdToPlayableEntityMap =>
            PlayableEntities.Values.Where(e => e != null && e.PlayerId != null).GroupBy(e => e.PlayerId).ToDictionary(g => g.Key, g => g.First());

        public EntityCamera camera => entityCamera ??= new EntityCamera(this);

        public EntityRoleController roleController => entityRoleController ??= new EntityRoleController(this);

        public StatsManager statsManager => entityStats ??= new StatsManager(this);

        public CharacterInteractableObject characterInteractableObject => entityReach ??= new CharacterInteractableObject(this);

        public ArtifactManager artifactManager => entityArtifacts ??= new ArtifactManager();

        public PlayerCanvas playerCanvas => entityCanvas ??= new PlayerCanvas(this);

        public EntityEquipment Equipment => entityEquipment ??= new EntityEquipment(this);

        /// <summary>The entity's abilities, by slot.</summary>
        public readonly List<Capacity> Capacities = new List<Capacity>();

        /// <summary>Whether the entity is selling its role's ability back.</summary>
        public bool IsSelling;

        /// <summary>The interactable lined up in front of the entity; null when there is none.</summary>
        public AlignedInteractable alignedInteractable;

        public bool hasAlignedInteractable => alignedInteractable != null;

        /// <summary>The last text the entity's action showed.</summary>
        public string ActionText { get; private set; }

        /// <summary>The handler of the room the entity stands in; null outside every room.</summary>
        public CorruptionRoomHandler CurrentRoomHandler
        {
            get
            {
                var room = Room();
                return room != null ? Utilities.ComponentExtensions.GetOrAddComponent<CorruptionRoomHandler>(room) : null;
            }
        }

        /// <summary>The entity's crate, under it and hidden until shown.</summary>
        public Crate crate
        {
            get
            {
                if (entityCrate != null) return entityCrate;
                var crateObject = new GameObject("Crate");
                crateObject.transform.SetParent(transform, false);
                crateObject.SetActive(false);
                entityCrate = crateObject.AddComponent<Crate>();
                entityCrate.crateButton = UIButtonFactory.CreateCooldownButton("Crate Button", "Shoot", null);
                entityCrate.crateButton.transform.SetParent(crateObject.transform, false);
                return entityCrate;
            }
        }

        public LanguageManager LanguageManager => LanguageManager.Instance;

        public Color PlayerColor => Objects.PlayerColor.GetColor(ColorId);

        public Collider2D Collider => bodyCollider;

        public Color32 Colour => PlayerColor;

        public bool IsInVent => InVent;

        /// <summary>Whether the entity only shows a look (no player plays it).</summary>
        public bool IsCosmeticOnly => !IsPlayer;

        /// <summary>Whether something shields the entity from kills.</summary>
        public bool IsSheltered => KillImmunity != KillImmunityFlags.None;

        /// <summary>Set while a meeting's armour protects the entity.</summary>
        public bool HasMeetingArmour;

        /// <summary>Whether the entity holds a task of that kind.</summary>
        public bool HasTask(EPlayerTaskType type) => taskComponent != null && taskComponent.tasks.Any(t => t != null && t.taskId == type.ToString());

        public bool isTargetable => IsTargetable;

        /// <summary>Whether the entity may interact with the target (any target when null).</summary>
        public bool CanInteract(PlayableEntity target) => CanInteract() && (target == null || target.IsAlive);

        public void UpdateActionText(string text) => ActionText = text;

        /// <summary>Whether the entity is a crow in its trance.</summary>
        public bool IsCrowTranced() => PlayerRole is Crow crow && crow.crowState == Crow.CrowState.Trance;

        public bool HasStatus(StatusType status) => status == StatusType.Ejected && IsDead && DeathReason == EDeathReason.WasEjected;

        /// <summary>The entity's first ability of type T.</summary>
        public bool FindAbility<T>(out T ability) where T : Capacity
        {
            ability = Capacities.OfType<T>().FirstOrDefault();
            return ability != null;
        }
    }
}
