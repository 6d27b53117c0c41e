using System;
using System.Collections;
using System.Collections.Generic;
using Managers;
using Objects.PlayerRoles;
using UnityEngine;
using UnityEngine.Events;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A stack of speed modifiers: the speed is the product of them.
    /// </summary>
    public class SpeedMultiplier
    {
        private readonly List<float> modifiers = new List<float>();

        public float Value
        {
            get
            {
                float value = 1f;
                foreach (var modifier in modifiers) value *= modifier;
                return value;
            }
        }

        public void AddModifier(float modifier) => modifiers.Add(modifier);

        public void RemoveModifier(float modifier) => modifiers.Remove(modifier);
    }

    /// <summary>
    /// An entity's kill cooldown.
    /// </summary>
    public class KillCooldown
    {
        private float end;

        public float Remaining => Mathf.Max(0f, end - Time.time);

        public bool IsReady => Remaining <= 0f;

        /// <summary>Starts the cooldown now; the routine answered waits until it is over.</summary>
        public IEnumerator StartCooldown(float seconds = 30f)
        {
            end = Time.time + seconds;
            return WaitUntilReady();
        }

        private IEnumerator WaitUntilReady()
        {
            while (!IsReady) yield return null;
        }
    }

    /// <summary>
    /// An entity's model: the collider its body has.
    /// </summary>
    public class EntityModel
    {
        private readonly PlayableEntity entity;

        public EntityModel(PlayableEntity entity) => this.entity = entity;

        public Collider2D Collider => entity.myInteractable;
    }

    /// <summary>
    /// The part of the scenery an entity is in: the area it was assigned (with its free-play
    /// content), and the role messages it broadcasts there.
    /// </summary>
    public class SceneryEntity
    {
        /// <summary>A scenery area's free-play part.</summary>
        public class FreeplayArea
        {
            public Transform Content;
        }

        /// <summary>An area of the scenery.</summary>
        public class Area
        {
            public FreeplayArea Freeplay = new FreeplayArea();
        }

        public SceneryEntity(PlayableEntity entity)
        {
            Entity = entity;
            AssignedArea.Freeplay.Content = entity.transform;
        }

        public PlayableEntity Entity { get; }

        public Area AssignedArea { get; } = new Area();

        public readonly List<RoleMessage> Broadcast = new List<RoleMessage>();

        /// <summary>Sends the role message to the scenery: its parts run for the players they are for.</summary>
        public void BroadcastRoleMessage(RoleMessage message)
        {
            if (message == null) return;
            Broadcast.Add(message);
            message.Run(Entity);
        }
    }

    /// <summary>
    /// The entity as the lobby-side roles see it: its role in play, body, model and camera, its
    /// speed and kill cooldown, whether it is aware, hidden, held or protected, its health and
    /// vision, and how it shows (alpha, collision, dark vision, morph).
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private PlayerBody body;
        private EntityModel model;
        private SceneryEntity sceneryEntity;
        private MainCameraMovement playerCamera;
        private PlayerVision vision;
        private float alpha = 1f;
        private readonly Dictionary<PlayableEntity, object> knownRoleInfos = new Dictionary<PlayableEntity, object>();

        public SpeedMultiplier CalmSpeedMultiplier { get; } = new SpeedMultiplier();
        public SpeedMultiplier KillSpeedMultiplier { get; } = new SpeedMultiplier();

        public KillCooldown Kill { get; } = new KillCooldown();

        /// <summary>Raised when a scan is called on the entity.</summary>
        public UnityEvent OnScanCalled = new UnityEvent();

        /// <summary>Raised when the entity's kill is ready.</summary>
        public event Action OnKillReadyEvent;

        public bool IsAware { get; set; } = true;
        public bool IsGhostWalking => IsGhost && IsAlive;
        public bool IsHeld { get; private set; }
        public bool IsHidden => IsInvisible || InVent;
        public bool IsProtected { get; set; }
        public bool IsSilent { get; set; }
        public bool IsFrozen { get; private set; }
        public bool RoleCanSeeInDarkness { get; private set; }
        public bool DarkVision { get; private set; }
        public bool SmallCollision { get; private set; }
        public float Alpha => alpha;
        public float Health { get; private set; } = 100f;

        /// <summary>Whether the entity turned invisible in the last second.</summary>
        public bool IsRecentlyInvisible => IsInvisible && Time.time - invisibleSince < 1f;
        private float invisibleSince = float.NegativeInfinity;

        /// <summary>The type of the role the entity plays.</summary>
        public RoleType ActiveRole => PlayerRole != null ? PlayerRole.RoleType : RoleType.None;

        /// <summary>How the entity last died (none while it lives).</summary>
        public EDeathReason LastCauseOfDeath => deathReason;

        public PlayerBody Body => body != null ? body : body = Body2D != null ? Body2D : Utilities.ComponentExtensions.GetOrAddComponent<PlayerBody>(this);

        public EntityModel Model => model ??= new EntityModel(this);

        public SceneryEntity SceneryEntity => sceneryEntity ??= new SceneryEntity(this);

        public MainCameraMovement PlayerCamera => playerCamera != null ? playerCamera : playerCamera = Utilities.ComponentExtensions.GetOrAddComponent<MainCameraMovement>(this);

        public PlayerVision Vision => vision ??= new PlayerVision();

        /// <summary>The object standing in for the entity (while it is elsewhere); null when none.</summary>
        public GameObject Substitute;

        /// <summary>Runs onTick with the time elapsed, every frame for the seconds given.</summary>
        public IEnumerator GenerateRoundTime(float seconds, Action<float> onTick)
        {
            for (float t = 0f; t < seconds; t += Time.deltaTime)
            {
                onTick?.Invoke(t);
                yield return null;
            }
        }

        public void SetHeld(bool held)
        {
            IsHeld = held;
            Data.IsHeld = held;
        }

        /// <summary>The entity's kill is ready.</summary>
        public void OnKillReady() => OnKillReadyEvent?.Invoke();

        /// <summary>Freezes the target for the seconds given (the entity alone kills it).</summary>
        public IEnumerator SoloFreeze(PlayableEntity target, float seconds)
        {
            if (target == null) yield break;
            target.IsFrozen = true;
            yield return new WaitForSeconds(seconds);
            if (target != null) target.IsFrozen = false;
        }

        /// <summary>Freezes the entity and the owner together for the seconds given.</summary>
        public IEnumerator UnitaryFreeze(PlayableEntity owner, float seconds)
        {
            IsFrozen = true;
            if (owner != null) owner.IsFrozen = true;
            yield return new WaitForSeconds(seconds);
            IsFrozen = false;
            if (owner != null) owner.IsFrozen = false;
        }

        /// <summary>The entity takes the damage; it dies when its health runs out.</summary>
        public void DamageHealth(DamageData damage)
        {
            if (damage == null || IsDead) return;
            Health = Mathf.Max(0f, Health - damage.Amount);
            if (Health > 0f) return;
            if (damage.Source != null) Data.KillerId = damage.Source.UserID;
            TurnIntoGhost(EDeathReason.Killed);
        }

        public void SetRoleCanSeeInDarkness(bool canSee) => RoleCanSeeInDarkness = canSee;

        public void ServerSetPlayerAlpha(float value)
        {
            alpha = Mathf.Clamp01(value);
            if (alpha <= 0f && !IsInvisible) invisibleSince = Time.time;
            IsInvisible = alpha <= 0f;
        }

        public void RestorePlayerAlpha() => ServerSetPlayerAlpha(1f);

        public void SetCollisionNormal() => SmallCollision = false;

        public void SetCollisionSmall() => SmallCollision = true;

        /// <summary>Turns the entity's dark vision on or off (for itself, and for the others when told so).</summary>
        public void ServerSetPlayerDarkVision(bool on, bool forOthers, bool instant) => DarkVision = on;

        /// <summary>The entity hangs still for the seconds given.</summary>
        public void HangerCoroutine(float seconds) => Subroutine(SoloFreeze(this, seconds));

        /// <summary>Puts on the outfit (its colour shows).</summary>
        public void ChangeMorphOutfit(Outfit outfit)
        {
            if (outfit == null) return;
            IsMorphed = true;
            MorphName = null;
        }

        /// <summary>The entity shows as the role (its morph), or as its own when permanent is false and the role is gone.</summary>
        public void ChangeMorph(GGDRole role, bool permanent)
        {
            IsMorphed = role != null;
            MorphedAs = role;
        }

        /// <summary>The role the entity shows as (its morph); null when it shows as its own.</summary>
        public GGDRole MorphedAs { get; private set; }

        /// <summary>What the entity knows of the owner's role.</summary>
        public object GetRoleInfoForPlayer(PlayableEntity owner, GGDRole role) => role != null ? role.RoleType : RoleType.None;

        /// <summary>The entity learns what it knows of the owner's role (overwriting what it knew, when told so).</summary>
        public void SyncRolesInfo(PlayableEntity owner, object info, bool overwrite)
        {
            if (owner == null) return;
            if (overwrite || !knownRoleInfos.ContainsKey(owner)) knownRoleInfos[owner] = info;
        }

        public object GetKnownRoleInfo(PlayableEntity owner) => owner != null && knownRoleInfos.TryGetValue(owner, out var info) ? info : null;
    }
}
