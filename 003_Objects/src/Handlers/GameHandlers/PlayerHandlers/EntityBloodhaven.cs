using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Objects.PlayerRoles;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>What an entity can be marked with.</summary>
    public enum StatusType
    {
        /// <summary>The entity was voted out of the match.</summary>
        Ejected
    }

    /// <summary>
    /// The entity's view of the HUD: the right-hand button that the roles copy for their own
    /// abilities. The template lies in a row with the two result icons after it (children 1 and 2).
    /// </summary>
    public class EntityCamera
    {
        private readonly PlayableEntity owner;
        private GameObject rightHandButton;

        public EntityCamera(PlayableEntity owner) => this.owner = owner;

        /// <summary>The right-hand button template, made the first time it is asked for.</summary>
        public GameObject rightHandButtonBaseRef
        {
            get
            {
                if (rightHandButton != null) return rightHandButton;

                var row = new GameObject(owner.name + " Right Hand Buttons");
                row.transform.SetParent(UIHandler.Instance.BottomRightLayout, false);
                var button = UIButtonFactory.CreateCooldownButton("Right Hand Button", string.Empty, null);
                button.transform.SetParent(row.transform, false);
                for (int i = 1; i <= 2; i++)
                {
                    var icon = new GameObject("Result Icon " + i);
                    icon.AddComponent<UnityEngine.UI.Image>();
                    icon.transform.SetParent(row.transform, false);
                    // Its frame: the HUD's buttons look at the first child of each of their row's siblings.
                    new GameObject("Frame").transform.SetParent(icon.transform, false);
                    icon.SetActive(false);
                }
                return rightHandButton = button.gameObject;
            }
        }
    }

    /// <summary>Whether the entity is corrupted, telling its listeners when it changes.</summary>
    public class CorruptionHandler
    {
        private readonly PlayableEntity owner;
        private bool isCorrupted;

        public CorruptionHandler(PlayableEntity owner = null) => this.owner = owner;

        /// <summary>Raised with the new state whenever the corruption changes.</summary>
        public event Action<bool> OnCorruptionChanged;

        public bool IsCorrupted => isCorrupted;

        public void SetCorrupted(bool corrupted)
        {
            if (isCorrupted == corrupted) return;
            isCorrupted = corrupted;
            OnCorruptionChanged?.Invoke(corrupted);
            // The corrupted player's role hears of it.
            if (corrupted && owner != null && owner.PlayerRole is ICorruptionRole role) role.OnBecomeCorrupted();
        }
    }

    /// <summary>The entity's shape: whether it is morphed, and the form an aura gave it.</summary>
    public class FormHandler
    {
        private readonly PlayableEntity owner;

        public FormHandler(PlayableEntity owner) => this.owner = owner;

        /// <summary>The form an aura set on the entity; NotSet while no aura did.</summary>
        public EMorphType auraForm = EMorphType.NotSet;

        public bool IsMorphed => owner.IsMorphed;
    }

    /// <summary>
    /// The entity's role side: its role, the body it stole last, its corruption and form.
    /// </summary>
    public class EntityRoleController
    {
        private readonly PlayableEntity owner;

        public EntityRoleController(PlayableEntity owner)
        {
            this.owner = owner;
            formHandler = new FormHandler(owner);
            corruptionHandler = new CorruptionHandler(owner);
        }

        public readonly CorruptionHandler corruptionHandler;
        public readonly FormHandler formHandler;

        /// <summary>The body the entity stole last; null while it stole none.</summary>
        public BodyHandler lastStolenBody;

        public GGDRole role => owner.PlayerRole;

        public Color roleColor => owner.PlayerRole != null ? owner.PlayerRole.Color : Color.white;
    }

    /// <summary>The entity's counted stats, and which identifications it shows.</summary>
    public class StatsManager
    {
        public enum StoreValues
        {
            CorruptionDetections,
            RitualSuccessful,
            TimesWithSeamstress
        }

        private readonly PlayableEntity owner;
        private readonly Dictionary<StoreValues, int> stats = new Dictionary<StoreValues, int>();

        public StatsManager(PlayableEntity owner) => this.owner = owner;

        public void IncrementStat(StoreValues stat, int amount)
        {
            stats.TryGetValue(stat, out int value);
            stats[stat] = value + amount;
        }

        /// <summary>An identification shows while the entity is alive; None never shows.</summary>
        public bool CanSeeID(EPlayerID id) => id != EPlayerID.None && owner.IsAlive;

        /// <summary>Whether the entity's form came from an aura.</summary>
        public bool WasSetFromAura => owner.roleController.formHandler.auraForm != EMorphType.NotSet;
    }

    /// <summary>
    /// The entity's reach to the player it targets: the nearest living other player within reach,
    /// and the query that reads that player's side over a few seconds.
    /// </summary>
    public class CharacterInteractableObject
    {
        public const float Reach = 1.5f;
        public const float QueryDuration = 3f;

        private readonly PlayableEntity owner;
        private Coroutine query;

        public CharacterInteractableObject(PlayableEntity owner) => this.owner = owner;

        public PlayableEntity targetedEntity => PlayableEntity.PlayableEntities.Values
            .Where(e => e != null && e != owner && e.IsAlive && Vector2.Distance(e.transform.position, owner.transform.position) <= Reach)
            .OrderBy(e => Vector2.Distance(e.transform.position, owner.transform.position))
            .FirstOrDefault();

        /// <summary>Queries the targeted player; the callback gets whether it ran and the player's side.</summary>
        public void StartQueryPlayer(Action<bool, ETeam> callback)
        {
            EndQueryPlayer();
            query = owner.StartCoroutine(Query(targetedEntity, callback));
        }

        /// <summary>Stops the open query; its callback is never called.</summary>
        public void EndQueryPlayer()
        {
            if (query == null) return;
            owner.StopCoroutine(query);
            query = null;
        }

        private IEnumerator Query(PlayableEntity target, Action<bool, ETeam> callback)
        {
            yield return new WaitForSeconds(QueryDuration);
            query = null;
            bool didQuery = target != null && target.IsAlive;
            callback?.Invoke(didQuery, didQuery && target.roleController.corruptionHandler.IsCorrupted ? ETeam.Cultist : ETeam.Neutral);
        }
    }

    /// <summary>The crate the entity shoots from, with its button; hidden until shown.</summary>
    public class Crate : MonoBehaviour
    {
        public UICooldownButton crateButton;
    }

    /// <summary>The interactable lined up in front of the entity, which can be switched off.</summary>
    public class AlignedInteractable
    {
        public bool CanInteract { get; private set; } = true;

        public void SetCanInteract(bool canInteract) => CanInteract = canInteract;
    }

    /// <summary>The artifacts the entity carries.</summary>
    public class ArtifactManager
    {
        public int ArtifactCount { get; private set; }

        public void AddArtifacts(int count) => ArtifactCount += count;

        public void RemoveAllArtifacts() => ArtifactCount = 0;
    }

    /// <summary>The canvas over the entity: its group that shows messages outside the game's UI.</summary>
    public class PlayerCanvas
    {
        private readonly PlayableEntity owner;
        private CanvasGroup group;

        public PlayerCanvas(PlayableEntity owner) => this.owner = owner;

        public CanvasGroup gameIgnoreCanvasGroup
        {
            get
            {
                if (group != null) return group;
                var canvas = new GameObject("Game Ignore Canvas");
                canvas.transform.SetParent(owner.transform, false);
                canvas.AddComponent<Canvas>();
                return group = canvas.AddComponent<CanvasGroup>();
            }
        }
    }

    /// <summary>The cosmetics the entity wears, by id.</summary>
    public class EntityEquipment
    {
        private readonly PlayableEntity owner;

        public EntityEquipment(PlayableEntity owner) => this.owner = owner;

        /// <summary>The worn item with the id; null when the entity does not wear it.</summary>
        public PlayableEntity.EquippedUnlockable GetEquipped(string id)
        {
            if (owner.UserID == null || !PlayableEntity.equippedUnlockableDict.TryGetValue(owner.UserID, out var slots))
                return null;
            return slots.Values.Select(slot => slot.GetEquipped(id)).FirstOrDefault(item => item != null && item.id == id);
        }
    }

    /// <summary>
    /// The entity's body as it moves: whether it holds a body, and (through its controller's
    /// mover) the body it works on now.
    /// </summary>
    public class CharacterModel
    {
        /// <summary>How near a body must lie to be worked on.</summary>
        public const float BodyReach = 1f;

        private readonly PlayableEntity owner;

        public CharacterModel(PlayableEntity owner)
        {
            this.owner = owner;
            controller = new ModelController(new ModelMover(owner));
        }

        public readonly ModelController controller;

        public bool isHoldingBody => GameHandler.GetHandlers<BodyHandler>().Any(b => b.DraggedBy == owner);

        public class ModelController
        {
            public readonly ModelMover mover;

            public ModelController(ModelMover mover) => this.mover = mover;
        }

        public class ModelMover
        {
            private readonly PlayableEntity owner;

            public ModelMover(PlayableEntity owner) => this.owner = owner;

            /// <summary>The body the entity drags, else the nearest body within reach; null when there is none.</summary>
            public BodyHandler currentInteractingBody
            {
                get
                {
                    var bodies = GameHandler.GetHandlers<BodyHandler>().Where(b => b != null).ToList();
                    return bodies.FirstOrDefault(b => b.DraggedBy == owner)
                        ?? bodies.Where(b => Vector2.Distance(b.transform.position, owner.transform.position) <= BodyReach)
                            .OrderBy(b => Vector2.Distance(b.transform.position, owner.transform.position))
                            .FirstOrDefault();
                }
            }
        }
    }
}
