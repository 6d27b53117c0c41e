using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using APIs.Photon;
using Handlers.GameHandlers.VentHandlers;
using Handlers.PrefabAttachedHandlers;
using Managers;
using Managers.GameManagers;
using Objects;
using Objects.PlayerRoles;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using Photon.Realtime;
using Shop;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Log = Utilities.Log;
using PlayerRoles = Managers.PlayerRoles;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity : EntityControllerBase, IPetOwner
    {
        /// <summary>
        /// Team id an entity holds until a team is assigned; teamId starts at this value, so -1
        /// reads as no team.
        /// </summary>
        public const int DEFAULT_TEAM_ID = -1;

        /// <summary>
        /// Shadow offsets used by ResetPlayerShadowPosition: the Y value is added only when a hat
        /// anchor exists and helium is at Helium2 or higher, and the X value replaces the model X
        /// only when the equipped hat affects shadows.
        /// </summary>
        private const float SHADOW_OFFSET_X = -0.062f;
        private const float SHADOW_OFFSET_Y = -0.8982f;
        /// <summary>
        /// Local X the eye sprite is moved to whenever a different eyes cosmetic is switched in; Y
        /// and Z are kept as they were.
        /// </summary>
        private const float EYES_OFFSET_X = -0.00001955032f;

        public const string lastPosKey = "lp";

        public const float INVISIBILITY_LOCAL_OPACITY = 0.1f;

        /// <summary>
        /// Layer name that marks a ghost; SetInvisible compares the object's current layer with it
        /// to decide whether restoring should keep the ghost layer.
        /// </summary>
        public const string ORIGINAL_GHOST_LAYER = "Behind Mask";

        /// <summary>
        /// Starting value of runCycle; ResetRunCycleTime and SetDowned return to it.
        /// </summary>
        public const float RUN_CYCLE_DEFAULT = 0.25f;

        public readonly Color proximityTriggerColorDefault;
        public readonly Color proximityTriggerColorActive;

        /// <summary>
        /// Vents this entity can currently see; AddVisibleVents and RemoveVisibleVents keep it in
        /// step, and TeleportTo drops any vent the entity is no longer inside after a move.
        /// </summary>
        public readonly HashSet<VentHandler> visibleVents = new HashSet<VentHandler>();
        /// <summary>
        /// Entities this one can kill; StopSpecialKillFading walks it to cancel each target's
        /// delayed ghost transition on its role controller.
        /// </summary>
        public readonly HashSet<PlayableEntity> killTargets = new HashSet<PlayableEntity>();
        public readonly HashSet<PlayableEntity> morphTargets = new HashSet<PlayableEntity>();

        public static bool localPlayerSet;

        /// <summary>
        /// Keys of playerSpriteComponentsTable; GetPlayerSpriteComponent looks up the renderer for
        /// one part, and missing parts return null.
        /// </summary>
        public enum PlayerSpriteComponents
        {
            Bits,
            Blink,
            Body,
            Hat,
            Clothes,
            Shadow,
            Eyes
        }

        /// <summary>
        /// Eight directions plus None at 0; GetFacingDirectionFromVector casts 1 through 8 to this
        /// type, so Up through Right must stay in that order, and West and East reuse the values of
        /// Left and Right rather than adding new ones.
        /// </summary>
        public enum FacingDirection
        {
            None,
            Up,
            UpLeft,
            UpRight,
            Down,
            DownLeft,
            DownRight,
            Left,
            Right,
            West = Left,
            East = Right
        }

        /// <summary>
        /// Listener signature stored by OnMapDimensionChange, which carries the new dimension, the
        /// teleporter id and whether the change is local.
        /// </summary>
        public delegate void MapDimensionChange(EMapDimension newDimension, string teleporterID, bool isLocal);
        public delegate void EnterSafeZoneEvent(PlayableEntity thisPlayer);
        public delegate void ExitSafeZoneEvent(PlayableEntity thisPlayer);

        /// <summary>
        /// Tracks, for one unlockable type of one user, a base equipped entry and an optional
        /// linked entry; the linked entry takes over in GetEquipped once the base falls back to the
        /// default id.
        /// </summary>
        [Serializable]
        public class EquippedUnlockableSlot
        {
            /// <summary>
            /// Base entry; stays null when the constructor returns early because the unlockable has
            /// no linked list.
            /// </summary>
            private EquippedUnlockable unlockable = null;
            private EquippedUnlockable linkedUnlockable = null;

            /// <summary>
            /// Creates one entry per linked item, each replacing the last, with _empty as the
            /// sprite until the asset arrives. Each callback writes to whatever the unlockable
            /// field holds when it runs, so with several linked items the final id and sprite
            /// depend on the order the callbacks finish, not only on list order.
            /// </summary>
            public EquippedUnlockableSlot(Unlockable _unlockable, Sprite _empty)
            {
                if (_unlockable.linkedUnlockables == null)
                    return;

                for (int i = 0; i < _unlockable.linkedUnlockables.Count; i++)
                {
                    var id = _unlockable.linkedUnlockables[i].id;

                    unlockable = new EquippedUnlockable(id, _empty);
                    OutfitsManager.GetAssetSpriteCallback(id, asset =>
                    {
                        unlockable.id = id;
                        unlockable.unlockableSprite = asset.GetAsset<Sprite>();
                    });
                }
            }

            /// <summary>
            /// Once a linked entry exists, only its id is compared and the base id is ignored;
            /// otherwise the base id decides.
            /// </summary>
            public bool IsEquipped(string _id)
            {
                if (linkedUnlockable != null)
                    return linkedUnlockable.id == _id;
                else
                    return unlockable.id == _id;
            }

            /// <summary>
            /// For each linked item the base id is first reset to OutfitsManager.DefaultID; items
            /// that require activation stop there, others set the base id and create a fresh linked
            /// entry whose sprite loads through the asset callback. The last item decides the base
            /// id: if it requires activation, the base ends at the default id while any linked
            /// entry made by an earlier item remains.
            /// </summary>
            public void UpdateEquipped(Unlockable _unlockable)
            {
                if (_unlockable.linkedUnlockables == null)
                    return;

                for (int i = 0; i < _unlockable.linkedUnlockables.Count; i++)
                {
                    unlockable.id = OutfitsManager.DefaultID;

                    var unlockableInfo = _unlockable.linkedUnlockables[i];

                    if (unlockableInfo.requiresActivation)
                        continue;

                    var id = unlockableInfo.id;

                    unlockable.id = id;
                    linkedUnlockable = new EquippedUnlockable(id, null);

                    OutfitsManager.GetAssetSpriteCallback(id, asset =>
                    {
                        linkedUnlockable.id = id;
                        linkedUnlockable.unlockableSprite = asset.GetAsset<Sprite>();
                    });
                }
            }

            /// <summary>
            /// Writes to the base entry even when IsEquipped matched through the linked entry,
            /// since the match can come from either.
            /// </summary>
            public void UpdateSprite(string id, Sprite sprite)
            {
                if (!IsEquipped(id))
                    return;

                unlockable.unlockableSprite = sprite;
            }

            /// <summary>
            /// Returns the linked entry only when the base holds the default id and a linked entry
            /// exists; the id argument plays no part in the choice.
            /// </summary>
            public EquippedUnlockable GetEquipped(string id)
            {
                if (unlockable.id == OutfitsManager.DefaultID && linkedUnlockable != null)
                    return linkedUnlockable;

                return unlockable;
            }

            public void ClearEquippedUnlockables()
            {
                unlockable = null;
                linkedUnlockable = null;
            }
        }

        /// <summary>
        /// An id and the sprite loaded for it; the sprite may stay null or a placeholder until an
        /// asset callback fills it.
        /// </summary>
        [Serializable]
        public class EquippedUnlockable
        {
            public string id = null;
            public Sprite unlockableSprite = null;

            public EquippedUnlockable(string _id, Sprite _sprite)
            {
                id = _id;
                unlockableSprite = _sprite;
            }
        }

        /// <summary>
        /// Wraps the body Animator with null-tolerant bool accessors and caches the default
        /// controller so the body can go back to it. Being a struct, the PlayerSpriteAnimator
        /// property hands out copies: SetBool on a copy still reaches the same Animator reference,
        /// but assigning the animator field on a copy does not change this entity's field.
        /// </summary>
        [Serializable]
        public struct PlayerAnimator
        {
            [SerializeField]
            private Animator animator;

            [Header("Cache")]
            [SerializeField]
            private RuntimeAnimatorController defaultController;
            [SerializeField]
            private PlayableEntity thisPlayer;

            /// <summary>
            /// Parameter ids hashed once so calls skip string lookups; the names must match
            /// parameters in every controller the body can use, or SetBool has no effect.
            /// </summary>
            public static readonly int IsRunningParameter = Animator.StringToHash("IsRunning");
            public static readonly int IsGhostParameter = Animator.StringToHash("IsGhost");
            public static readonly int IsDownedParameter = Animator.StringToHash("IsDowned");
            public static readonly int IsDraggedParameter = Animator.StringToHash("IsDragged");

            public static readonly int PlayerIdleState = Animator.StringToHash("Base.Idle");

            /// <summary>
            /// Returns without error when no Animator is bound, so callers need no null check of
            /// their own.
            /// </summary>
            public void SetBool(int parameter, bool value)
            {
                if (animator == null)
                    return;

                animator.SetBool(parameter, value);
            }
            public void SetBool(string parameter, bool value)
            {
                if (animator == null)
                    return;

                animator.SetBool(parameter, value);
            }

            /// <summary>
            /// Reports false when no Animator is bound, the same as an unset parameter.
            /// </summary>
            public bool GetBool(string parameter)
            {
                return animator == null ? false : animator.GetBool(parameter);
            }

            public bool GetBool(int parameter)
            {
                return animator == null ? false : animator.GetBool(parameter);
            }

            private void CheckToUpdateSprites()
            {
                bool emptyOutfit = !thisPlayer.Cosmetics.HasCustomOutfit(OutfitsManager.DefaultID);
                bool linkedAnimatorSet = false;

                var equippedAnimator = emptyOutfit ?
                    OutfitsManager.emptyOutfit.GetBodySprite(false) : thisPlayer.Cosmetics.clothes.GetBodySprite(false);

                if (equippedAnimator != null)
                {
                    animator = equippedAnimator;

                    linkedAnimatorSet = true;
                }

                var bodyControllers = emptyOutfit ?
                    OutfitsManager.emptyAnimatorDict : thisPlayer.Cosmetics.BodyControllersDictionary;

                if (bodyControllers == null)
                    return;

                if (!linkedAnimatorSet)
                {
                    if (!bodyControllers.TryGetValue(true, out RuntimeAnimatorController controller))
                        return;

                    animator = thisPlayer.GetPlayerSpriteComponent(PlayerSpriteComponents.Body).GetOrAddComponent<Animator>();
                    SetAnimator(controller);
                }

                if (emptyOutfit)
                {
                    animator.runtimeAnimatorController = defaultController;
                    animator.Play(0);
                }
                else
                {
                    var clothesController = thisPlayer.Cosmetics.clothes.GetBodyController(true).AnimatorController;
                    animator.runtimeAnimatorController = defaultController;
                    animator.runtimeAnimatorController = clothesController == null ? defaultController : clothesController;
                    animator.Play(0);
                }
            }

            public Animator GetAnimator()
            {
                return animator;
            }

            /// <summary>
            /// Puts the cached default controller back on the bound Animator through SetAnimator.
            /// </summary>
            public void SetToDefaultAnimatorController()
            {
                SetAnimator(defaultController);
            }

            /// <summary>
            /// Swaps the controller on the bound Animator; the animator field must already be set.
            /// </summary>
            public void SetAnimator(RuntimeAnimatorController _animatorController)
            {
                animator.runtimeAnimatorController = _animatorController;
            }
        }

        #region Properties
        [Separator("Properties", true)]
        [SerializeField]
        protected PlayableEntityData entityData;
        protected int entityNumber;
        protected string nickname;
        protected bool isLocal;

        [NonSerialized]
        public bool aboutToQuitForError;

        /// <summary>
        /// Role object for this entity; RevealRole casts it to a concrete controller type, so it
        /// must match the role type being revealed.
        /// </summary>
        [NonSerialized]
        public GGDRole playerRole;
        /// <summary>
        /// Must be true before UpdatePlayerNameRole or IsPlayerNameRoleDisplayed read PlayerRole;
        /// both treat false as no role text.
        /// </summary>
        protected bool isPlayerRoleSet;
        protected bool facingRight;

        protected string killedBy;

        /// <summary>
        /// Opacity the entity is heading toward; GetPlayerNameColor multiplies the name alpha by
        /// it, so an entity at target 0 also has an invisible name.
        /// </summary>
        protected float targetOpacity;
        /// <summary>
        /// Opacity currently applied; for remote living entities SetOpacity updates it only when
        /// instant is true, leaving it behind the target otherwise.
        /// </summary>
        float currentOpacity;
        protected int tasksRemaining;
        protected bool hasReportedProfessionalKill;
        protected bool hasKilledThisRound;
        /// <summary>
        /// Flag set combined by the HasBeenInvestigatedThisRound setter, which ORs some values in
        /// and replaces others.
        /// </summary>
        InvestigatedState hasBeenInvestigatedThisRound;
        protected bool hasXRayVision;
        protected bool hasBeenRevealed;
        protected bool hasBeenSpyRevealed;
        protected int bountyScore;
        protected int timeOfDeath;
        protected EDeathReason deathReason;
        protected bool canUsePet;
        protected int teamId = DEFAULT_TEAM_ID;
        protected bool inCustomCosmetics = false;
        protected bool onPlatform;
        protected bool pickedUpKey;
        protected Vector3 previousPosition;
        protected int randomSpawnPosition;

        protected bool fogOfWarEnabled;
        protected float targetFlashlightAngle = 360.0f;

        protected bool isFallingOffBridge;
        protected bool isKilledFromEnv;
        protected Vector2 killedLocation;

        protected bool isInEndingPanel;
        protected bool isChatting;

        // "isTransformed" flag is indirectly set after morphing is complete,
        // indicating that an entity is transformed and otherwise invisible,
        // as they are able to express themselves using other means
        protected Coroutine transformCoroutine = null;
        protected bool isRabbit;

        // sword rabbit
        protected bool isCuckoo;

        protected bool isRaven;

        // mummy
        protected bool isMummy;

        // crow
        protected Objects.PlayerRoles.Bloodhaven.Crow.CrowState crowState = Objects.PlayerRoles.Bloodhaven.Crow.CrowState.Nest;

        // drone
        protected bool isDroned = false;

        /// <summary>
        /// Set by the rabbit and cuckoo morph paths as well as movement; IsTransformed reads false
        /// here as the transform having settled.
        /// </summary>
        protected bool isRunning;
        protected float lastKnock;

        /// <summary>
        /// Dimension the entity is in; IsOutside, IsPlayerOnAnotherFloor and ChangeCurrentDimension
        /// compare it with the UI map dimension and with Basement.
        /// </summary>
        protected EMapDimension currentMapDimension;

        // parent object used as an anchor for transformative effects
        protected Animator transformedObject;

        // parent object used for transient effects
        protected GameObject attachedEffectObject;

        /// <summary>
        /// Running colour lerp started by SetProximityTriggerColor; while it is set,
        /// SetProximityTriggerRadius hands the radius to a HighlightPulseHandler instead of sizing
        /// the visual directly.
        /// </summary>
        private Coroutine proximityTriggerVisualCoroutine = null;
        /// <summary>
        /// Offset restored by DefaultPlayerNameTextOffset.
        /// </summary>
        private readonly Vector3 playerNameTextOffsetDefault = new Vector3(0, 1.75f, 0);

        /// <summary>
        /// Offset used when the visibility toggles position the name; it is a zero vector until
        /// ChangePlayerNameTextOffset or DefaultPlayerNameTextOffset sets it.
        /// </summary>
        private Vector3 playerNameTextOffset;
        #endregion
        #region Movement
        /// <summary>
        /// Run cycle time; UpdateRunCycleTime changes it, and SetDowned and ResetRunCycleTime put
        /// it back to RUN_CYCLE_DEFAULT.
        /// </summary>
        protected float runCycle = RUN_CYCLE_DEFAULT;
        #endregion
        #region States
        /// <summary>
        /// Pending delayed ghost transition; kept so TurnIntoGhostDelayed and SetDowned(false) can
        /// cancel it before it fires.
        /// </summary>
        protected Coroutine turningIntoGhostCoroutine = null;
        /// <summary>
        /// Coroutine stopped by StopSpecialKillFading; cleared whenever it is stopped.
        /// </summary>
        protected Coroutine resetFallingIntoSpecialLocationCoroutine = null;
        protected bool isGhost;
        protected bool isTurningGhost;
        protected bool isSilenced;
        protected bool isPreached;
        /// <summary>
        /// Compared with Helium2 when shadow and body sprite offsets are computed; levels at or
        /// above it add a small hat offset.
        /// </summary>
        protected EHeliumLevels heliumLevel = EHeliumLevels.None;
        protected bool isMarked;
        protected bool isInfected;
        protected bool inSmog;
        protected bool isDowned;
        protected bool isOutOfZone;
        /// <summary>
        /// SetInvisible and MakeInvisible treat being in a vent like a non-zero slot number when
        /// they choose layers and shader state.
        /// </summary>
        protected bool inVent;
        protected bool onRollercoaster;
        protected bool isAstralSpiriting;
        protected bool isScoping;

        // magic mirror
        protected bool isInMagicMirror;

        protected bool hasBomb;

        protected bool inNightCosmetics = false;

        protected bool isInvisible;

        protected bool isBountyScoreEnabled;

        protected bool inTelepathic;

        // shifter disguised
        protected bool isDisguised;

        protected bool isInPelican;

        protected bool isConnectedTelepathically;

        protected bool isMorphed;
        /// <summary>
        /// Current morph description; CoMorph and the MorphX methods overwrite it, and CoMorph
        /// reads its flags to decide which morph each MorphX call applies.
        /// </summary>
        protected MorphData morphData = new MorphData();

        /// <summary>
        /// Offset from the dragger to this entity captured when dragging starts, clamped to half a
        /// unit on each axis.
        /// </summary>
        protected Vector2 dragPosition;
        protected bool isBeingDragged;
        protected EntityReference entityDragger;
        protected EntityReference entityBeingDragged;

        // Backrooms survival
        protected bool isCosmeticsTurnedOff = false;

        protected bool isThrallFrozen;
        protected bool isLatchedOntoPlayer;
        /// <summary>
        /// StopBeingThrall resets it to the full thrall time.
        /// </summary>
        protected float currentThrallTime;
        #endregion

        // spectating
        protected bool isSpectator;
        protected bool isRemoteSpectating;
        protected bool isRealSpectateTarget;
        protected bool isSpectatorMidGame;

        // splashing visual
        protected bool isSplashing;

        /// <summary>
        /// Optional; ToggleGhostVisibilityParts shows it only while the network is connected, and
        /// ToggleNonGhostVisibilityParts always hides it.
        /// </summary>
        PlayerCorruption playerCorruption;

        #region Cosmetics
        [Separator("Cosmetics", true)]
        [Header("Player Cosmetic Sprites")]
        [SerializeField]
        SpriteRenderer[] allPlayerSpriteComponentsArray;
        [SerializeField]
        SerializableDictionary<PlayerSpriteComponents, SpriteRenderer> playerSpriteComponentsTable;
        [NonSerialized]
        [Header("Current Cosmetic Sprites")]
        public Sprite cardSprite;
        [NonSerialized]
        public Sprite bannerSprite;
        /// <summary>
        /// Cosmetics currently shown; while inCustomCosmetics is true they may hold temporary
        /// values that RevertCosmeticsToUnchanged undoes.
        /// </summary>
        protected CosmeticsData cosmetics = new CosmeticsData();
        [NonSerialized]
        [Header("Unchanged Cosmetic Sprites")]
        public Sprite unchangedHat;
        [NonSerialized]
        public Sprite unchangedClothes;
        [NonSerialized]
        public Sprite unchangedEyes;
        /// <summary>
        /// The player's own cosmetics, updated when a switch runs with changeUnchanged set and used
        /// as the target of RevertCosmeticsToUnchanged.
        /// </summary>
        protected CosmeticsData unchangedCosmetics = new CosmeticsData();

        /// <summary>
        /// Static and shared by all entities: user id to unlockable type to slot. UpdateUI fills it
        /// for the local user and HasUnlockableEquipped reads it.
        /// </summary>
        public static Dictionary<string, Dictionary<BaseUnlockablePrefabHandler.UnlockableType, EquippedUnlockableSlot>> equippedUnlockableDict
            = new Dictionary<string, Dictionary<BaseUnlockablePrefabHandler.UnlockableType, EquippedUnlockableSlot>>();

        [Header("Add on Sprites")]
        public GameObject zoomSprite;

        [Separator("Anchors", true)]
        [SerializeField]
        protected Transform fartAnchor;
        [SerializeField]
        protected Transform petAnchor;
        [SerializeField]
        protected Transform playerEffectsAnchor;
        #endregion

        #region Handlers and Components
        [Separator("Handlers, Components, Colliders", true)]
        [Header("Headers")]
        [SerializeField]
        private PlayerShaderHandler playerShader;
        public PlayerNameTextRefs playerName = null;
        [SerializeField]
        protected PlayerAnimator playerAnimator;
        [SerializeField]
        protected PlayerAnimatedIcons playerAnimatedIcons;
        [SerializeField]
        protected SpawnedPlayerHandler spawnedPlayerHandler;
        [SerializeField]
        public PhotonView photonView;
        [SerializeField]
        Rigidbody2D rigidBody;
        [SerializeField]
        protected BetterPhotonTransformView transformView;
        /// <summary>
        /// Vent the entity is in; GoToVent sets it and ExitVent clears it, and ExitVentUI and
        /// ExitVent both read it, so they must run before it is cleared.
        /// </summary>
        public VentHandler currentVent;

        [Header("Colliders")]
        public CapsuleCollider2D bodyCollider;
        public CapsuleCollider2D playerCollider;
        public CapsuleCollider2D wallCheckCollider;
        public WallCollisionCheckHandler wallCollisionCheckHandler;
        public BoxCollider2D confineCollider;
        /// <summary>
        /// Interaction trigger; enabled and disabled by highlighting, ghost transitions and the
        /// visibility toggles, and its radius and offset also place the visual.
        /// </summary>
        public CircleCollider2D proximityTrigger;
        public SpriteRenderer proximityTriggerVisual;
        #endregion

        [Separator("Prefabs", true)]
        [Header("Pet")]
        GameObject petInstance = null;
        protected PetPrefabHandler petController = null;
        protected bool isPetSpawned = false;

        private MapDimensionChange onMapDimensionChange;
        /// <summary>
        /// The add accessor removes the handler before adding it, so subscribing the same handler
        /// twice leaves one copy and a single remove fully unsubscribes it.
        /// </summary>
        public event MapDimensionChange OnMapDimensionChange
        {
            add
            {
                onMapDimensionChange -= value;
                onMapDimensionChange += value;
            }

            remove
            {
                onMapDimensionChange -= value;
            }
        }

        private EnterSafeZoneEvent onEnterSafeZoneEvent;
        /// <summary>
        /// Same remove-then-add guard against duplicate subscriptions as OnMapDimensionChange.
        /// </summary>
        public event EnterSafeZoneEvent OnEnterSafeZoneEvent
        {
            add
            {
                onEnterSafeZoneEvent -= value;
                onEnterSafeZoneEvent += value;
            }

            remove
            {
                onEnterSafeZoneEvent -= value;
            }
        }

        private ExitSafeZoneEvent onExitSafeZoneEvent;
        /// <summary>
        /// Same remove-then-add guard against duplicate subscriptions as OnMapDimensionChange.
        /// </summary>
        public event ExitSafeZoneEvent OnExitSafeZoneEvent
        {
            add
            {
                onExitSafeZoneEvent -= value;
                onExitSafeZoneEvent += value;
            }

            remove
            {
                onExitSafeZoneEvent -= value;
            }
        }

        public PlayableEntityData EntityData { get => entityData; set => entityData = value; }
        public int EntityNumber { get => entityNumber; set => entityNumber = value; }
        protected virtual bool AddEntityToPlayableList => false;

        public virtual string Nickname { get => nickname; set => nickname = value; }
        public override bool IsLocal { get => isLocal; set => isLocal = value; }
        /// <summary>
        /// Recomputed on every access from PlayerRoles rather than cached, so it follows role
        /// changes at once.
        /// </summary>
        public virtual RoleType GetRoleType => PlayerRoles.GetPlayerRoleType(this);

        public virtual GGDRole PlayerRole { get => playerRole; set => playerRole = value; }
        public bool IsPlayerRoleSet { get => isPlayerRoleSet; set => isPlayerRoleSet = value; }
        public bool FacingRight { get => facingRight; set => facingRight = value; }

        public string KilledBy { get => killedBy; set => killedBy = value; }


        public float TargetOpacity => targetOpacity;
        public float CurrentOpacity => currentOpacity;

        public int TasksRemaining { get => tasksRemaining; set => tasksRemaining = value; }
        public virtual bool HasReportedProfessionalKill
        {
            get => hasReportedProfessionalKill;
            set => hasReportedProfessionalKill = value;
        }
        public bool HasKilledThisRound { get => hasKilledThisRound; set => hasKilledThisRound = value; }

        /// <summary>
        /// Setting Investigated ORs it into the stored flags while any other value replaces them.
        /// None hides both role icons; otherwise each police flag that is fully set shows its icon,
        /// and icons are never hidden by this branch. Example: stored PoliceImpostor, then setting
        /// Investigated keeps PoliceImpostor, so the impostor icon stays shown.
        /// </summary>
        public InvestigatedState HasBeenInvestigatedThisRound
        {
            get => hasBeenInvestigatedThisRound;

            set
            {
                if (value == InvestigatedState.Investigated)
                    hasBeenInvestigatedThisRound |= value;
                else
                    hasBeenInvestigatedThisRound = value;

                if (hasBeenInvestigatedThisRound == InvestigatedState.None)
                {
                    SetInvestigatedIcon(PlayerStatusEffectIconData.EPlayerStatusEffectIcons.Impostor, false, false);
                    SetInvestigatedIcon(PlayerStatusEffectIconData.EPlayerStatusEffectIcons.Crewmate, false, false);
                }
                else
                {
                    if ((hasBeenInvestigatedThisRound & InvestigatedState.PoliceImpostor)
                        == InvestigatedState.PoliceImpostor)
                        SetInvestigatedIcon(PlayerStatusEffectIconData.EPlayerStatusEffectIcons.Impostor, true, false);
                    if ((hasBeenInvestigatedThisRound & InvestigatedState.PoliceCrewmate)
                        == InvestigatedState.PoliceCrewmate)
                        SetInvestigatedIcon(PlayerStatusEffectIconData.EPlayerStatusEffectIcons.Crewmate, true, false);
                }
            }
        }

        public bool HasXRayVision { get => hasXRayVision; set => hasXRayVision = value; }

        public bool HasBeenRevealed { get => hasBeenRevealed; set => hasBeenRevealed = value; }
        public bool HasBeenSpyRevealed { get => hasBeenSpyRevealed; set => hasBeenSpyRevealed = value; }
        public int BountyScore { get => bountyScore; set => bountyScore = value; }
        public int TimeOfDeath { get => timeOfDeath; set => timeOfDeath = value; }
        public EDeathReason DeathReason { get => deathReason; set => deathReason = value; }
        public bool CanUsePet { get => canUsePet; set => canUsePet = value; }
        public int TeamId { get => teamId; set => teamId = value; }
        public bool InCustomCosmetics { get => inCustomCosmetics; set => inCustomCosmetics = value; }
        public bool OnPlatform { get => onPlatform; set => onPlatform = value; }
        public bool PickedUpKey { get => pickedUpKey; set => pickedUpKey = value; }
        public Vector2 PreviousPosition { get => previousPosition; set => previousPosition = value; }
        public int RandomSpawnPosition { get => randomSpawnPosition; set => randomSpawnPosition = value; }

        public bool FogOfWarEnabled { get => fogOfWarEnabled; set => fogOfWarEnabled = value; }
        public float TargetFlashlightAngle { get => targetFlashlightAngle; set => targetFlashlightAngle = value; }

        public bool IsFallingOffBridge { get => isFallingOffBridge; set => isFallingOffBridge = value; }
        public bool IsKilledFromEnv { get => isKilledFromEnv; set => isKilledFromEnv = value; }
        public Vector2 KilledLocation { get => killedLocation; set => killedLocation = value; }

        public bool IsInEndingPanel { get => isInEndingPanel; set => isInEndingPanel = value; }
        public bool IsChatting { get => isChatting; set => isChatting = value; }
        /// <summary>
        /// The base entity reports 0 and ignores writes; subclasses that track readiness override
        /// it.
        /// </summary>
        public virtual PlayerController.EReadyState ReadyState { get => 0; set { } }
        public virtual bool isReady() => false;

        public bool IsRabbit { get => isRabbit; set => isRabbit = value; }
        public bool IsCuckoo { get => isCuckoo; set => isCuckoo = value; }
        public bool IsRaven { get => isRaven; set => isRaven = value; }
        public bool IsMummy { get => isMummy; set => isMummy = value; }
        public Objects.PlayerRoles.Bloodhaven.Crow.CrowState CrowState { get => crowState; set => crowState = value; }
        public bool IsDroned { get => isDroned; set => isDroned = value; }
        public bool IsRunning { get => isRunning; set => isRunning = value; }
        /// <summary>
        /// True while a transform coroutine reference is held and the entity is not running.
        /// </summary>
        public bool IsTransformed => transformCoroutine != null && IsRunning == false;

        /// <summary>
        /// Excludes ghosts, the local entity, spectators and entities counted as outside by
        /// IsOutside.
        /// </summary>
        public virtual bool CanBeTargeted => IsGhost == false && IsLocal == false && IsSpectator == false && IsOutside == false;
        public virtual bool CanBeSpectated => IsGhost == false && IsLocal == false && IsSpectator == false;
        /// <summary>
        /// True when the entity is not in the Basement and not on another floor. Example: in
        /// Default with fall order First, IsPlayerOnAnotherFloor is false, so IsOutside is true.
        /// </summary>
        public bool IsOutside => CurrentMapDimension != EMapDimension.Basement && IsPlayerOnAnotherFloor == false;
        /// <summary>
        /// The condition groups as (not Basement and fall order Any) or fall order Last. When it
        /// holds, a ghost is on another floor only if the UI and its own dimension are both
        /// non-Default and differ, and a living entity whenever the two differ; otherwise false.
        /// Reading UIManager.Instance requires the UI manager to exist.
        /// </summary>
        public bool IsPlayerOnAnotherFloor => this.CurrentMapDimension != EMapDimension.Basement
        && VentHandler.g_playerFellOrderType == VentHandler.EFallOrderType.Any || VentHandler.g_playerFellOrderType == VentHandler.EFallOrderType.Last
            ? IsGhost == true
                ? UIManager.Instance.MapDimensionController.MapDimension != EMapDimension.Default &&
                    CurrentMapDimension != EMapDimension.Default &&
                    UIManager.Instance.MapDimensionController.MapDimension != CurrentMapDimension
                : UIManager.Instance.MapDimensionController.MapDimension != CurrentMapDimension
            : false;

        public float LastKnock { get => lastKnock; set => lastKnock = value; }

        public EMapDimension CurrentMapDimension { get => currentMapDimension; set => currentMapDimension = value; }

        public Animator TransformedObject { get => transformedObject; set => transformedObject = value; }
        public GameObject AttachedEffectObject { get => attachedEffectObject; set => attachedEffectObject = value; }

        /// <summary>
        /// Reads the light flag of the current cosmetics; false when cosmetics is null.
        /// </summary>
        public bool HasFlashlight => cosmetics != null && cosmetics.light == true;

        public virtual bool IsGhost { get => isGhost; set => isGhost = value; }
        public virtual bool IsTurningGhost { get => isTurningGhost; set => isTurningGhost = value; }

        /// <summary>
        /// These setters route through state methods that also update visuals instead of only
        /// storing the flag.
        /// </summary>
        public virtual bool IsSilenced { get => isSilenced; set => SetIsSilenced(value); }
        public virtual bool IsPreached { get => isPreached; set => SetIsPreached(value); }
        public virtual EHeliumLevels HeliumLevel { get => heliumLevel; set => SetHeliumStatus(value); }
        public virtual bool IsMarked { get => isMarked; set => SetMarkedEffect(value); }
        public virtual bool IsInfected { get => isInfected; set => SetInfectedState(value); }
        public virtual bool InSmog { get => inSmog; set => inSmog = value; }
        public virtual bool IsDowned { get => isDowned; set => isDowned = value; }
        public virtual bool IsOutOfZone { get => isOutOfZone; set => isOutOfZone = value; }
        public virtual bool InVent { get => inVent; set => inVent = value; }
        public virtual bool OnRollercoaster { get => onRollercoaster; set => onRollercoaster = value; }
        public virtual bool IsAstralSpiriting { get => isAstralSpiriting; set => isAstralSpiriting = value; }
        public virtual bool IsScoping { get => isScoping; set => isScoping = value; }

        public virtual bool IsInMagicMirror { get => isInMagicMirror; set => isInMagicMirror = value; }
        public virtual bool HasBomb { get => hasBomb; set => hasBomb = value; }

        public virtual bool InNightCosmetics { get => inNightCosmetics; set => inNightCosmetics = value; }
        public bool IsInvisible { get => isInvisible; set => isInvisible = value; }
        /// <summary>
        /// Routed through SetBountyScoreState so the display follows the flag.
        /// </summary>
        public bool IsBountyScoreEnabled { get => isBountyScoreEnabled; set => SetBountyScoreState(value); }
        public bool InTelepathic { get => inTelepathic; set => inTelepathic = value; }
        public bool IsDisguised { get => isDisguised; set => isDisguised = value; }
        public bool IsInPelican { get => isInPelican; set => isInPelican = value; }
        public bool IsConnectedTelepathically { get => isConnectedTelepathically; set => isConnectedTelepathically = value; }
        public bool IsBeingDragged { get => isBeingDragged; set => isBeingDragged = value; }
        public EntityReference EntityDragger { get => entityDragger; set => entityDragger = value; }
        public EntityReference EntityBeingDragged { get => entityBeingDragged; set => entityBeingDragged = value; }

        public bool IsMorphed { get => isMorphed; set => isMorphed = value; }
        public MorphData MorphData { get => morphData; set => morphData = value; }

        public bool IsCosmeticsTurnedOff { get => isCosmeticsTurnedOff; set => isCosmeticsTurnedOff = value; }

        public bool IsThrallFrozen { get => isThrallFrozen; set => isThrallFrozen = value; }
        public bool IsLatchedOntoPlayer { get => isLatchedOntoPlayer; set => isLatchedOntoPlayer = value; }
        public float CurrentThrallTime { get => currentThrallTime; set => currentThrallTime = value; }

        public bool IsSpectator { get => isSpectator; set => isSpectator = value; }
        public bool IsRemoteSpectating { get => isRemoteSpectating; set => isRemoteSpectating = value; }
        /// <summary>
        /// A non-ghost remote spectator; the local entity never counts.
        /// </summary>
        public bool IsSpectating => IsSpectator && IsGhost == false && IsLocal == false;
        public bool IsRealSpectateTarget { get => isRealSpectateTarget; set => isRealSpectateTarget = value; }
        public bool IsSpectatorMidGame { get => isSpectatorMidGame; set => isSpectatorMidGame = value; }

        public bool IsSplashing { get => isSplashing; set => isSplashing = value; }


        public PlayerCorruption PlayerCorruption { get => playerCorruption; set => playerCorruption = value; }

        public SpriteRenderer[] AllPlayerSpriteComponentsArray => allPlayerSpriteComponentsArray;
        public SerializableDictionary<PlayerSpriteComponents, SpriteRenderer> SpriteComponents => playerSpriteComponentsTable;
        public CosmeticsData Cosmetics { get => cosmetics; set => cosmetics = value; }
        public CosmeticsData UnchangedCosmetics { get => unchangedCosmetics; set => unchangedCosmetics = value; }

        public PlayerShaderHandler PlayerShader => playerShader;

        public PlayerNameTextRefs PlayerName => playerName;

        public PlayerAnimator PlayerSpriteAnimator => playerAnimator;

        public PlayerAnimatedIcons PlayerAnimatedIcons => playerAnimatedIcons;

        public SpawnedPlayerHandler SpawnedPlayerHandler => spawnedPlayerHandler;

        public PhotonView PhotonView => photonView;
        public Rigidbody2D Rigidbody => rigidBody;
        public BetterPhotonTransformView TransformView => transformView;
        public VentHandler CurrentVent => currentVent;


        public PetPrefabHandler PetController => petController;

        public bool IsPetSpawned => isPetSpawned;

        /// <summary>
        /// Static registry of entities by user id used by the lookups and bulk toggles below;
        /// entries may hold null, which some lookups check for.
        /// </summary>
        public static readonly Dictionary<string, PlayableEntity> PlayableEntities = new Dictionary<string, PlayableEntity>();

        /// <summary>
        /// Builds a new dictionary each call with entities inserted in ascending EntityNumber;
        /// equal numbers keep their existing relative order because OrderBy is stable.
        /// </summary>
        public static Dictionary<string, PlayableEntity> SortedEntitiesByNumber()
        {
            return PlayableEntities
                .OrderBy(x => x.Value.EntityNumber)
                .ToDictionary(x => x.Key, x => x.Value);
        }
        /// <summary>
        /// Network-passable references by user id; GetEntityReference and UnMagicMirrorCoRoutine
        /// read it, and SetInvisible can overwrite an entry with null.
        /// </summary>
        public static readonly Dictionary<string, EntityReference> EntityReferences = new Dictionary<string, EntityReference>();

        /// <summary>
        /// Null until assigned; TryGetStartEntity indexes it directly, so it must be assigned
        /// before that is called.
        /// </summary>
        public static Dictionary<string, PlayableEntityInfo> PlayableEntitiesAtStart = null;

        public static bool APlayerHasDied;

        /// <summary>
        /// Incremented by TurnIntoGhost each time a death happens during a meltdown sabotage.
        /// </summary>
        public static int deadPlayersCount = 0;

        public static float latchValue = -1;

        public static float tiltValue = 0;

        /// <summary>
        /// Rooms whose names are hidden; HidePlayerNameForRoom adds without checking for duplicates
        /// and List.Remove drops only the first match, so a room added twice needs two removals.
        /// </summary>
        public static List<string> roomsWithPlayerNamesHidden = new List<string>();

        #region MonoBehavior Functions

        /// <summary>
        /// Unsubscribes ToggleHighlight so the highlight event does not call into a destroyed
        /// entity.
        /// </summary>
        private void OnDestroy()
        {
            EventsManager.StopListenerForEvent(EventsManager.EventType.TOGGLE_HIGHLIGHT, ToggleHighlight);
        }

        /// <summary>
        /// Only the local entity runs list collision; the base HandleEntityListCollision is empty
        /// and subclasses fill it in.
        /// </summary>
        protected virtual void Update()
        {
            if (IsLocal == true)
            {
                HandleEntityListCollision();
            }
        }

        /// <summary>
        /// Corrects body and wall-check rotation after movement: casts from the last networked
        /// position toward the current body position, reads the normal of any hit, then tilts both
        /// colliders to match slopes or nudges the body off vertical walls. Ghosts and entities
        /// whose transform view is deactivated skip everything, including the facing fix at the
        /// end.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (isGhost || transformView.Deactivated)
            {
                return;
            }

            // faster collision checking
            if (wallCheckCollider != null)
            {
                // Sweeps the wall-check circle from its position toward the last networked
                // position, ignoring the collider's excluded layers.
                RayTracing.CircleCastNonAlloc(wallCheckCollider.transform.position, wallCheckCollider.size.x / 2,
                    transformView.LastPosition - (Vector2)wallCheckCollider.transform.position,
                    (transformView.LastPosition - (Vector2)wallCheckCollider.transform.position).magnitude, wallCheckCollider.excludeLayers);

                // moving
                if ((transformView.LastPosition - (Vector2)bodyCollider.transform.position).magnitude > 0f)
                {
                    // Single ray from the last networked position toward the current body, as long
                    // as the distance moved, stored in slot 0 of the shared hit buffer.
                    ClassicConstants.g_RaycastHit2DBuffer[0] = Physics2D.Raycast(
                        transformView.LastPosition, ((Vector2)bodyCollider.transform.position - transformView.LastPosition).normalized,
                    (transformView.LastPosition - (Vector2)bodyCollider.transform.position).magnitude);

                    Collider2D otherCollider = ClassicConstants.g_RaycastHit2DBuffer[0].collider;

                    // hit obstacle
                    if (otherCollider != null)
                    {
                        // Angle of the hit normal from straight up in degrees, counter-clockwise
                        // positive: 0 for an upward floor, 90 for a normal pointing left, -90 for
                        // one pointing right.
                        float newAngle = Vector2.SignedAngle(Vector2.up, ClassicConstants.g_RaycastHit2DBuffer[0].normal);
                        // Collider Z rotation mapped into -180..180 and rounded; for example 315
                        // becomes -45 and 339 becomes -21, which the negative-slope checks look
                        // for.
                        int colliderRotateAngle = otherCollider.transform.eulerAngles.z == 0 ? 0 : Mathf.RoundToInt(Mathf.DeltaAngle(0f, otherCollider.transform.eulerAngles.z));

                        // The code that follows returns early when the normal points straight up,
                        // or when on a slope the player is past the collider on X, or the normal
                        // differs by more than the semi-slope angle from the collider-to-player
                        // direction.
                        bool isSloped = colliderRotateAngle == ClassicConstants.k_FullSlopeAngle || colliderRotateAngle == ClassicConstants.k_SemiSlopeAngle;

                        // already on a slope, and the obstacle collider is before the player gets on it,
                        // means the player is in mid air, choose not to relocate
                        if (newAngle == 0 || (isSloped && !otherCollider.Equals(bodyCollider) && wallCheckCollider.transform.position.x > otherCollider.transform.position.x) ||
                            (isSloped && Vector2.Angle(ClassicConstants.g_RaycastHit2DBuffer[0].normal, wallCheckCollider.transform.position - otherCollider.transform.position) > ClassicConstants.k_SemiSlopeAngle))
                            return;

                        // on negative slopes
                        if (colliderRotateAngle == -45)
                            newAngle *= -1;
                        else if (colliderRotateAngle == -21)
                            newAngle *= -1;

                        if (newAngle != 0)
                        {
                            // Slope hits subtract 180 degrees when the PlayerController tracks
                            // semi slopes facing right; non-slope hits clear that flag.
                            if (isSloped)
                            {
                                // semi slope, rotation not set
                                if (this is PlayerController player && player.HasSemiSlopesFacingRight)
                                    newAngle -= 180f;
                            }
                            else if (this is PlayerController player2)
                                player2.HasSemiSlopesFacingRight = false;

                            // slope stickness
                            if (isSloped == false)
                            {
                                // obstacle surface lies on either side of the player,
                                // nudge the player to the side in accordance to the orientation
                                if (newAngle == 90 || newAngle == -90)
                                {
                                    // Pushes along the hit normal, away from the wall. Example:
                                    // newAngle 90 gives xDirection -1, so the body moves 0.00625
                                    // units toward negative X.
                                    int xDirection = (int)Mathf.Sign(newAngle * -1);
                                    bodyCollider.transform.position = new Vector3(
                                        bodyCollider.transform.position.x + (0.00625f * xDirection), bodyCollider.transform.position.y, 0);
                                }
                                // player orientation
                                else if (this is PlayerController player3)
                                    player3.HasSemiSlopesFacingRight = false;
                            }

                            // invert slope states if player manually rotates body rotation to opposite direction
                            if (isSloped && !Mathf.Approximately(newAngle, bodyCollider.transform.eulerAngles.z))
                            {
                                // Only PlayerController carries the semi-slope flag, so other
                                // entity types skip the toggle.
                                if (this is PlayerController playerController)
                                    playerController.HasSemiSlopesFacingRight = !playerController.HasSemiSlopesFacingRight;
                            }

                            // Both colliders get the same rotation so the wall check stays aligned
                            // with the body.
                            wallCheckCollider.transform.rotation = Quaternion.Euler(0, 0, newAngle);
                            bodyCollider.transform.rotation = Quaternion.Euler(0, 0, newAngle);
                        }
                        else if (Mathf.Approximately(Mathf.Abs(wallCheckCollider.transform.eulerAngles.z), ClassicConstants.k_SemiSlopeAngle) ||
                            Mathf.Approximately(Mathf.Abs(wallCheckCollider.transform.eulerAngles.z), ClassicConstants.k_FullSlopeAngle))
                        {
                            // face right
                            if (this is PlayerController player && player.HasSemiSlopesFacingRight)
                            {
                                wallCheckCollider.transform.rotation = Quaternion.Euler(0, 0, 180);
                                bodyCollider.transform.rotation = Quaternion.Euler(0, 0, 180);

                                if (colliderRotateAngle == ClassicConstants.k_SemiSlopeAngle)
                                {
                                    wallCheckCollider.transform.rotation = Quaternion.Euler(0, 0, 135);
                                    bodyCollider.transform.rotation = Quaternion.Euler(0, 0, 135);
                                }
                            }
                            else
                            {
                                wallCheckCollider.transform.rotation = Quaternion.Euler(0, 0, 0);
                                bodyCollider.transform.rotation = Quaternion.Euler(0, 0, 0);

                                if (colliderRotateAngle == -ClassicConstants.k_SemiSlopeAngle)
                                {
                                    wallCheckCollider.transform.rotation = Quaternion.Euler(0, 0, 45);
                                    bodyCollider.transform.rotation = Quaternion.Euler(0, 0, 45);
                                }
                            }
                        }
                    }
                }
            }

            // adjust the facing sprites after everything is finished
            if (IsLocal == false)
            {
                // Remote entities reapply facing from the synced facingRight every frame, after
                // the rotation changes above.
                if (facingRight == false)
                {
                    FlipCharacter(false);
                }
                else
                {
                    FlipCharacter(true);
                }
            }
        }

        /// <summary>
        /// Only the owner zeroes velocity each physics step, so no physics force carries motion
        /// between steps; a dragged entity keeps its velocity so the drag can move it.
        /// </summary>
        protected virtual void FixedUpdate()
        {
            // reset velocity unless the entity is being dragged
            if (rigidBody != null && PhotonView.IsMine == true)
            {
                if (IsBeingDragged == false)
                {
                    rigidBody.velocity = Vector2.zero;
                    rigidBody.angularVelocity = 0.00f;
                }
            }
        }
        #endregion Monobehavior Functions

        #region Entity Spawning
        /// <summary>
        /// Shows cosmetics, puts remote entities on the alive-player layer or, for spectators, the
        /// spectator layer, makes the photon view visible and clears its instantiation data.
        /// </summary>
        public virtual void Spawn()
        {
            TogglePlayerCosmeticsOn();

            if (IsLocal == false)
            {
                gameObject.layer = this is not SpectatorController ?
                    LayerMask.NameToLayer(ClassicConstants.LayerAlivePlayers) : LayerMask.NameToLayer(ClassicConstants.SPECTATOR_LAYER);
            }

            photonView.IsVisible = true;

            if (photonView.InstantiationData != null)
                photonView.InstantiationData = null;
        }

        /// <summary>
        /// Spectators get nothing here; the local entity's name turns white.
        /// </summary>
        public virtual void OnStartGame()
        {
            // For spectators
            if (this is SpectatorController == true)
            {
                return;
            }
            else if (IsLocal == true)
            {
                SetPlayerNameColor(Color.white);
            }
        }
        /// <summary>
        /// Removes the pet, destroys the spawned visual handler, deactivates the object and, only
        /// while connected, hides the photon view; the entity object itself is not destroyed.
        /// </summary>
        public virtual void Despawn()
        {
            DespawnPet();

            // for teleportation while player is being looked at
            Destroy(spawnedPlayerHandler.gameObject);

            gameObject.SetActive(false);

            if (PhotonNetwork.IsConnected == true)
                photonView.IsVisible = false;
        }
        #endregion

        #region Entity Player List
        /// <summary>
        /// Hook run each frame by the local entity from Update; empty in the base class.
        /// </summary>
        protected virtual void HandleEntityListCollision()
        {

        }
        #endregion Entity Player List

        #region Resetting
        /// <summary>
        /// Resets collider and sprite placement first, then resets role data chosen by whether the
        /// game is classic.
        /// </summary>
        public virtual void ResetRoundEntity()
        {
            // reset entity sprites and physics
            ResetComponentPositions();

            if (ContentDataManager.IsClassicGame() == true)
            {
                ResetCommonRoleData();
            }
            else
            {
                ResetSpecializeRoleData();
            }
        }

        /// <summary>
        /// Puts the wall check back on the body and clears both rotations, undoing any slope tilt
        /// LateUpdate applied, and sets the body collider offset to 0.14 above the pivot.
        /// </summary>
        public void ResetComponentPositions()
        {
            // reset offsets
            bodyCollider.offset = new Vector2(0, 0.14f);
            playerShader.transform.localPosition = Vector3.zero;

            wallCheckCollider.transform.position = bodyCollider.transform.position;
            bodyCollider.transform.rotation = Quaternion.identity;
            wallCheckCollider.transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Hook for receiving a bomb; empty in the base class.
        /// </summary>
        public virtual void OnGivenBomb()
        {

        }
        #endregion Resetting

        #region UI
        /// <summary>
        /// Logs an error and stops when the database has no name prefab configured.
        /// </summary>
        protected virtual void SetupUI()
        {
            GameObject playerNamePrefab = Singleton.Get<EntityReferenceDatabaseManager>().Database.GetPlayerNamePrefab();

            if (playerNamePrefab == null)
            {
                Log.PrintError("ERROR: PLAYER NAME PREFAB WAS NOT SET FROM THE SCRIPTABLE OBJECT, GET THIS FIXED RIGHT NOW!!!");
                return;
            }

        }

        /// <summary>
        /// Sends only the prefab's object name to every client, including this one, because Photon
        /// RPC arguments must be serialisable values rather than scene objects.
        /// </summary>
        public void SetPlayerName(PlayerNameTextRefs playerNameTextPrefab)
        {
            photonView.RPC("SetPlayerName", RpcTarget.All, playerNameTextPrefab.gameObject.name);
        }

        /// <summary>
        /// For the local entity only, gathers every unlockable id listed for this role type, linked
        /// ids before each unlockable's own id and without duplicates. Then, for each shop
        /// coroutine whose unlockable is in that set, it loads the sprite and records it in this
        /// user's slot for that unlockable type, creating the slot if needed and refreshing it with
        /// UpdateEquipped first. Last, with equipped options and no custom cosmetics active,
        /// cosmetics are checked for reverting.
        /// </summary>
        protected virtual void UpdateUI()
        {
            if (BaseProVersionManager.proVersion == null || !IsLocal)
                return;

            List<string> unlockableIds = new List<string>();
            var playableUnlockables = BaseProVersionManager.proVersion.RawPlayableUnlockables;

            for (int i = 0; i < playableUnlockables.Count; i++)
            {
                var playableUnlockable = playableUnlockables[i];

                for (int j = 0; j < playableUnlockable.playableObjects.Count; j++)
                {
                    var playableObject = playableUnlockable.playableObjects[j];

                    // Playables are matched by the role type's enum name, so the playable name
                    // must equal that string.
                    if (playableObject.playableName.Equals(GetRoleType.ToString()))
                    {
                        foreach (var unlockableData in playableObject.unlockables)
                        {
                            for (int k = 0; k < unlockableData.linkedUnlockables.Count; k++)
                            {
                                var linkedUnlockable = unlockableData.linkedUnlockables[k].id;

                                if (unlockableIds.Contains(linkedUnlockable))
                                    continue;

                                unlockableIds.Add(linkedUnlockable);
                            }

                            var specificId = unlockableData.id;

                            if (unlockableIds.Contains(specificId))
                                continue;

                            unlockableIds.Add(specificId);
                        }
                    }
                }
            }

            // The per-user dictionary is created once and captured by every callback below, so all
            // of them write into the same map.
            if (!equippedUnlockableDict.TryGetValue(UserID, out var unlockableDict))
            {
                unlockableDict = new Dictionary<BaseUnlockablePrefabHandler.UnlockableType, EquippedUnlockableSlot>();

                equippedUnlockableDict[UserID] = unlockableDict;
            }

            for (int i = 0; i < ContentDataManager.Instance.GetLevelManager().shopLevelCoroutines.Count; i++)
            {
                var shopLevelCoroutine = ContentDataManager.Instance.GetLevelManager().shopLevelCoroutines[i];

                if (shopLevelCoroutine == null)
                    continue;

                var unlockable = shopLevelCoroutine.Unlockable;

                if (!unlockableIds.Contains(unlockable.id.ToString()))
                    continue;

                // Slot work runs inside the callback, whenever the asset is ready, which may be
                // after this method has returned.
                OutfitsManager.GetAssetSpriteCallback(unlockable.id.ToString(), asset =>
                {
                    var unlockableType = unlockable.unlockableType;

                    if (!unlockableDict.TryGetValue(unlockableType, out var unlockableSlot))
                    {
                        unlockableSlot = new EquippedUnlockableSlot(unlockable, null);
                        unlockableDict.Add(unlockableType, unlockableSlot);
                    }

                    unlockableSlot.UpdateEquipped(unlockable);

                    // The sprite is stored only when the slot's equipped id matches this
                    // unlockable after the refresh.
                    if (!unlockableSlot.IsEquipped(unlockable.id.ToString()))
                        return;

                    unlockableSlot.UpdateSprite(unlockable.id.ToString(), asset.GetAsset<Sprite>());
                });
            }

            if (!BaseProVersionManager.proVersion.HasEquippedOptions())
                return;

            if (inCustomCosmetics == false)
                CheckCosmeticsToRevertToPlayer();
        }

        protected virtual void CleanUI()
        {

        }

        /// <summary>
        /// Destroys the name object when one exists.
        /// </summary>
        private void RemovePlayerName()
        {
            if (playerName != null)
                Destroy(playerName.gameObject);
        }

        /// <summary>
        /// Reset name offset to its default value.
        /// </summary>
        public void DefaultPlayerNameTextOffset()
        {
            ChangePlayerNameTextOffset(playerNameTextOffsetDefault);
        }

        public void ChangePlayerNameTextOffset(Vector3 newOffset)
        {
            playerNameTextOffset = newOffset;
        }

        /// <summary>
        /// Name placement follows the spawned handler's head position in world space.
        /// </summary>
        public Vector3 GetPlayerNameFocusTransform()
        {
            return spawnedPlayerHandler.PlayerHeadWorldPosition;
        }

        /// <summary>
        /// The local entity, or any entity when Classic forces name colours, gets the name's
        /// default colour. Otherwise a remote-spectating entity gets it only if none of the earlier
        /// white cases applied, and every other case is white. Alpha is then scaled by
        /// targetOpacity: default alpha 1 with target 0.5 gives 0.5.
        /// </summary>
        public Color GetPlayerNameColor()
        {
            Color color;

            bool alwaysShowColors = IsLocal;

            if (Singleton.Exists<Classic>() == true)
            {
                alwaysShowColors |= Classic.alwaysShowPlayerNameColors;
            }

            if (alwaysShowColors == true)
            {
                color = playerName.DefaultColor;
            }
            else
            {
                // entity that can't be targeted at all
                if (this is SpectatorController == false && CanBeTargeted == false)
                {
                    color = Color.white;
                }
                else if (PlayerController.deadPlayersCount != 0 &&
                    PlayerController.g_isMeetingCalled &&
                    PlayerController.g_numOfAlivePlayers == PlayerController.g_numOfDeadPlayers && 
                    PlayerController.g_numOfAlivePlayers != Constants.GetNumOfPlayerInLobby())
                {
                    // Chosen during a meeting after someone has died, when alive and dead counts
                    // are equal and the alive count differs from the lobby size.
                    color = Color.white;
                }
                else if (this is SpectatorController == true)
                {
                    color = Color.white;
                }
                else if (IsRemoteSpectating == true)
                {
                    color = playerName.DefaultColor;
                }

                else
                {
                    color = Color.white;
                }
            }

            // apply self sprite opacity to name text
            color.a *= targetOpacity;

            return color;
        }
        /// <summary>
        /// Decided by Classic's name-colour criteria; values not listed fall to Default, which
        /// hides names of morphed entities, ghosts and spectators. Classic.instance must exist when
        /// this is called.
        /// </summary>
        protected virtual bool IsPlayerNameDisplayed()
        {
            bool defaultFlags = this is SpectatorController == false && IsGhost == false;

            switch (Classic.instance.DisplayNameColorCriteria)
            {
                default:
                case Classic.NameColorCriteria.Default:
                    {
                        return IsMorphed == false && defaultFlags == true;
                    }
                case Classic.NameColorCriteria.PerceivedDeath:
                    {
                        return IsDowned == false && defaultFlags == true;
                    }
                // no flags
                case Classic.NameColorCriteria.PerceivedKill:
                    {
                        return true;
                    }
                case Classic.NameColorCriteria.DownedPlayers:
                    {
                        return IsDowned == false;
                    }
                case Classic.NameColorCriteria.HidePlayerColors:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// No role is shown before one is set. Under XRayAndDeadPlayerRoles, the role shows when
        /// this entity is dead and the slot number is non-zero, or when the local player controller
        /// has x-ray vision.
        /// </summary>
        protected virtual bool IsPlayerNameRoleDisplayed()
        {
            if (IsPlayerRoleSet == false)
                return false;

            switch (Classic.instance.DisplayRoleCriteria)
            {
                case Classic.RoleCriteria.Default:
                    {
                        return IsLocal == true || PlayerRole.IsRoleNameShown() == true;
                    }

                case Classic.RoleCriteria.AlwaysShowRoles:
                    {
                        return true;
                    }

                case Classic.RoleCriteria.XRayAndDeadPlayerRoles:
                    {
                        if (IsDeadEntity == true && Instance.GetSlotNumber() != 0)
                            return true;

                        if (Instance.GetPlayerController().HasXRayVision == true)
                            return true;

                        return false;
                    }

                default:
                    {
                        return false;
                    }
            }
        }
        /// <summary>
        /// Writes the coloured role name, or empty text when hidden, only once a role is set; with
        /// no role the existing text is left alone.
        /// </summary>
        public void UpdatePlayerNameRole()
        {
            if (playerName == null)
                return;

            // crew and imp still need a role text to set up color attribute depending on ejection slide background
            if (IsPlayerRoleSet == true)
            {
                if (IsPlayerNameRoleDisplayed() == true)
                {
                    playerName.NameRole = PlayerRole.RoleColoredName;
                }
                else
                {
                    playerName.NameRole = string.Empty;
                }
            }
        }

        /// <summary>
        /// Does nothing when the name is hidden. The highlight handler on the animator toggles only
        /// while the special asset group exists, and the proximity trigger follows isOn only for
        /// living entities.
        /// </summary>
        public void HighlightName(bool isOn)
        {
            if (IsPlayerNameDisplayed() == false)
            {
                return;
            }

            HighlightHandler highlightHandler = playerAnimator.GetAnimator().GetComponent<HighlightHandler>();

            if (highlightHandler != null && Extensions.IsAssetGroupSpecialNull() == false)
            {
                highlightHandler.ToggleHighlight(isOn);
            }

            if (IsGhost == false)
            {
                proximityTrigger.enabled = isOn;
            }
        }

        /// <summary>
        /// Near an incomplete task station, shows the task icon for the local entity or hides it
        /// for others, and returns false at once. With no such station it closes the task icon and
        /// shows or hides the music icon by whether a task-type sound is playing, then returns
        /// whether any animated icon is still open.
        /// </summary>
        protected virtual bool IsPlayerNameIconDisplayed()
        {
            if (Singleton.Exists<TaskManager>() == false)
                return false;

            if (IsDead == true || IsDowned == true)
                return false;

            bool m_IsTaskStationNearby = false;

            var tasks = Singleton.Get<TaskManager>().GetTasks(ETaskType.TaskStation);

            for (int i = 0; i < tasks.Count; i++)
            {
                TaskHandler task = tasks[i];

                if (task == null)
                    continue;

                task = task.GetComponent<TaskHandler>();

                if (task == null)
                    continue;

                if (task.TaskCompleted)
                    continue;

                // Only the first incomplete station reporting this entity nearby is used; the loop
                // stops there.
                if (task.CurrentEntityNearby != this)
                    continue;

                if (task.IsPlayerNameIconDisplayed() == true && IsLocal == true)
                {
                    DisplayAnimatedIcon(PlayerAnimatedIcons.AnimatedIcon.Task);
                }
                else
                {
                    HideAnimatedIcon(PlayerAnimatedIcons.AnimatedIcon.Task);
                }

                m_IsTaskStationNearby = true;
                break;
            }

            if (m_IsTaskStationNearby == true)
            {
                return false;
            }

            playerAnimatedIcons.CloseAnimatedIcon(PlayerAnimatedIcons.AnimatedIcon.Task);

            var device = GameLogicManager.Instance.Device;

            // No device, or all sound effects disabled, means no music icon and false.
            if (!device || device.DisableAllSfxRespectively)
                return false;

            bool isAnySfxTypeTasks = device.IsAnySfxTypeTasksBgmPlaying(GameLogicManager.Instance.SfxTypeTasks);

            if (isAnySfxTypeTasks)
            {
                DisplayAnimatedIcon(PlayerAnimatedIcons.AnimatedIcon.MusicMinigame);
            }
            else
            {
                PlayerAnimatedIcons.HideAnimatedIcon(PlayerAnimatedIcons.AnimatedIcon.MusicMinigame);
            }

            return playerAnimatedIcons.IsClosedAnimatedIcon() == false;
        }

        /// <summary>
        /// Shows the icon on this entity's icon set and, for a PlayerController only, also sets the
        /// character emote whose index is TaskIcon plus the icon's value; with TaskIcon 10 and an
        /// icon value of 2 the emote index would be 12.
        /// </summary>
        public void DisplayAnimatedIcon(PlayerAnimatedIcons.AnimatedIcon _icon, float _speedModifier = 1f,
            float _animationModifier = 1f)
        {
            playerAnimatedIcons.ShowAnimatedIcon(_icon,
                out RuntimeAnimatorController animatorController, transform, _speedModifier, _animationModifier);

            // currently using the logic in PlayerNameTextRefs to display name tags, so make sure
            // we only call the method below if we cant craft our own name-based name bubble instead
            if (!(this is PlayerController playerController))
            {
                return;
            }

            playerController.CharacterControllerHandler.SetCharacterEmote(
                (int)EmoteAnimation.EEmoteType.TaskIcon + (int)_icon,
                animatorController
            );
        }

        /// <summary>
        /// Clears the icon and sets the same emote index as DisplayAnimatedIcon, this time without
        /// a controller argument.
        /// </summary>
        public void HideAnimatedIcon(PlayerAnimatedIcons.AnimatedIcon _icon)
        {
            playerAnimatedIcons.HideAnimatedIcon(_icon);

            // currently using the logic in PlayerNameTextRefs to display name tags, so make sure
            // we only call the method below if we cant craft our own name-based name bubble instead
            if (!(this is PlayerController playerController))
            {
                return;
            }

            playerController.CharacterControllerHandler.SetCharacterEmote((int)EmoteAnimation.EEmoteType.TaskIcon + (int)_icon);
        }

        public override void SetInvestigatedIcon(PlayerStatusEffectIconData.EPlayerStatusEffectIcons roleNameIcon, bool active, bool skipInvestigateSet)
        {
            base.SetInvestigatedIcon(roleNameIcon, active, skipInvestigateSet);
        }

        /// <summary>
        /// Adds the room to the hidden list only when a player list and local player exist, the
        /// local player is in a vent or has UV light, and the room differs from the local player's
        /// current room.
        /// </summary>
        public static void HidePlayerNameForRoom(string room)
        {
            if (Singleton.Exists<PlayerListController>() == false)
                return;

            var localPlayerController = Singleton.Get<PlayerListController>().LocalPlayerController;

            if (localPlayerController == null)
                return;

            if ((EntityRoomHandler.isLocalPlayerInVent == true || localPlayerController.HasUVLight == true) &&
                EntityRoomHandler.currentEntityLocationRoom.Equals(room) == false)
            {
                roomsWithPlayerNamesHidden.Add(room);
            }
        }

        /// <summary>
        /// Removal happens only when an EntityRoomHandler exists and the local player is not
        /// flagged as in a vent.
        /// </summary>
        public static void ShowPlayerNameForRoom(string room)
        {
            if (Singleton.Exists<EntityRoomHandler>() == true && EntityRoomHandler.isLocalPlayerInVent == false)
            {
                roomsWithPlayerNamesHidden.Remove(room);
            }
        }
        #endregion

        #region Entity States
        /// <summary>
        /// Chooses this object's layer. Normally true moves it to the all-camera layer and false
        /// restores the ghost layer or the camera layer; with a non-zero slot number or while in a
        /// vent the alive-player layer is used instead. A vent in the Slow or Half state overrides
        /// this by IsDead. Platform and monitor-tile cases can replace this user's EntityReferences
        /// entry with null and set a final layer by IsMainPlayer.
        /// </summary>
        public void SetInvisible(bool active)
        {
            String cameraLayer = active ? ClassicConstants.CAMERA_ALL_EXCEPT_GHOST_LAYER : ClassicConstants.CAMERA_ALL_LAYER;
            String ghostLayer = ORIGINAL_GHOST_LAYER;
            String localCameraLayer = ClassicConstants.CAMERA_ALL_LAYER;

            if (Instance.GetSlotNumber() != 0 || inVent == true)
            {
                cameraLayer = active ? ClassicConstants.CAMERA_ALL_EXCEPT_GHOST_LAYER : ClassicConstants.ALIVE_PLAYERS_LAYER;
                ghostLayer = ORIGINAL_GHOST_LAYER;
                localCameraLayer = active ? ClassicConstants.ALIVE_PLAYERS_LAYER : ClassicConstants.CAMERA_ALL_LAYER;
            }

            // An entity already on the ghost layer is restored to the ghost layer; any other
            // returns to the camera layer chosen above.
            String originalLayer = gameObject.layer == LayerMask.NameToLayer(ORIGINAL_GHOST_LAYER) ? ghostLayer : cameraLayer;

            String newLayer = !active ? originalLayer : localCameraLayer;

            if (currentVent != null && (currentVent.VentState == EVentState.Slow ||
            currentVent.VentState == EVentState.Half))
            {
                // move only if not alive
                if (IsDead == true)
                {
                    gameObject.layer = LayerMask.NameToLayer(ghostLayer);
                }
                else
                {
                    gameObject.layer = LayerMask.NameToLayer(ClassicConstants.CAMERA_ALL_EXCEPT_GHOST_LAYER);
                }
            }
            else
            {
                gameObject.layer = LayerMask.NameToLayer(newLayer);
            }

            bool nullMainPlayerTransportedByPlatformPointer = false;
            if (this is PlayerController && Singleton.Exists<MovingPlatformHandler>())
            {
                PlayableEntity mtpRef = null;

                if (MovingPlatformHandler.mainPlayerTransportedByPlatformPointer != null)
                {
                    mtpRef = MovingPlatformHandler.mainPlayerTransportedByPlatformPointer.Get();
                    // Set when this user has a stored reference that differs from the entity the
                    // moving platform is carrying.
                    nullMainPlayerTransportedByPlatformPointer = PlayableEntity.EntityReferences.ContainsKey(UserID) &&
                        PlayableEntity.EntityReferences[UserID].Equals(mtpRef) == false;

                    if (nullMainPlayerTransportedByPlatformPointer == true)
                    {
                        // Replaces this user's reference with null, adding the key if it was
                        // missing.
                        EntityReference newEntityReference = null;
                        if (PlayableEntity.EntityReferences.ContainsKey(UserID) == true)
                            PlayableEntity.EntityReferences[UserID] = newEntityReference;
                        else
                            PlayableEntity.EntityReferences.Add(UserID, newEntityReference);
                    }
                }
            }

            // handling players in monitor teleports
            if (Singleton.Exists<MonitorHandler>() == true)
            {
                if (MonitorHandler.IsPlayerTransportedByTile(this) == true && Instance.GetSlotNumber() != 0)
                {
                    // Reuses the flag from the platform block, so it can only be true when that
                    // block ran for a PlayerController.
                    if (nullMainPlayerTransportedByPlatformPointer == true)
                    {
                        EntityReference newEntityReference = null;
                        if (PlayableEntity.EntityReferences.ContainsKey(UserID) == true)
                            PlayableEntity.EntityReferences[UserID] = newEntityReference;
                        else
                            PlayableEntity.EntityReferences.Add(UserID, newEntityReference);
                    }

                    if (IsMainPlayer == true)
                        gameObject.layer = LayerMask.NameToLayer(cameraLayer);
                    else
                        gameObject.layer = LayerMask.NameToLayer(ClassicConstants.ALIVE_PLAYERS_LAYER);
                }
            }
        }

        /// <summary>
        /// Drops opacity to 0 at once. With a non-zero slot number or in a vent only the shader
        /// turns invisible. Otherwise the local entity flips its animator to ghost and hides its
        /// non-ghost parts, a remote entity moves its sprites to the alive-player layer, and both
        /// get the ghost shader.
        /// </summary>
        public virtual void MakeInvisible(bool isFakeDeath = false)
        {
            currentOpacity = 0;

            targetOpacity = 0;

            if (Instance.GetSlotNumber() != 0 || inVent == true)
            {
                playerShader.Invisible();
            }
            else if (isFakeDeath == true || Instance.GetSlotNumber() == 0 || isPreached == true)
            {
                // Change opacity only for local player,
                // otherwise ghost players do not see themselves in the ghost player list.
                if (IsLocal == true)
                {
                    playerAnimator.SetBool(PlayerAnimator.IsGhostParameter, true);

                    ToggleNonGhostVisibilityParts();
                }
                else
                {
                    SetLayerForPlayerSprites(false);
                }

                playerShader.Ghost();
            }
        }

        /// <summary>
        /// Restores full opacity and the normal shader, shows ghost-visibility parts for the local
        /// entity or resets sprite layers for a remote one, then reapplies facing.
        /// </summary>
        public virtual void MakeVisible(bool changePlayerColor = true)
        {
            currentOpacity = 1;

            targetOpacity = 1;

            playerShader.Normal(changePlayerColor);

            if (IsLocal == true)
            {
                ToggleGhostVisibilityParts();
            }
            else
            {
                SetLayerForPlayerSprites(true);
            }

            if (facingRight == true)
            {
                FlipCharacter(true);
            }
            else
            {
                FlipCharacter(false);
            }
        }
        /// <summary>
        /// Morphed entities force the animator out of ghost state, others move sprite layers as for
        /// hiding; either way target opacity becomes 0, so GetPlayerNameColor then yields a
        /// transparent name.
        /// </summary>
        private void CheckTransformedVisibility()
        {
            if (IsMorphed == true)
                playerAnimator.SetBool(PlayerAnimator.IsGhostParameter, false);
            else
                SetLayerForPlayerSprites(false);

            targetOpacity = 0;
        }
        /// <summary>
        /// The local entity applies opacity at once. Remote living entities set only the target
        /// unless instant is true, and remote ghosts are forced to 0 whatever value is passed.
        /// </summary>
        public void SetOpacity(float opacity, bool instant = false)
        {
            if (IsLocal == true)
            {
                currentOpacity = opacity;
                targetOpacity = opacity;

                playerShader.Opacity = opacity;
            }
            else
            {
                if (isGhost == false)
                {
                    targetOpacity = opacity;

                    if (instant == true)
                    {
                        currentOpacity = targetOpacity;

                        playerShader.Opacity = currentOpacity;
                    }
                }
                else
                {
                    currentOpacity = targetOpacity = 0;

                    playerShader.Opacity = 0;
                }
            }
        }
        #endregion

        #region Entity Cosmetics
        /// <summary>
        /// Returns null when the table has no renderer for the part.
        /// </summary>
        public SpriteRenderer GetPlayerSpriteComponent(PlayerSpriteComponents component)
        {
            SpriteComponents.TryGetValue(component, out SpriteRenderer spriteRenderer);
            return spriteRenderer;
        }

        /// <summary>
        /// A null override re-applies the current clothes id; the sprite swap finishes later, once
        /// the asset has loaded.
        /// </summary>
        public void CheckClothesSprite(string overrideClothesId, bool changeUnchanged = false)
        {
            SwitchUnlockableSprite(
                BaseUnlockablePrefabHandler.UnlockableType.Clothes,
                new Objects.UnlockableInfo { id = overrideClothesId ?? cosmetics.clothes }, changeUnchanged);
        }

        /// <summary>
        /// Hat counterpart of CheckClothesSprite, defaulting to the current hat id.
        /// </summary>
        public void CheckHatSprite(string overrideHatId, bool changeUnchanged = false)
        {
            SwitchUnlockableSprite(
                BaseUnlockablePrefabHandler.UnlockableType.Hat,
                new Objects.UnlockableInfo { id = overrideHatId ?? cosmetics.hat }, changeUnchanged);
        }

        /// <summary>
        /// Eyes counterpart of CheckClothesSprite, defaulting to the current eyes id.
        /// </summary>
        public void CheckEyesSprite(string overrideEyesId, bool useGhostCheck = true, bool changeUnchanged = false)
        {
            SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Eyes,
                new Objects.UnlockableInfo { id = overrideEyesId ?? cosmetics.eyes }, changeUnchanged);
        }

        /// <summary>
        /// Loads the asset for the id and continues in SwitchUnlockableSpriteCallback when it
        /// arrives; refreshOnSwitch stays false on this path.
        /// </summary>
        public void SwitchUnlockableSprite(
            BaseUnlockablePrefabHandler.UnlockableType type, Objects.UnlockableInfo unlockable, bool changeUnchanged = false)
        {
            OutfitsManager.GetAssetSpriteCallback(unlockable.id, asset =>
            {
                SwitchUnlockableSpriteCallback(
                    asset, unlockable.id, type, changeUnchanged);
            });
        }

        /// <summary>
        /// Takes the sprite out of the loaded asset and forwards it to the sprite overload.
        /// </summary>
        private void SwitchUnlockableSpriteCallback(
            AssetBundlesHandler.Asset asset, string id,
            BaseUnlockablePrefabHandler.UnlockableType type, bool changeUnchanged, bool refreshOnSwitch = false)
        {
            var sprite = asset.GetAsset<Sprite>();

            SwitchUnlockableSpriteCallback(
                sprite, id, type, changeUnchanged, refreshOnSwitch);
        }

        /// <summary>
        /// Applies a loaded sprite to the hat, clothes or eyes slot. A new id updates cosmetics
        /// and, where required, unchangedCosmetics; an id equal to the unchanged one with
        /// changeUnchanged false restarts through the Check method. A repeat of the current id
        /// continues only if its normalised form still matches. Hat and eyes may reload clothes to
        /// keep outfit groups in step, and clothes reloads the hat afterward.
        /// </summary>
        private void SwitchUnlockableSpriteCallback(
            Sprite sprite, string id,
            BaseUnlockablePrefabHandler.UnlockableType type, bool changeUnchanged, bool refreshOnSwitch = false)
        {
            var linkedUnlockable = OutfitsManager.GetLinkedUnlockable(id);

            // Starts as the caller's flag and becomes true when the unchanged slot holds a custom
            // outfit, so the new id is also written to unchangedCosmetics.
            bool localChangeUnchanged = changeUnchanged;

            if (type == BaseUnlockablePrefabHandler.UnlockableType.Hat)
            {
                if (refreshOnSwitch == true || id == null || id.Equals(Cosmetics.hat) == false)
                {
                    // Asking for the unchanged hat without changeUnchanged reloads the current hat
                    // with changeUnchanged set, through a fresh asset load.
                    if (!changeUnchanged && id.Equals(unchangedCosmetics.hat))
                    {
                        CheckHatSprite(null, true);
                        return;
                    }

                    if (!changeUnchanged && Cosmetics.HasCustomOutfit(unchangedCosmetics.hat))
                        localChangeUnchanged = true;

                    Instance.GetPlayerController().KrakenController.SetUniqueUnlockable(this, linkedUnlockable, id);

                    // Default hat placement; HatPirate uses its own pair. xPosition goes to local
                    // X and offset to local Z, while Y is kept.
                    float offset = -0.0183f;
                    float xPosition = 0.0665359f;

                    // change offsets depending on unlockable type
                    switch (linkedUnlockable)
                    {
                        case BaseUnlockablePrefabHandler.UnlockableType.HatPirate:
                            {
                                offset = 0.019061f;
                                xPosition = -0.00771337f;

                                break;
                            }
                    }

                    var currentPos = GetPlayerSpriteComponent(PlayerSpriteComponents.Hat).transform.localPosition;
                    GetPlayerSpriteComponent(PlayerSpriteComponents.Hat).transform.localPosition = new Vector3(xPosition, currentPos.y, offset);

                    cosmetics.hat = id;

                    if (localChangeUnchanged == true)
                        unchangedCosmetics.hat = id;
                }
                else
                {
                    // A repeat of the current hat continues only if the id normalised by
                    // CheckCosmeticFromID still equals the stored hat.
                    cosmetics.CheckCosmeticFromID(out string modifiedId, id);

                    if (modifiedId.Equals(cosmetics.hat) == false)
                        return;
                }

                // switch clothes embedded hat sprite
                if (cosmetics.HasCustomOutfit() == true)
                {
                    // Finds the group of the current clothes; when the hat equals that group the
                    // clothes reload with the new id, otherwise when the unchanged cosmetics
                    // include the group the current clothes reload.
                    cosmetics.CheckCosmeticGroupFromID(out string groupId, cosmetics.clothes);

                    if (localChangeUnchanged == true)
                    {
                        if (cosmetics.hat.Equals(groupId))
                            CheckClothesSprite(id, localChangeUnchanged);
                        else if (unchangedCosmetics.HasCustomOutfit(groupId))
                            CheckClothesSprite(cosmetics.clothes, localChangeUnchanged);
                    }
                }

                // The sprite becomes both the unchanged hat sprite and the renderer's sprite, even
                // while only a temporary custom hat is shown.
                unchangedHat = sprite;
                hatSpriteRenderer.sprite = sprite;
            }
            else if (type == BaseUnlockablePrefabHandler.UnlockableType.Clothes)
            {
                if (refreshOnSwitch == true || id == null || id.Equals(Cosmetics.clothes) == false)
                {
                    if (!changeUnchanged && id.Equals(unchangedCosmetics.clothes))
                    {
                        CheckClothesSprite(null, true);
                        return;
                    }

                    if (!changeUnchanged && Cosmetics.HasCustomOutfit(unchangedCosmetics.clothes))
                        localChangeUnchanged = true;

                    Instance.GetPlayerController().KrakenController.SetUniqueUnlockable(this, linkedUnlockable, id);

                    cosmetics.clothes = id;

                    if (localChangeUnchanged == true)
                        unchangedCosmetics.clothes = id;
                }
                else
                {
                    cosmetics.CheckCosmeticFromID(out string modifiedId, id);

                    if (modifiedId.Equals(cosmetics.clothes) == false)
                        return;
                }

                // handle blinking sprites only if clothes is separately represented in the sprite components table
                bool switchBlinkSprites = false;
                Sprite blinkSprite = null, unchangedBlinkSprite = null;

                // ClothesMerc and ClothesSeal supply their own eye sprite for the blink renderer;
                // ClothesMerc also re-syncs the hat with the clothes group.
                if (linkedUnlockable == BaseUnlockablePrefabHandler.UnlockableType.ClothesMerc)
                {
                    switchBlinkSprites = true;

                    blinkSprite = ((ClothesMercPrefabHandler)OutfitsManager.wardrobeHandler.ClothesMercHandler).EyeSprite;
                    unchangedBlinkSprite = ((ClothesMercPrefabHandler)OutfitsManager.wardrobeHandler.ClothesMercHandler).EyeSprite;

                    if (Cosmetics.HasCustomOutfit(BaseUnlockablePrefabHandler.UnlockableType.Hat))
                    {
                        cosmetics.CheckCosmeticGroupFromID(out string groupId, cosmetics.hat);

                        if (cosmetics.hat.Equals(groupId))
                            CheckHatSprite(id, localChangeUnchanged);
                        else if (unchangedCosmetics.HasCustomOutfit(groupId))
                            CheckHatSprite(cosmetics.hat, localChangeUnchanged);
                    }
                }

                if (linkedUnlockable == BaseUnlockablePrefabHandler.UnlockableType.ClothesSeal)
                {
                    switchBlinkSprites = true;

                    blinkSprite = OutfitsManager.wardrobeHandler.ClothesSealHandler.EyeSprite;
                    unchangedBlinkSprite = OutfitsManager.wardrobeHandler.ClothesSealHandler.EyeSprite;
                }

                // Any other clothes clears and hides the blink renderer.
                if (switchBlinkSprites == true)
                {
                    clothesBlinkSpriteRenderer.sprite = blinkSprite;
                    clothesBlinkSpriteRenderer.enabled = blinkSprite != null;

                    UnchangedCosmetics.clothesBlinkSprite = unchangedBlinkSprite;
                }
                else
                {
                    clothesBlinkSpriteRenderer.sprite = null;
                    clothesBlinkSpriteRenderer.enabled = false;
                }

                // The body renderer and unchangedClothes get the same sprite, then the current hat
                // goes through its switch again.
                unchangedClothes = spriteBodyRenderer.sprite = sprite;

                CheckHatSprite(cosmetics.hat);
            }
            else if (type == BaseUnlockablePrefabHandler.UnlockableType.Eyes)
            {
                if (refreshOnSwitch == true || id == null || id.Equals(Cosmetics.eyes) == false)
                {
                    if (!changeUnchanged && id.Equals(unchangedCosmetics.eyes))
                    {
                        CheckEyesSprite(null, true, true);
                        return;
                    }

                    if (!changeUnchanged && Cosmetics.HasCustomOutfit(unchangedCosmetics.eyes))
                        localChangeUnchanged = true;

                    Instance.GetPlayerController().KrakenController.SetUniqueUnlockable(this, linkedUnlockable, id);

                    // Eyes X is reset to EYES_OFFSET_X, keeping Y and Z.
                    var currentPos = GetPlayerSpriteComponent(PlayerSpriteComponents.Eyes).transform.localPosition;
                    GetPlayerSpriteComponent(PlayerSpriteComponents.Eyes).transform.localPosition = new Vector3(
                        EYES_OFFSET_X, currentPos.y, currentPos.z);

                    cosmetics.eyes = id;

                    if (localChangeUnchanged == true)
                        unchangedCosmetics.eyes = id;
                }
                else
                {
                    cosmetics.CheckCosmeticFromID(out string modifiedId, id);

                    if (modifiedId.Equals(cosmetics.eyes) == false)
                        return;
                }

                // The sprite becomes both the unchanged eyes sprite and the renderer's sprite.
                unchangedEyes = sprite;
                eyesSpriteRenderer.sprite = sprite;

                // switch clothes embedded eye sprite
                if (cosmetics.HasCustomOutfit())
                {
                    cosmetics.CheckCosmeticGroupFromID(out string groupId, cosmetics.clothes);

                    if (localChangeUnchanged == true)
                    {
                        if (cosmetics.eyes.Equals(groupId))
                            CheckClothesSprite(id, localChangeUnchanged);
                        else if (unchangedCosmetics.HasCustomOutfit(groupId))
                            CheckClothesSprite(cosmetics.clothes, localChangeUnchanged);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the local player controller's current fart handler, not this entity's, placed at
        /// this entity's fart anchor and reparented under the local sound anchor. Falls back to the
        /// default sound when none is set. soundOnly plays just the sound; otherwise the emoji,
        /// default particle colour, sound and sprite animation all play.
        /// </summary>
        public void GenerateFart(Sprite emoji, bool soundOnly)
        {
            AudioClip m_FartSound = Instance.GetPlayerController().Cosmetics.CurrentFart?.fartSound;

            if (m_FartSound == null)
            {
                m_FartSound = OutfitsManager.wardrobeHandler.FartHandlerController.GetDefaultFartSound();
            }

            Instance.GetPlayerController().Cosmetics.CurrentFart.fart.transform.position = this.fartAnchor.position;
            Instance.GetPlayerController().Cosmetics.CurrentFart.fart.transform.rotation = this.fartAnchor.rotation;
            Instance.GetPlayerController().Cosmetics.CurrentFart.fart.transform.parent = Instance.GetPlayerController().PlayerAndPetHandler.FartSoundAnchor;

            Instance.GetPlayerController().Cosmetics.CurrentFart.fart.SetActive(true);

            FartHandler currentFart = Instance.GetPlayerController().Cosmetics.CurrentFart;

            if (soundOnly == true)
            {
                currentFart.PlaySound(m_FartSound, 1f);
                return;
            }

            // play the default fart sprite
            currentFart.SetFartEmoji(emoji);
            currentFart.SetFartParticleColor(OutfitsManager.wardrobeHandler.FartHandlerController.GetDefaultFartParticleColor());

            currentFart.PlaySound(m_FartSound, 1f);
            currentFart.PlaySpriteAnimation();
        }

        /// <summary>
        /// Walks this user's slots in dictionary order and returns the first slot that reports the
        /// id as equipped; false when the user has no entry or no slot matches.
        /// </summary>
        public bool HasUnlockableEquipped(string unlockableId, out EquippedUnlockable unlockable)
        {
            unlockable = null;

            if (equippedUnlockableDict.TryGetValue(UserID, out var unlockableDict) == false)
                return false;

            foreach (var unlockableSlot in unlockableDict.Values)
            {
                if (unlockableSlot == null || unlockableSlot.IsEquipped(unlockableId) == false)
                    continue;

                unlockable = unlockableSlot.GetEquipped(unlockableId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Depending on inCustomCosmetics, CloneForObject is called on one set with the other as
        /// argument before the flag changes. Null arguments leave that slot alone. Hat, clothes and
        /// eyes pass the inverse of _isCustom as changeUnchanged, so a non-custom swap also
        /// rewrites the unchanged set; fart, pet, stinger and feathers are stored directly.
        /// </summary>
        public void SwapCosmeticsTo(
            bool _isCustom, int? _feather = null, string _hat = null, string _clothes = null, string _eyes = null,
            string _fart = null, string _pet = null, string _stinger = null)
        {
            if (!inCustomCosmetics)
                unchangedCosmetics.CloneForObject(cosmetics);
            else
                cosmetics.CloneForObject(unchangedCosmetics);
            
            inCustomCosmetics = _isCustom;

            if (_hat != null)
                CheckHatSprite(_hat, !_isCustom);

            if (_clothes != null)
                CheckClothesSprite(_clothes, !_isCustom);

            if (_eyes != null)
                CheckEyesSprite(_eyes, true, !_isCustom);

            if (_fart != null)
                cosmetics.fart = _fart;

            if (_pet != null)
                cosmetics.pet = _pet;

            if (_stinger != null)
                cosmetics.stinger = _stinger;

            if (_feather != null)
                cosmetics.feathers = (int)_feather;

            // Only the local entity writes its cosmetics into player preferences.
            if (IsLocal == true)
            {
                PlayerPrefsManager.Instance.ApplyPlayerPreferences(cosmetics);
            }

            // deploy other hats if going to mission screen
            if (ContentDataManager.IsClassicGame() == true && UIManager.Instance.MapInterfaceUI.IsActive() == true
                && GameLogicManager.Instance.CurrentMapSelectionObject.flag == WInGameLevelDefinitions.MISSIONS_SCREEN &&
                cosmetics.HasCustomOutfit(OutfitsManager.DefaultID) == true)
            {
                // Reached on the missions screen in classic mode with the map UI open and a custom
                // outfit; for vent-based killing missions the clothes become outfit list entry 48
                // and the hat is set to that clothes' group.
                if (Singleton.Get<MissionsManager>().CurrentMissionInfo.currentKillingTransportation ==
                    MissionsDefinitions.EMissionKillingTransportation.Vent)
                {
                    CheckHatSprite(cosmetics.hat, _isCustom);

                    CheckClothesSprite(OutfitsManager.outfitList[48].id, !_isCustom);

                    cosmetics.CheckCosmeticGroupFromID(out string group, cosmetics.clothes);

                    cosmetics.hat = group;
                }
            }
        }

        /// <summary>
        /// Passes every unchanged value with _isCustom false, ending custom mode and targeting the
        /// unchanged set.
        /// </summary>
        public void RevertCosmeticsToUnchanged()
        {
            SwapCosmeticsTo(false,
                unchangedCosmetics.feathers,
                unchangedCosmetics.hat,
                unchangedCosmetics.clothes,
                unchangedCosmetics.eyes,
                unchangedCosmetics.fart,
                unchangedCosmetics.pet,
                unchangedCosmetics.stinger);
        }

        /// <summary>
        /// Disables each present renderer and the pet and scales the name to zero. The controller
        /// handler receives the previous isCosmeticsTurnedOff value, because the flag is only set
        /// at the end.
        /// </summary>
        public void TogglePlayerCosmeticsOff()
        {
            if (spriteBodyRenderer != null)
                spriteBodyRenderer.enabled = false;

            if (clothesBlinkSpriteRenderer != null)
                clothesBlinkSpriteRenderer.enabled = false;

            if (eyesSpriteRenderer != null)
                eyesSpriteRenderer.enabled = false;

            if (hatSpriteRenderer != null)
                hatSpriteRenderer.enabled = false;

            if (bitsSpriteRenderer != null)
            {
                bitsSpriteRenderer.enabled = false;
                bitsSpriteRenderer.gameObject.SetActive(false);
            }

            if (playerCosmeticSprite != null)
            {
                playerCosmeticSprite.enabled = false;
                playerCosmeticSprite.gameObject.SetActive(false);
            }

            if (petInstance != null)
            {
                petInstance.SetActive(false);
            }

            if (playerNameTextInstance != null)
            {
                playerNameTextInstance.GetComponent<Transform>().localScale = Vector3.zero;
            }

            // hide ghost spirit wings
            if (GameLogicManager.Instance.CurrentMapSelectionObject != null &&
                GameLogicManager.Instance.CurrentMapSelectionObject.flag == WInGameLevelDefinitions.MISSIONS_SCREEN)
            {
                if (Singleton.Get<MissionsManager>().CurrentMissionInfo.type.Equals(MissionsData.SPIRIT_CUBE_MISSION_TYPE) &&
                Singleton.Get<MissionsManager>().CurrentMissionInfo.E_Missions_Definitions ==
                MissionsDefinitions.EMission_Definitions.Special)
                {
                    SpawnedPlayerHandler.SpiritCubeGhostWings.transform.localScale = Vector3.zero;
                }
            }

            TogglePlayerCosmeticsOff_CustomRoleType();
            if (this is PlayerController playerController)
                playerController.CharacterControllerHandler.HandlePlayerCosmeticsInvisibility(isCosmeticsTurnedOff);

            isCosmeticsTurnedOff = true;
        }

        /// <summary>
        /// Mirror of TogglePlayerCosmeticsOff; the blink renderer is enabled only when it holds a
        /// sprite, and the handler again receives the previous flag value.
        /// </summary>
        public void TogglePlayerCosmeticsOn()
        {
            if (spriteBodyRenderer != null)
                spriteBodyRenderer.enabled = true;

            if (clothesBlinkSpriteRenderer != null && clothesBlinkSpriteRenderer.sprite != null)
                clothesBlinkSpriteRenderer.enabled = true;

            if (eyesSpriteRenderer != null)
                eyesSpriteRenderer.enabled = true;

            if (hatSpriteRenderer != null)
                hatSpriteRenderer.enabled = true;

            if (bitsSpriteRenderer != null)
            {
                bitsSpriteRenderer.enabled = true;
                bitsSpriteRenderer.gameObject.SetActive(true);
            }

            if (playerCosmeticSprite != null)
            {
                playerCosmeticSprite.enabled = true;
                playerCosmeticSprite.gameObject.SetActive(true);
            }

            if (petInstance != null)
            {
                petInstance.SetActive(true);
            }

            if (playerNameTextInstance != null)
            {
                playerNameTextInstance.GetComponent<Transform>().localScale = Vector3.one;
            }

            if (GameLogicManager.Instance.CurrentMapSelectionObject != null &&
                GameLogicManager.Instance.CurrentMapSelectionObject.flag == WInGameLevelDefinitions.MISSIONS_SCREEN)
            {
                if (Singleton.Get<MissionsManager>().CurrentMissionInfo.type.Equals(MissionsData.SPIRIT_CUBE_MISSION_TYPE) &&
                Singleton.Get<MissionsManager>().CurrentMissionInfo.E_Missions_Definitions ==
                MissionsDefinitions.EMission_Definitions.Special)
                {
                    SpawnedPlayerHandler.SpiritCubeGhostWings.transform.localScale = Vector3.one;
                }
            }

            TogglePlayerCosmeticsOn_CustomRoleType();
            if (this is PlayerController controller)
                controller.CharacterControllerHandler.HandlePlayerCosmeticsInvisibility(isCosmeticsTurnedOff);

            isCosmeticsTurnedOff = false;
        }

        /// <summary>
        /// Always restores opacity 1, the normal shader and the cosmetic sprite's scale; cosmetics
        /// are turned back on only if they were not deliberately turned off.
        /// </summary>
        public void ResetPlayerCosmeticVisualityAndColor()
        {
            // reset cosmetic sprite colors and invisibility
            SetOpacity(1);
            playerShader.Normal();

            playerCosmeticSprite.transform.localScale = Vector3.one;

            // typical hide logic
            if (isCosmeticsTurnedOff == true)
                return;

            TogglePlayerCosmeticsOn();
        }

        /// <summary>
        /// Y is the model offset plus SHADOW_OFFSET_Y only with a hat anchor and active helium at
        /// Helium2 or higher. X is the model offset, replaced by SHADOW_OFFSET_X plus 0.00044 in
        /// that helium case when the hat affects shadows. Example: hat affects shadows with helium
        /// at Helium2 gives x = -0.062 + 0.00044 = -0.06156.
        /// </summary>
        public void ResetPlayerShadowPosition()
        {
            // reset shadow for midair
            bool adjustOffsetForHelium =
                CosmeticsHandler.IsHeliumActive() == true &&
                HeliumLevel >= EHeliumLevels.Helium2;

            bool isValid =
                OutfitsManager.wardrobeHandler.HatsHandler.GetHatAnchorType() !=
                HatAnchorType.None;

            // get the animator position and put it as the model's position
            playerShadow.transform.localPosition = new Vector3(
                MiscellaneousDefinitions.MODEL_OFFSET.x,
                MiscellaneousDefinitions.MODEL_OFFSET.y +
                (isValid && adjustOffsetForHelium == true ? SHADOW_OFFSET_Y : 0f),
                playerShadow.transform.localPosition.z
            );

            if (OutfitsManager.wardrobeHandler.HatsHandler.DoesHatAffectShadows() == true)
            {
                float hatOffset = adjustOffsetForHelium == true ? 0.00044f : 0f;

                playerShadow.transform.localPosition = new Vector3(
                    SHADOW_OFFSET_X + hatOffset, playerShadow.transform.localPosition.y, playerShadow.transform.localPosition.z);
            }
        }
        #endregion

        #region Spawned Pets
        /// <summary>
        /// Checks for use of real money pets in browser/editor builds
        /// </summary>
        void CheckToSpawnOrDespawnPet()
        {
            if (this is SpectatorController == true)
            {
                DespawnPet();
                return;
            }

            if (isLocal == true)
            {
                // prevent real money pets from showing up if pet equip is off
                var petObject = OutfitsManager.petList[OutfitsManager.currentPetIndex];

                bool checking = petObject.currencyType == Shop.EShopCurrencyType.Real
                    && BaseProVersionManager.EnableBuildForProVersion == false;

                if (checking == true)
                {
                    if (CanUsePet == false)
                    {
                        DespawnPet();
                        return;
                    }
                }
            }
            else
            {
                var userId = EntityHandler.GetUserIdFromPhotonActorNumber(this.photonView.Owner.ActorNumber);

                var playerCosmetic = TCPManager.GetSpecificPlayerCosmeticList(userId);

                if (playerCosmetic != null)
                {
                    if (playerCosmetic.Count > 0)
                    {
                        var petCostumeIndex = playerCosmetic.Find(x => (int)x.IsPet == 1
                        && x.IsEquip == true);

                        if (petCostumeIndex != null)
                        {
                            var petCostume = OutfitsManager.petList.Find(x => x.id.Equals(petCostumeIndex.CostumeId));

                            var gameCurrencyType = ((EShopCurrencyType)petCostumeIndex.CurrencyType).ToString();

                            bool checking = petCostume.currencyType == Shop.EShopCurrencyType.Real &&
                                gameCurrencyType.Equals(Shop.EShopCurrencyType.Real.ToString())
                                && BaseProVersionManager.EnableBuildForProVersion == false;

                            if (checking == true)
                            {
                                if (CanUsePet == false)
                                {
                                    DespawnPet();
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (CanUsePet == false)
                            {
                                DespawnPet();
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (CanUsePet == false)
                        {
                            DespawnPet();
                            return;
                        }
                    }
                }
                else if (CanUsePet == false)
                {
                    DespawnPet();
                    return;
                }
            }

            // return if we're not main player or other player can't use their pet
            if (isLocal == false && CanUsePet == false)
            {
                return;
            }

            SpawnPet();

            Log.Print("<color=red>" + this + " have their pet spawned in" + "</color>");

            if (petController != null)
                petController.CheckExExAbility();
        }
        /// <summary>
        /// The local entity uses the current pet index and spawns nothing at index 0 or below. A
        /// remote entity starts from that same local index, switches to pet 0 during the Fox05
        /// tutorial mentor, then prefers the pet its owner's cosmetic list marks as equipped. The
        /// prefab loads from Resources by path and spawns unparented at the pet anchor, with remote
        /// pets on the alive-player layer.
        /// </summary>
        public void SpawnPet()
        {
            // skip if the local petIndex is at no pet
            if (isLocal == true && OutfitsManager.currentPetIndex <= 0)
                return;

            var petObject = OutfitsManager.currentPetIndex > 0 ? OutfitsManager.petList[OutfitsManager.currentPetIndex] : null;

            // check for pets if possible
            if (isLocal == false)
            {
                if (Singleton.Exists<MentorsManager>() == true)
                {
                    if (GameLogicManager.Instance.InTutorial == true &&
                        MentorsManager.Instance.IsMentorRunning(MentorsDefinitions.EMentors.Fox05) == true)
                    {
                        petObject = OutfitsManager.petList[0];
                    }
                }

                var userId = EntityHandler.GetUserIdFromPhotonActorNumber(this.photonView.Owner.ActorNumber);

                var playerCosmetic = TCPManager.GetSpecificPlayerCosmeticList(userId);

                if (playerCosmetic != null)
                {
                    if (playerCosmetic.Count > 0)
                    {
                        var petCostumeIndex = playerCosmetic.Find(x => (int)x.IsPet == 1
                        && x.IsEquip == true);

                        if (petCostumeIndex != null)
                        {
                            var petCostume = OutfitsManager.petList.Find(x => x.id.Equals(petCostumeIndex.CostumeId));

                            petObject = petCostume;
                        }
                    }
                }
            }

            if (petObject == null)
                return;

            var petPrefab = Resources.Load<GameObject>(petObject.petPath);

            petInstance = Instantiate(petPrefab, petAnchor.position, Quaternion.identity);

            if (isLocal == false)
            {
                petInstance.layer = LayerMask.NameToLayer(ClassicConstants.ALIVE_PLAYERS_LAYER);
            }

            petController = petInstance.GetComponent<PetPrefabHandler>();

            petController.InitializePet(this, petObject);

            // Entities not allowed to use their pet get the pet's default exceeding-UI radius.
            isPetSpawned = true;

            // use the default radius for ghosts only, otherwise utilize network-passed values
            if (this.CanUsePet == false)
                petController.ExUI.SetRadius(petController.pet.exceedingUIRadiusDefault);
        }

        /// <summary>
        /// Simply drop the pet
        /// </summary>
        public void DespawnPet()
        {
            // Guarded by both the flag and the instance, so a second call returns early without
            // destroying anything.
            if (this.IsPetSpawned == false)
                return;

            if (petInstance == null)
                return;

            Destroy(petInstance);
            petInstance = null;

            petController = null;

            isPetSpawned = false;
        }

        public GameObject GetPetInstance()
        {
            return petInstance;
        }

        public Transform GetPetAnchor()
        {
            return petAnchor;
        }

        /// <summary>
        /// During the Fox05 mentor the reported pet is list entry 0, whatever the cosmetics hold.
        /// </summary>
        public string GetPetId()
        {
            string petId;

            if (Singleton.Exists<MentorsManager>() == true &&
                MentorsManager.Instance.IsMentorRunning(MentorsDefinitions.EMentors.Fox05) == true)
            {
                petId = OutfitsManager.petList[0].id;
            }
            else
            {
                petId = cosmetics.pet;
            }

            return petId;
        }

        #endregion

        #region Entity Facing
        public bool IsFacingRight()
        {
            return facingRight;
        }
        #endregion

        #region Entity Morphs
        /// <summary>
        /// Clears ghost and turning flags, restores running on the animator, turns cosmetics on,
        /// calls ToggleNonGhostVisibilityParts, sets current opacity to 1, cleans up any drone and
        /// reapplies facing.
        /// </summary>
        public virtual void TurnBackIntoPlayer()
        {
            if (spriteBodyRenderer == null)
                spriteBodyRenderer = GetPlayerSpriteComponent(PlayerSpriteComponents.Body);

            playerAnimator.SetBool(PlayerAnimator.IsGhostParameter, false);

            playerAnimator.SetBool(PlayerAnimator.IsRunningParameter, isRunning);

            TogglePlayerCosmeticsOn();

            ToggleNonGhostVisibilityParts();

            currentOpacity = 1.0f;

            IsTurningGhost = false;
            IsGhost = false;

            if (isDroned == true)
            {
                // The drone handler is looked up under transformedObject's parent, so
                // transformedObject must still be set while isDroned is true.
                var connectedDrone = transformedObject.transform.parent.GetComponentInChildren<DroneAbilityHandler>();
                connectedDrone.CleanUp();
            }
            isDroned = false;

            // flip the entity back in place
            FlipCharacter(facingRight);
        }
        /// <summary>
        /// An entity already dead returns at once. Records time of death and a reason: the one
        /// given, else Sabotage during a meltdown, else the role controller's reason for a
        /// PlayerController or Killed. Then handles meltdown bookkeeping, clears downed and
        /// investigated state, stops movement sync, disables colliders, trigger and task icon, and
        /// refocuses the local player.
        /// </summary>
        public virtual void TurnIntoGhost(EDeathReason deathReason = EDeathReason.None)
        {
            if (isDead == true)
                return;

            LocalArrowHandler.candidateToAPlayerHasDiedSet = false;

            this.timeOfDeath = Singleton.Get<GameTimer>().CurrentTimeInSeconds;

            var entity = PlayerController.Instance;

            if (deathReason != EDeathReason.None)
            {
                this.deathReason = deathReason;
            }
            else
            {
                if (entity != null && entity.CurrentSabotage is MeltdownMinigame == true)
                {
                    this.deathReason = EDeathReason.Sabotage;
                }
                else
                {
                    this.deathReason = this is PlayerController playerController ?
                        playerController.PlayerRoleController.DeathReason : EDeathReason.Killed;
                }
            }

            if (Singleton.Exists<AchievementsManager>() == true && this.DeathReason == EDeathReason.Killed)
            {
                // Only Killed deaths count toward the PlayerGotKilled pro achievement counter.
                AchievementsManager.Instance.m_AchievementProOptionValueDictionary[(int)AchievementsManager.ProAchievementOption.PlayerGotKilled]++;
            }

            // if we are on a sabotage
            if (entity != null)
            {
                var entityRemeltdown = entity.CurrentSabotage as MeltdownMinigame;
                PlayableEntity wasDeadPlayer = Banoffee.IsIn(this);

                if (entity != null && entity.GetComponent<MonitorGMController>() == null && entityRemeltdown != null)
                {
                    // Melts this entity unless the entity returned by the lookup exists and is
                    // already dead.
                    if (wasDeadPlayer == null || wasDeadPlayer != null && wasDeadPlayer.IsDead == false)
                    {
                        entityRemeltdown.MeltPlayer(this);

                        deadPlayersCount++;

                        // last player killed
                        if (Singleton.Get<PlayerListController>().DeadPlayersCount ==
                            Singleton.Get<PlayerListController>().NumOfPlayers - Singleton.Get<SpectatorListController>().NumOfSpectators)
                        {
                            // When every non-spectator player is dead the meltdown pointer is
                            // cleared; otherwise it points at this entity.
                            MeltdownMinigame.deadPlayerPointer = null;
                        }
                        else
                        {
                            MeltdownMinigame.deadPlayerPointer = new EntityReference(this);
                        }
                    }
                }
            }

            killedBy = null;
            isDowned = false;

            // remove investigate indicator, if any
            HasBeenInvestigatedThisRound = InvestigatedState.None;

            // ORs one riddle flag into the map selection, choosing which flag by whether report
            // location is enabled.
            GameLogicManager.Instance.CurrentMapSelectionObject.riddleState |=
                PlayerController.IsReportLocationEnabled == true ?

                GameLogicManager.RiddleState.Victory101 :

                GameLogicManager.RiddleState.Victory100;

            SpawnerManager.AbortDelayedSpawnerCoroutines();

            // Each AfterHoursGlitch releases this player; glitches of other types fail the cast
            // and are skipped.
            for (int i = 0; i < Singleton.Get<GlitchManager>().glitchList.Count; ++i)
            {
                var glitch = Singleton.Get<GlitchManager>().glitchList[i] as AfterHoursGlitch;

                if (glitch == null)
                    continue;

                glitch.RefreshAndUnglitchPlayers(this);
            }

            // Stops position sync; C_ResetFallingIntoSpecialLocation turns it back on.
            transformView.Deactivated = true;

            playerCollider.enabled = false;
            wallCheckCollider.enabled = false;
            bodyCollider.enabled = false;
            // The confine collider becomes a trigger so it no longer blocks movement.
            confineCollider.isTrigger = true;

            proximityTrigger.enabled = false;

            HideAnimatedIcon(PlayerAnimatedIcons.AnimatedIcon.Task);

            ToggleOffBomb();

            OutfitsManager.g_AnimationCoroutines = null;

            SabotagesManager.ClearEmotionAfterSabotages();

            EntityManager.FocusEntity(PlayerController.Instance);
        }
        /// <summary>
        /// Cancels any pending delayed transition first, so only the latest delay and reason take
        /// effect.
        /// </summary>
        public void TurnIntoGhostDelayed(float waitSeconds, EDeathReason deathReason = EDeathReason.None)
        {
            StopTurnIntoGhostDelayedCoroutine();

            this.turningIntoGhostCoroutine = StartCoroutine(DelayedTurnIntoGhost(waitSeconds, deathReason));
        }
        private IEnumerator DelayedTurnIntoGhost(float waitSeconds, EDeathReason deathReason = EDeathReason.None)
        {
            yield return new WaitForSeconds(waitSeconds);

            TurnIntoGhost(deathReason);
        }

        private void StopTurnIntoGhostDelayedCoroutine()
        {
            if (this.turningIntoGhostCoroutine == null)
                return;

            StopCoroutine(this.turningIntoGhostCoroutine);

            this.turningIntoGhostCoroutine = null;
        }

        /// <summary>
        /// Clears both environment-kill flags, resets the fade handler to its target opacity with a
        /// factor of 1, stops pending ghost transitions on this player's role controller and on
        /// each kill target that has a role and a PlayerController, and stops the falling-reset
        /// coroutine.
        /// </summary>
        public void StopSpecialKillFading()
        {
            // Make sure to properly stop the death delay turn ghost effect if already in a special location
            IsKilledFromEnv = false;
            IsFallingOffBridge = false;

            if (Singleton.Exists<EnvironmentKillVFXEntityFadeHandler>() == true)
            {
                var environmentKillVFXEntityFadeHandler = Singleton.Get<EnvironmentKillVFXEntityFadeHandler>();

                environmentKillVFXEntityFadeHandler.SetTargetOpacity(environmentKillVFXEntityFadeHandler.TargetOpacity, 1f);
            }

            if (this.playerController != null)
            {
                this.playerController.playerRoleController.StopTurnIntoGhostDelayedCoroutine();
            }

            StopResetFallingIntoSpecialLocationCoroutine();

            foreach (var killTarget in killTargets)
            {
                if (killTarget.PlayerRole == null)
                    continue;

                var currentKillTarget = killTarget.GetComponent<PlayerController>();

                if (currentKillTarget == null)
                    continue;

                currentKillTarget.playerRoleController.StopTurnIntoGhostDelayedCoroutine();
            }
        }
        /// <summary>
        /// Picks the bridge or space collider of the current collider group by body type and
        /// briefly makes the confine collider a trigger to test contact with it. Other body types,
        /// no group or no collider give false. The confine collider always ends as a non-trigger,
        /// whatever it was before.
        /// </summary>
        public bool WasPlayerKilledInEnvironmentLocation(BodyType bodyType)
        {
            bool killInEnvironment = false;

            if (Singleton.Exists<MapConfineHandler>() == true && MapConfineHandler.currentPlayerColliderGroupObject != null)
            {
                Collider2D colliderReference = null;
                switch (bodyType)
                {
                    case BodyType.FallOfBridge:
                        colliderReference = MapConfineHandler.currentPlayerColliderGroupObject.fallOfBridge;
                        break;
                    case BodyType.Space:
                        colliderReference = MapConfineHandler.currentPlayerColliderGroupObject.space;
                        break;
                }

                if (colliderReference != null)
                {
                    confineCollider.isTrigger = true;
                    killInEnvironment = confineCollider.IsTouching(colliderReference);
                    confineCollider.isTrigger = false;
                }
                else
                {
                    killInEnvironment = false;
                }

                Log.Print($"Kill Environment {killInEnvironment}");
            }

            return killInEnvironment;
        }
        private void StopResetFallingIntoSpecialLocationCoroutine()
        {
            if (resetFallingIntoSpecialLocationCoroutine == null)
                return;

            StopCoroutine(resetFallingIntoSpecialLocationCoroutine);

            resetFallingIntoSpecialLocationCoroutine = null;
        }

        /// <summary>
        /// Waits frame by frame until neither falling nor environment-kill is set, then re-enables
        /// sync and both colliders and teleports the transform view to the current position.
        /// </summary>
        private IEnumerator C_ResetFallingIntoSpecialLocation()
        {
            while (isFallingOffBridge == true || isKilledFromEnv == true)
            {
                yield return new WaitForEndOfFrame();
            }

            // reset everything
            transformView.Deactivated = false;
            bodyCollider.enabled = true;
            playerCollider.enabled = true;

            transformView.Teleport(this.transform.position);
        }

        /// <summary>
        /// Acts on the shared AssetGroupSpecial body renderer rather than a per-entity one, plus
        /// this entity's hat renderer.
        /// </summary>
        public void SetAliveSprites()
        {
            if (AssetGroupSpecial.Instance.spriteBodyRenderer != null)
                AssetGroupSpecial.Instance.spriteBodyRenderer.enabled = true;

            if (hatSpriteRenderer != null)
                hatSpriteRenderer.enabled = true;
        }

        /// <summary>
        /// Counterpart of SetAliveSprites that disables the shared body renderer and this entity's
        /// hat.
        /// </summary>
        public void SetGhostSprites()
        {
            if (AssetGroupSpecial.Instance.spriteBodyRenderer != null)
                AssetGroupSpecial.Instance.spriteBodyRenderer.enabled = false;

            if (hatSpriteRenderer != null)
                hatSpriteRenderer.enabled = false;
        }


        /// <summary>
        /// For remote entities all sprite parts go to the alive-player layer, or to the
        /// all-except-ghost camera layer when reset is true and the entity is neither marked,
        /// infected nor a ghost. For the local entity only reset with a non-zero slot number moves
        /// parts to layer 0; otherwise nothing changes.
        /// </summary>
        public void SetLayerForPlayerSprites(bool reset)
        {
            if (IsLocal == false)
            {
                int newLayer = LayerMask.NameToLayer(ClassicConstants.ALIVE_PLAYERS_LAYER);

                // was player killed?
                bool wasPlayerKilled = IsMarked == true ||
                    IsInfected == true ||
                    IsGhost == true;

                if (reset == true && wasPlayerKilled == false)
                {
                    newLayer = LayerMask.NameToLayer(ClassicConstants.CAMERA_ALL_EXCEPT_GHOST_LAYER);
                }

                foreach (var playerSpriteComponent in playerSpriteComponentsTable.Values)
                {
                    playerSpriteComponent.gameObject.layer = newLayer;
                }
            }
            else if (reset == true && Instance.GetSlotNumber() != 0)
            {
                // put the sprites on the first layer, because the entity is a ghost
                int newLayer = 0;

                foreach (var playerSpriteComponent in playerSpriteComponentsTable.Values)
                {
                    playerSpriteComponent.gameObject.layer = newLayer;
                }
            }
        }

        /// <summary>
        /// Despite its name this shows the normal body: it scales the shared asset group to one,
        /// enables wings, alive sprites, shadow and icons, shows corruption only while connected,
        /// and positions the name by slot number or map dimension.
        /// </summary>
        public void ToggleGhostVisibilityParts()
        {
            AssetGroupSpecial.Instance.transform.localScale = Vector3.one;

            if (SpawnedPlayerHandler.SpiritCubeGhostWings)
                SpawnedPlayerHandler.SpiritCubeGhostWings.SetActive(true);

            SetAliveSprites();

            playerShadow.SetActive(true);

            PlayerAnimatedIcons.UnHideAllAnimatedIcons();

            if (playerCorruption != null)
            {
                playerCorruption.gameObject.SetActive(!NetworkingManager.Instance.IsNetworkDisconnected);
            }

            if (playerName != null)
            {
                playerName.Active = true;

                if (Singleton.Exists<UIManager>() == true)
                {
                    if (Instance.GetSlotNumber() != 0)
                    {
                        playerName.SetOffset(0, ClassicConstants.PlayerNameOffsetYGhosted, 0);
                    }
                    else if (UIManager.Instance.MapDimensionController.MapDimension != EMapDimension.Basement)
                    {
                        playerName.SetOffset(playerNameTextOffset);
                    }
                    else
                    {
                        // In the Basement the name offset depends on fall order: 0 for First,
                        // otherwise the stored Y offset.
                        playerName.SetOffset(VentHandler.g_playerFellOrderType == VentHandler.EFallOrderType.First ? 0 : playerNameTextOffset.y);
                    }
                }
            }

            // The trigger stays enabled only while HighlightPlayers is below 2.
            if (proximityTrigger != null)
                proximityTrigger.enabled = GameplayManager.Instance.HighlightPlayers < 2;
        }
        /// <summary>
        /// Counterpart that hides the shared asset group, wings, body and hat, shadow, icons,
        /// corruption, name and proximity trigger.
        /// </summary>
        public void ToggleNonGhostVisibilityParts()
        {
            AssetGroupSpecial.Instance.transform.localScale = Vector3.zero;

            if (SpawnedPlayerHandler.SpiritCubeGhostWings)
                SpawnedPlayerHandler.SpiritCubeGhostWings.SetActive(false);

            SetGhostSprites();

            playerShadow.SetActive(false);

            PlayerAnimatedIcons.HideAllAnimatedIcons();

            if (playerCorruption != null)
            {
                playerCorruption.gameObject.SetActive(false);
            }

            if (playerName != null)
            {
                playerName.Active = false;
                playerName.SetOffset(playerNameTextOffset);
            }

            if (proximityTrigger != null)
                proximityTrigger.enabled = false;
        }
        /// <summary>
        /// Getting up cancels any pending delayed ghost transition, plays the carrier state and
        /// runs role-specific handling; going down plays the transition and resets the run cycle
        /// when not running.
        /// </summary>
        public void SetDowned(bool downed)
        {
            playerAnimator.SetBool(PlayerAnimator.IsDownedParameter, downed);

            // refactored for singlerole kill scripts
            if (downed == false)
            {
                StopTurnIntoGhostDelayedCoroutine();

                // getup
                playerAnimator.GetAnimator().Play("Base.CarrierState");

                SetDowned_CustomRoleType();
            }
            else
            {
                // transition into getting downed
                playerAnimator.GetAnimator().Play("Base.CarrierToDown");

                if (IsRunning == false)
                {
                    ResetRunCycleTime();
                }
            }
        }
        /// <summary>
        /// Resets the thrall timer to its full value and, for a PlayerController, updates its
        /// status and re-enables its input map.
        /// </summary>
        public void StopBeingThrall()
        {
            this.currentThrallTime = ClassicConstants.MADELINE_THRALL_TIME;

            if (this is PlayerController playerController)
            {
                playerController.SetPlayerStatusOnThrall();
                playerController.InputManager.EnableInputMap(true);
            }
        }

        /// <summary>
        /// Sets the animator to the ghost look and ends any dragged pose.
        /// </summary>
        public void OnEaten()
        {
            playerAnimator.SetBool(PlayerAnimator.IsGhostParameter, true);
            playerAnimator.SetBool(PlayerAnimator.IsDraggedParameter, false);
        }
        #endregion

        #region Vents
        /// <summary>
        /// Hides names for the current room, records the vent, moves to the all-except-ghost camera
        /// layer, informs the role controller, refreshes the vent list, and opens the vent
        /// animation. For the local non-spectator it saves the vent state and flags the local
        /// player as in a vent. Offline it positions above the monitor room, and the enter event is
        /// raised only when remote is false.
        /// </summary>
        public void GoToVent(VentHandler vent, bool wasAlreadyInVent, bool remote = false)
        {
            // hide player name
            HidePlayerNameForRoom(EntityRoomHandler.currentEntityLocationRoom);

            currentVent = vent;

            gameObject.layer = LayerMask.NameToLayer(ClassicConstants.CAMERA_ALL_EXCEPT_GHOST_LAYER);

            if (this is PlayerController playerController)
                playerController.playerRoleController.OnPlayerVentCallback(vent, wasAlreadyInVent);

            if (Singleton.Exists<PlayerListController>() == true)
            {
                if ((wasAlreadyInVent == false && IsLocal == true) || OutfitsManager.wardrobeHandler.HatsHandler.CanHatBeWornInVent() == true)
                {
                    Singleton.Get<PlayerListController>().Vents();
                }
            }

            currentVent.attachmentAnchorPoint.SetActive(false);
            currentVent.animator.SetBool(currentVent.openVentHash, true);

            if (IsLocal == true && this is not SpectatorController)
            {
                VentHandler.oldVentState = currentVent.VentState;
                RoomLightingHandler.currentLightCycleIdleTime = 0.5f;
                EntityRoomHandler.isLocalPlayerInVent = true;
            }

            if (PhotonNetwork.IsConnected == false)
            {
                SetAbovePositionToMonitorRoom();
            }

            // any other entities with the same vent should show up
            if (remote == false)
            {
                // The coroutine runs on the RoomLightingHandler, so it keeps running even if this
                // entity is deactivated in the meantime.
                Singleton.Get<RoomLightingHandler>().StartCoroutine(SendVentEnterEvent(vent, wasAlreadyInVent));
            }
        }

        private IEnumerator SendVentEnterEvent(VentHandler vent, bool wasAlreadyInVent)
        {
            // Realtime wait, so the 0.2 s delay ignores time scale.
            yield return new WaitForSecondsRealtime(0.2f);

            VentHandler.onPlayerEnterVentCallback?.Invoke(this, wasAlreadyInVent);
        }

        /// <summary>
        /// Returns the camera to normal unless this entity is a spectator or is listed in the
        /// vent's theseAreJustBecauseWeDontWantlerpsBeingInterrupted set, then closes the vent and
        /// hides its anchor.
        /// </summary>
        public void ExitVentUI()
        {
            if (this is not SpectatorController && currentVent.theseAreJustBecauseWeDontWantlerpsBeingInterrupted.Contains(this) == false)
            {
                CameraManager.Instance.SetCameraState(CameraManager.MovementState.Normal);
            }

            currentVent.attachmentAnchorPoint.SetActive(false);
            currentVent.animator.SetBool(currentVent.openVentHash, false);
        }

        /// <summary>
        /// Must run while currentVent is still set, because names are shown for currentVent's room
        /// before it is cleared. Online it breaks monitor watches, normalises a closing camera and
        /// puts an activated hat back; offline it also stops the monitor watch coroutine and
        /// positions above the given vent.
        /// </summary>
        public void ExitVent(VentHandler vent, bool remote = false)
        {
            if (this is PlayerController playerController)
                playerController.playerRoleController.OnPlayerVentCallback(null);

            if (Singleton.Exists<PlayerListController>() == true)
            {
                Singleton.Get<PlayerListController>().ExitVents();
            }

            // Show Player Names again
            ShowPlayerNameForRoom(this.currentVent.currentRoom);

            currentVent = null;

            // A non-zero slot number keeps the entity off the ghost camera layer; otherwise it
            // returns to the all-camera layer.
            if (Instance.GetSlotNumber() != 0) gameObject.layer = LayerMask.NameToLayer(ClassicConstants.CAMERA_ALL_EXCEPT_GHOST_LAYER);
            else gameObject.layer = LayerMask.NameToLayer(ClassicConstants.CAMERA_ALL_LAYER);

            // reveal local player
            if (IsLocal == true && this is not SpectatorController)
            {
                VentHandler.oldVentState = EVentState.Off;
                RoomLightingHandler.currentLightCycleIdleTime = 0.5f;
                MinimapIconHandler.onVentFadeMinimapCallback();

                EntityRoomHandler.isLocalPlayerInVent = false;
            }

            if (PhotonNetwork.IsConnected == false)
            {
                MonitorHandler.BreakMonitorWatchOnTransport(this);

                CameraManager.Instance.StopCoroutine("C_MonitorWatch");
                SetAbovePositionToLastVent(vent.transform);
            }
            else
            {
                // close monitor dimensions if they are open
                MonitorHandler.BreakMonitorWatchOnTransport(this);

                if (CameraManager.Instance.CurrentState == CameraManager.MovementState.Closing)
                {
                    CameraManager.Instance.SetCameraState(CameraManager.MovementState.Normal);
                }

                CosmeticsHandler.PutActivatedHatBackToPlayer(this);
            }
        }

        public void AddVisibleVents(VentHandler vent)
        {
            if (visibleVents.Contains(vent) == true)
                return;

            visibleVents.Add(vent);
        }

        public void RemoveVisibleVents(VentHandler vent)
        {
            if (visibleVents.Contains(vent) == false)
                return;

            visibleVents.Remove(vent);
        }

        #endregion

        #region Map Dimensions
        /// <summary>
        /// Updates room lighting first, then, when a player list exists, the local arrow, dimension
        /// roles in the room through ClassicController when the game logic is one, and the player
        /// list; slot 0 also updates the ghost list.
        /// </summary>
        public void ChangeCurrentRoom(string room)
        {
            // hide name if off
            RoomLightingHandlerSpecialized.AssignedPlayerInLocation(this, room);

            if (Singleton.Exists<PlayerListController>() == true)
            {
                if (Singleton.Exists<LocalArrowHandler>() == true)
                {
                    Singleton.Get<LocalArrowHandler>().ChangeRoom(this, room);
                }

                if (GameLogicManager.Instance is ClassicController classic)
                {
                    classic.AssignDimensionRolesInRoom(currentMapDimension, room);
                }
                else
                {
                    GameLogicManager.Instance.AssignDimensionRolesInRoom(currentMapDimension, room);
                }

                if (Instance.GetSlotNumber() == 0)
                {
                    Singleton.Get<PlayerListController>().ChangeRoom(this, room);
                    GhostPlayerListHandler.Instance.ChangeRoom(this, room);
                }
                else
                {
                    Singleton.Get<PlayerListController>().ChangeRoom(this, room);
                }
            }
        }

        /// <summary>
        /// Greys this entity's player list item while it is not in the Basement and, for slot 0,
        /// turns its ghost list name colours white; then raises an Attic warp-room update. Indexing
        /// by UserID throws if this entity has no list entries.
        /// </summary>
        public void ChangeCurrentDimension(EMapDimension newDimension, string teleporterID)
        {
            if (Singleton.Exists<PlayerListController>() == true)
            {
                if (Instance.GetSlotNumber() == 0)
                {
                    var ghostList = GhostPlayerListHandler.Instance.ghostDictionary[this.UserID];

                    foreach (var ghostListItem in ghostList)
                    {
                        ghostListItem.SetPlayerNameColor(Color.white);
                    }

                    var itemList = Singleton.Get<PlayerListController>().itemListObjects[this.UserID];
                    var animator = itemList.GetComponent<Animator>();

                    animator.SetBool("IsDisabled", CurrentMapDimension != EMapDimension.Basement);
                }
                else
                {
                    var itemList = Singleton.Get<PlayerListController>().itemListObjects[this.UserID];
                    var animator = itemList.GetComponent<Animator>();

                    animator.SetBool("IsDisabled", CurrentMapDimension != EMapDimension.Basement);
                }
            }

            EntityRoomHandlerSpecialized.OnWarpRoomUpdate(EMapDimension.Attic, IsLocal);
        }
        #endregion

        #region Network Events
        /// <summary>
        /// isRight equal to 0 is passed as true to FlipCharacterWithRPC.
        /// </summary>
        [PunRPC]
        internal virtual void Flip(int isRight, int id, PhotonMessageInfo info)
        {
            FlipCharacterWithRPC(isRight == 0);
        }

        /// <summary>
        /// Living entities first store the opposite of right in facingRight, then FlipCharacter
        /// stores right unless it returns early because the spawned handler is disabled;
        /// cosmetics.facingRight copies whichever value results. Dead entities only mirror the root
        /// transform by the stored facing.
        /// </summary>
        internal void FlipCharacterWithRPC(bool right)
        {
            if (isDead == false)
            {
                facingRight = !right;

                bodyCollider.transform.localScale = new Vector3(1, 1, 1);
                playerCollider.transform.localScale = new Vector3(1, 1, 1);

                FlipCharacter(right);

                cosmetics.facingRight = facingRight;
            }
            else
            {
                transform.localScale = new Vector3(facingRight == true ? 1 : -1, 1, 1);
            }
        }

        /// <summary>
        /// Returns early when the spawned handler is disabled unless nestedCall is set; otherwise
        /// stores facing and, in a pelican, stops there. Rotates the animator 180 degrees about Y
        /// when facing left, sets the spawned handler's X scale by semi-slope state, mirrors any
        /// trail's local X, and shifts the body renderer by the helium hat offset when the hat
        /// affects shadows.
        /// </summary>
        protected virtual void FlipCharacter(bool right, bool nestedCall = false)
        {
            if (!spawnedPlayerHandler.enabled && nestedCall == false) return;

            this.facingRight = right;

            if (isInPelican == true)
                return;

            playerAnimator.GetAnimator().transform.eulerAngles =
                new Vector3(0, right ? 0 : 180, 0);

            // minor flipping inconsistencies on slopes
            if (this is PlayerController player)
            {
                // The spawned handler's x scale is negative when semi slopes face right, and
                // positive otherwise.

                // if face right, adjust the direction with the x direction, disable otherwise
                if (player.HasSemiSlopesFacingRight == true)
                    spawnedPlayerHandler.transform.localScale = new Vector3(-1f, 1f, 1f);
                else
                    spawnedPlayerHandler.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            // trail renderer loses it's trail without the below fix
            var trail = GetComponentInChildren<TrailRendererPositionHandler>();

            if (trail != null)
            {
                // Example: a trail at local x 0.3 moves to -0.3 when facing right and stays at 0.3
                // when facing left.
                var offsetX = Mathf.Abs(trail.transform.localPosition.x);
                trail.transform.localPosition = new Vector3(
                    right ? -offsetX : offsetX,

                    trail.transform.localPosition.y,
                    trail.transform.localPosition.z);
            }

            // there's a case of the player's graphics overlapping the shadow ONLY when flipping, adjust the body renderers
            if (this is PlayerController playerController && OutfitsManager.wardrobeHandler.HatsHandler.DoesHatAffectShadows() == true)
            {
                float hatOffset = 0f;

                if (CosmeticsHandler.IsHeliumActive() == true && HeliumLevel >= EHeliumLevels.Helium2)
                {
                    hatOffset = 0.00044f;
                }

                float offsetX = 0;

                // With helium at Helium2 or higher the offset is 0.00044: semi slopes facing right
                // and facing left gives 0.00044, no semi slopes and facing right gives -0.00044,
                // and the other two cases give 0.
                if (playerController.HasSemiSlopesFacingRight == true)
                    offsetX = right ? 0 : hatOffset;
                else
                    offsetX = right ? -hatOffset : 0;

                this.spriteBodyRenderer.transform.localPosition = new Vector3(
                    offsetX, this.spriteBodyRenderer.transform.localPosition.y, 0);
            }
        }

        /// <summary>
        /// Checks whether the local player can see this player inside a passageway
        /// (backrooms survival only, as it doesn't utilize the physical darkness like other games)
        /// </summary>
        public bool CanLocalPlayerSeePlayerInPassageway()
        {
            // Outside both backrooms modes, or without a local player, this is always false.
            if ((ContentDataManager.IsBackroomsGame() == false && ContentDataManager.IsEXTrBackroomsGame() == false) ||
                PlayerController.Instance == null)
                return false;

            // for jump scares no face filter testing
            if (RoomsManager.Instance.TryGetRoomByName("000", out var room) == false)
            {
                // With no room named 000, only the local entity counts as seen, and only while the
                // BSNoFace filter is enabled.
                if (Shaders.GetFilter(Shaders.Filters.BSNoFace).enabled == true)
                {
                    if (IsLocal == true)
                        return true;
                    else
                        return false;
                }
            }
            else
            {
                // check if player is in a passageway and check if there is a passageway door that lead to them
                var passageWayList = PlayerController.Instance.RoomsPlayerCanAccess;

                if (passageWayList.Count != 0)
                {
                    // One of the backrooms modes is active here, so s becomes PassagewayStart and
                    // e PassagewayEnd.
                    bool tob = ContentDataManager.IsBackroomsGame() || ContentDataManager.IsEXTrBackroomsGame();

                    string s = tob == true ? "PassagewayStart" : "Passageway";
                    string e = tob == true ? "PassagewayEnd" : "Passageway";

                    // Seen through a start passage when this entity is in room 000, or through an
                    // end passage; both also need IsPlayerInPassageWay, which tells the passageway
                    // handler to proceed or halt as a side effect.
                    bool check =
                        passageWayList.Any(x => x.HasTag(s)) &&
                        RoomName.Equals(room.Name) == true &&
                        IsPlayerInPassageWay();

                    bool check2 =
                        passageWayList.Any(x => x.HasTag(e)) &&
                        IsPlayerInPassageWay();

                    if (check == true || check2 == true)
                    {
                        float alpha = GetAlphaForPassageWay();

                        // Only full alpha counts as visible.
                        return alpha >= 1f;
                    }
                }
            }

            return false;
        }

        private float GetAlphaForPassageWay()
        {
            return Singleton.Get<PassagewayStateHandler>().Alpha;
        }

        /// <summary>
        /// Picks a passage segment and entry direction: the first pair when room 001's puzzle door
        /// is active, the second otherwise, with an active door in room 002 forcing the entry
        /// direction. Then tests X span, side of the end Y and facing, calling DefaultProceed on
        /// success and DefaultHalt otherwise.
        /// </summary>
        public bool IsPlayerInPassageWay()
        {
            bool isXRange = false;
            bool isYRange = false;

            Vector3 pwStart, pwEnd, entryDirection;

            bool useTut = false;

            // jump scares need this
            if (RoomsManager.Instance.TryGetRoomByName("001", out var room4) == true && room4.roomPuzzleDoor.gameObject.activeInHierarchy == true)
            {
                useTut = true;
            }

            if (useTut == true)
            {
                pwStart = (ClassicConstants.BACK_PW1);
                pwEnd = (ClassicConstants.BACK_PW2);
                entryDirection = (ClassicConstants.BACK_PW_ENTRY_DIR);
            }
            else
            {
                pwStart = (ClassicConstants.BACK_PW3);
                pwEnd = (ClassicConstants.BACK_PW4);
                entryDirection = (ClassicConstants.BACK_PW_EXIT_DIR);
            }

            if (RoomsManager.Instance.TryGetRoomByName("002", out var room5) == true && room5.roomPuzzleDoor.gameObject.activeInHierarchy == true)
            {
                entryDirection = (ClassicConstants.BACK_PW_ENTRY_DIR);
            }

            // check x position
            if (entryDirection.x == 1)
            {
                // Example: entry x 1, start x 10 and end x 20 accept positions from 10 to 20;
                // entry x -1 reverses the bounds, and any other entry x accepts all X.
                isXRange = transform.position.x >= pwStart.x && transform.position.x <= pwEnd.x;
            }
            else if (entryDirection.x == -1)
            {
                isXRange = transform.position.x <= pwStart.x && transform.position.x >= pwEnd.x;
            }
            else
            {
                isXRange = true;
            }

            // check y position in case they are at the bottom floor
            if (Mathf.Sign(entryDirection.y) == -1)
            {
                isYRange = transform.position.y >= pwEnd.y;
            }
            else
            {
                isYRange = transform.position.y <= pwEnd.y;
            }

            // check for player facing, if they are looking at a doorway
            bool isFacing =
                entryDirection.x == 1 ? transform.position.x <= pwStart.x :
                entryDirection.x == -1 ? transform.position.x > pwEnd.x :
                entryDirection.y == 1 ? transform.position.y >= pwStart.y :

                transform.position.y <= pwStart.y;

            // Facing compares position with the start point along the entry axis, or with the end
            // point when entry x is -1; all three tests must pass.
            if (isXRange == true && isYRange == true && isFacing == true)
            {
                Singleton.Get<PassagewayStateHandler>().DefaultProceed(this);
                return true;
            }

            Singleton.Get<PassagewayStateHandler>().DefaultHalt(this);

            return false;
        }
        #endregion

        #region Drag
        /// <summary>
        /// Entities in a vent cannot be dragged, and an existing drag is stopped first. A dragger
        /// reference that resolves to null is replaced by one to Instance. Ownership of this photon
        /// view moves to the dragger's owner, then the offset is stored clamped to ±0.5 per axis: a
        /// dragger 2 units left and 0.3 below gives (0.5, 0.3).
        /// </summary>
        public void StartBeingDragged(EntityReference dragger)
        {
            bool draggable = InVent == false;

            if (draggable == false)
                return;

            // Passing the current dragger lets StopBeingDragged pass its own identity checks.
            if (IsBeingDragged == true)
                StopBeingDragged(EntityDragger);

            // dragged by admin monitor mechanic
            if (dragger.Get() == null)
                dragger = new EntityReference(Instance);

            IsBeingDragged = draggable;

            EntityDragger = dragger;
            EntityBeingDragged = new EntityReference(this);

            // The dragger reference must resolve to an entity here, since its photon view and
            // transform are read directly.
            PhotonView.TransferOwnership(EntityDragger.Get().PhotonView.Owner);

            dragPosition = transform.position - EntityDragger.Get().transform.position;
            dragPosition = new Vector2(dragPosition.x, dragPosition.y);

            dragPosition.x = Mathf.Clamp(dragPosition.x, -0.5f, 0.5f);
            dragPosition.y = Mathf.Clamp(dragPosition.y, -0.5f, 0.5f);

            playerAnimator.SetBool(PlayerAnimator.IsDraggedParameter, IsBeingDragged);
            EntityDragger.Get().PlayerSpriteAnimator.SetBool(PlayerAnimator.IsRunningParameter, false);
        }

        /// <summary>
        /// A non-null dragger must match the stored dragger and this must be the stored dragged
        /// entity; a null dragger skips both checks and forces release. Resyncs the rigidbody
        /// position and flips holding state on both ends before clearing both references.
        /// </summary>
        public void StopBeingDragged(EntityReference dragger)
        {
            if (dragger != null)
            {
                // they are not the person dragging
                if (EntityDragger.Equals(dragger) == false)
                    return;

                // they are not holding you
                if (EntityBeingDragged.Get() != this)
                    return;
            }

            if (IsBeingDragged == false)
                return;

            IsBeingDragged = false;

            playerAnimator.SetBool(PlayerAnimator.IsDraggedParameter, IsBeingDragged);

            // The rigidbody snaps to the transform so physics continues from where the drag left
            // the entity.
            rigidBody.position = transform.position;

            EntityDragger.Get()?.SetHoldingTrue();
            EntityBeingDragged.Get()?.SetHoldingFalse();

            EntityDragger = null;
            EntityBeingDragged = null;
        }
        #endregion

        #region Running

        /// <summary>
        /// Stores a new run cycle time; ResetRunCycleTime restores the default.
        /// </summary>
        protected void UpdateRunCycleTime(float _newRunCycleTime)
        {
            runCycle = _newRunCycleTime;
        }
        public void ResetRunCycleTime()
        {
            this.runCycle = RUN_CYCLE_DEFAULT;
        }
        #endregion

        #region Entity Morphs
        /// <summary>
        /// Stores the morph data, waits when a delay is given, refreshes the highlight, then calls
        /// each MorphX with its flag; each returns early while transformedObject is null. With a
        /// GGDronePlayer child whose data cannot display Normal, Normal is added and the nickname
        /// comes from the drone's mask text. The shader then keeps Spectator, shows Normal for that
        /// drone case, or follows the data.
        /// </summary>
        public IEnumerator CoMorph(MorphData _morphData, bool instant, float _delay = 0)
        {
            MorphData = _morphData;
            instant = false;

            if (_delay > 0)
                yield return new WaitForSeconds(_delay);

            UpdatHighlightEffectOnMorph(_morphData);

            MorphMummy(morphData.morphMummy == true);
            MorphDrone(morphData.morphDrone == true);
            MorphRabbit(morphData.morphRabbit == true);
            MorphCuckoo(morphData.morphCuckoo == true);

            bool wasMorphAdjustedOnEnd = false;

            if (transform.Find("GGDronePlayer") != null)
            {
                Objects.MorphData morphData2;

                var morphDroneAbilityHandler = transform.GetComponentInChildren<DroneAbilityHandler>();

                if (morphData.CanDisplay(PlayerShaderHandler.EShaderState.Normal) == false)
                {
                    wasMorphAdjustedOnEnd = true;
                    morphData2 = morphData;
                    morphData2.displayAs.Add(PlayerShaderHandler.EShaderState.Normal);
                    MorphData = morphData2;
                    nickname = morphDroneAbilityHandler.MaskGoo.GetComponentInChildren<TextMesh>().text;
                }
            }

            MorphRaven(morphData.morphRaven == true);
            MorphCrow(morphData.morphCrow == true);

            DisplayAs(PlayerShader.CurrentState == PlayerShaderHandler.EShaderState.Spectator ? PlayerShaderHandler.EShaderState.Spectator :
                wasMorphAdjustedOnEnd == true ? PlayerShaderHandler.EShaderState.Normal : morphData.DetermineDisplay());
        }

        /// <summary>
        /// For a PlayerController with highlight active, the highlight turns off when the shader is
        /// in Spectator or the morph cannot display the current state; every other case sets it to
        /// HighlightActive, so non-controllers get false.
        /// </summary>
        private void UpdatHighlightEffectOnMorph(MorphData _morphData)
        {
            if (proximityTrigger == null)
                return;

            // always stay on when morphed
            bool keepEnabled = this is PlayerController player
                && player.HighlightActive == true;

            if (keepEnabled == true &&
                (PlayerShader.CurrentState == PlayerShaderHandler.EShaderState.Spectator ||
                !_morphData.CanDisplay(PlayerShader.CurrentState)))
            {
                ToggleHighlight(!keepEnabled);
            }
            else
            {
                bool nextState =
                    this is PlayerController playerController
                    && playerController.HighlightActive;

                ToggleHighlight(nextState);
            }
        }

        /// <summary>
        /// Returns without transformedObject. When a MorphMummyDataHandler sits beside it and
        /// instant is false, its data becomes MorphData and the animated path runs: a remote entity
        /// starts MorphIntoMummy, the local one sends MummyPlayerInstant to all clients. Otherwise
        /// a remote entity runs the instant path directly and the local one still sends it by RPC.
        /// </summary>
        public void MorphMummy(bool morph, bool instant = false)
        {
            if (transformedObject == null)
                return;

            isMummy = morph;

            Objects.MorphMummyData morphMummyData = null;
            if (transformedObject.transform.parent.GetComponentInChildren<MorphMummyDataHandler>() != null)
                morphMummyData = transformedObject.transform.parent.GetComponentInChildren<MorphMummyDataHandler>().morphMummyData;

            bool dontTamper = (morphMummyData != null && instant == false);

            // dont execute co morph when only making the player sprite visible
            // as in the case of phasing through doorways mummy has
            if (dontTamper == true && instant == false)
                MorphData = morphMummyData;

            if (instant == false && dontTamper)
            {
                if (IsLocal == false)
                    StartCoroutine(MorphIntoMummy(morph));
                else
                    photonView.RPC("MummyPlayerInstant", RpcTarget.All, morph);
            }
            else
            {
                if (IsLocal == false)
                    MummyPlayerInstant(morph);
                else
                    photonView.RPC("MummyPlayerInstant", RpcTarget.All, morph);
            }
        }

        /// <summary>
        /// Runs on every client. Unmorphing resets the mummy animator flag and, unless unmorphing
        /// inside a pelican, hides transformedObject, shows the body, clears hue bypass and
        /// transformedObject, and disables the spawned handler. Morphing does the reverse, shows
        /// Normal unless invisible, and enables the spawned handler.
        /// </summary>
        [PunRPC]
        private void MummyPlayerInstant(bool morph)
        {
            if (transformedObject == null)
                return;

            Objects.MorphMummyData morphMummyData = null;
            if (transformedObject.transform.parent.GetComponentInChildren<MorphMummyDataHandler>() != null)
                morphMummyData = transformedObject.transform.parent.GetComponentInChildren<MorphMummyDataHandler>().morphMummyData;

            // give backwards compatibility
            if (morphMummyData == null)
                MorphData = new MorphData();

            // With mummy data present, the data's own morphMummy flag decides the pelican case
            // instead of the argument.
            bool isInPelicanAndUnmorphing = isInPelican == true && morph == false;
            if (morphMummyData != null)
            {
                isInPelicanAndUnmorphing = isInPelican == true && morphMummyData.morphMummy == false;
            }

            if (morph == false)
            {
                isMummy = false;

                var morphMummyDataHandler = transformedObject.transform.parent.GetComponentInChildren<MorphMummyDataHandler>();
                if (morphMummyDataHandler != null)
                    morphMummyDataHandler.animator.SetBool(
                        MorphMummyDataHandler.MORPH_TO_MUMMY_STATE, false);

                if (isInPelicanAndUnmorphing == false)
                {
                    // section just shows normal stuff if we arent in pelican mode
                    transformedObject.gameObject.SetActive(false);

                    spriteBodyRenderer.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = false;

                    // Clearing it makes later MorphX calls return early until a new
                    // transformedObject is assigned.
                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();

                    // just pause normal occurence
                    if (spawnedPlayerHandler.enabled == true)
                        spawnedPlayerHandler.enabled = false;
                }
            }
            else
            {
                isMummy = true;

                transformedObject.transform.parent.GetComponentInChildren<MorphMummyDataHandler>().animator.SetBool(
                    MorphMummyDataHandler.MORPH_TO_MUMMY_STATE, true);

                spriteBodyRenderer.gameObject.SetActive(false);
                transformedObject.gameObject.SetActive(true);

                playerShader.MorphBypassHue = true;
                ResetPlayerCosmeticVisualityAndColor();

                CheckTransformedVisibility();

                // if the player isn't invisible
                // show the self when morphed otherwise stay invisible
                if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                    DisplayAs(PlayerShaderHandler.EShaderState.Normal);

                if (spawnedPlayerHandler.enabled == false)
                    spawnedPlayerHandler.enabled = true;
            }
        }

        /// <summary>
        /// Animated variant: sets the mummy animator flag, waits a fixed short delay, then swaps
        /// sprites. Unmorphing in a pelican clears hue bypass and transformedObject at once and
        /// skips the swap; morphing first spawns the sound-on-world prefab with its local Y zeroed.
        /// </summary>
        private IEnumerator MorphIntoMummy(bool morph)
        {
            isMummy = morph;

            if (morph == false)
            {
                transformedObject.transform.parent.GetComponentInChildren<MorphMummyDataHandler>().animator.SetBool(MorphMummyDataHandler.MORPH_TO_MUMMY_STATE, false);

                if (isInPelican == true)
                {
                    this.playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();

                    yield break;
                }

                yield return new WaitForSeconds(0.05698162f);
                {
                    // section just shows normal stuff if we aren't in pelican mode
                    transformedObject.gameObject.SetActive(false);

                    spriteBodyRenderer.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();
                }
            }
            else
            {
                GameObject soundOnWorld = ContentDataManager.Instance.GetPrefab(ClassicConstants.SOUND_ON_WORLD);

                GameObject spell = Instantiate(soundOnWorld);

                Vector3 spellPos = spell.transform.localPosition;

                spell.transform.localPosition = new Vector3(spellPos.x, 0, spellPos.z);

                transformedObject.transform.parent.GetComponentInChildren<MorphMummyDataHandler>().animator.SetBool(MorphMummyDataHandler.MORPH_TO_MUMMY_STATE, true);

                yield return new WaitForSeconds(0.05698162f);
                {
                    spriteBodyRenderer.gameObject.SetActive(false);
                    transformedObject.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = true;
                    ResetPlayerCosmeticVisualityAndColor();

                    CheckTransformedVisibility();

                    // if the player isn't invisible
                    // show the self when morphed otherwise stay invisible
                    if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                        DisplayAs(PlayerShaderHandler.EShaderState.Normal);
                }
            }
        }
        /// <summary>
        /// Takes morph data from the first direct child with a DroneAbilityHandler rather than a
        /// sibling of transformedObject; the instant path runs only on this client, without an RPC.
        /// </summary>
        public void MorphDrone(bool droned, bool instant = false)
        {
            if (transformedObject == null)
                return;

            isDroned = droned;

            Objects.MorphData? _morphData = null;
            for (int i = 0; i < transform.childCount; ++i)
            {
                if (transform.GetChild(i).GetComponent<DroneAbilityHandler>() != null)
                {
                    _morphData = transform.GetChild(i).GetComponent<DroneAbilityHandler>().GGPlayerMorph;
                    break;
                }
            }

            if (_morphData != null)
                MorphData = _morphData.Value;

            if (instant == false)
            {
                StartCoroutine(MorphIntoDrone(droned));
            }
            else
            {
                DronePlayerInstant(droned);
            }
        }

        /// <summary>
        /// Also toggles a gooDrone child under a GGDronePlayer sibling when present; the sprite
        /// swap follows the same pattern as MummyPlayerInstant, skipped on unmorph inside a
        /// pelican.
        /// </summary>
        private void DronePlayerInstant(bool droned)
        {
            if (transformedObject == null)
                return;


            DroneAbilityHandler droneAbilityHandler = transformedObject.transform.parent.GetComponentInChildren<DroneAbilityHandler>();
            Transform hoverParent = null;

            Transform clone = transformedObject.transform.parent.Find("GGDronePlayer");

            if (clone != null)
            {
                hoverParent = clone.Find("gooDrone");
            }

            Objects.MorphData? _morphData = null;

            for (int i = 0; i < transform.childCount; ++i)
            {
                if (transform.GetChild(i).GetComponent<DroneAbilityHandler>() != null)
                {
                    _morphData = transform.GetChild(i).GetComponent<DroneAbilityHandler>().GGPlayerMorph;
                    break;
                }
            }

            // give backwards compatibility
            if (_morphData == null)
                MorphData = new MorphData();

            if (droned == false)
            {
                isDroned = false;

                if (isInPelican == false)
                {
                    // section just shows normal stuff if we arent in pelican mode
                    transformedObject.gameObject.SetActive(false);

                    spriteBodyRenderer.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();

                    if (hoverParent != null)
                        hoverParent.gameObject.SetActive(false);

                    // just pause normal occurence
                    if (spawnedPlayerHandler.enabled == true)
                        spawnedPlayerHandler.enabled = false;
                }
            }
            else
            {
                isDroned = true;


                spriteBodyRenderer.gameObject.SetActive(false);
                transformedObject.gameObject.SetActive(true);

                playerShader.MorphBypassHue = true;
                ResetPlayerCosmeticVisualityAndColor();

                CheckTransformedVisibility();

                // if the player isn't invisible
                // show the self when morphed otherwise stay invisible
                if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                    DisplayAs(PlayerShaderHandler.EShaderState.Normal);

                if (hoverParent != null)
                    hoverParent.gameObject.SetActive(true);

                if (spawnedPlayerHandler.enabled == false)
                {
                    spawnedPlayerHandler.enabled = true;
                }
            }
        }

        /// <summary>
        /// Animated drone variant with the same pelican shortcut and delay as the mummy coroutine,
        /// but no animator flag.
        /// </summary>
        private IEnumerator MorphIntoDrone(bool droned)
        {
            isDroned = droned;

            if (droned == false)
            {
                if (isInPelican == true)
                {
                    this.playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();

                    yield break;
                }

                yield return new WaitForSeconds(0.05698162f);
                {
                    // section just shows normal stuff if we aren't in pelican mode
                    transformedObject.gameObject.SetActive(false);

                    spriteBodyRenderer.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();
                }
            }
            else
            {
                GameObject soundOnWorld = ContentDataManager.Instance.GetPrefab(ClassicConstants.SOUND_ON_WORLD);

                GameObject spell = Instantiate(soundOnWorld);

                Vector3 spellPos = spell.transform.localPosition;

                spell.transform.localPosition = new Vector3(spellPos.x, 0, spellPos.z);

                yield return new WaitForSeconds(0.05698162f);
                {
                    spriteBodyRenderer.gameObject.SetActive(false);
                    transformedObject.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = true;
                    ResetPlayerCosmeticVisualityAndColor();

                    CheckTransformedVisibility();

                    // if the player isn't invisible
                    // show the self when morphed otherwise stay invisible
                    if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                        DisplayAs(PlayerShaderHandler.EShaderState.Normal);
                }
            }
        }
        /// <summary>
        /// Drops the transform anchor so MorphX methods return early until a new one is set.
        /// </summary>
        public void ResetTransformedObject()
        {
            this.transformedObject = null;
        }
        /// <summary>
        /// Reads data from a RabbitAbilityHandler beside transformedObject; GetChild(1) needs its
        /// parent to have at least two children. Dispatch matches MorphMummy, with
        /// RabbitTransformInstant as the RPC.
        /// </summary>
        public void MorphRabbit(bool _isRabbit, bool instant = false)
        {
            if (transformedObject == null)
                return;

            isRabbit = _isRabbit;

            Objects.MorphData? _morphData = null;

            if (transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>() != null)
                _morphData = transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().morphData;

            // dont tamper with another transform
            if (_morphData != null && instant == false && transformedObject.transform.parent.GetChild(1).gameObject.activeSelf == false)
                MorphData = _morphData.Value;

            if (instant == false)
            {
                if (IsLocal == false)
                    StartCoroutine(MorphIntoRabbit(_isRabbit));
                else
                    photonView.RPC("RabbitTransformInstant", RpcTarget.All, _isRabbit);
            }
            else
            {
                if (IsLocal == false)
                    RabbitTransformInstant(_isRabbit);
                else
                    photonView.RPC("RabbitTransformInstant", RpcTarget.All, _isRabbit);
            }
        }

        /// <summary>
        /// Unmorphing acts only when transformedObject is the sword-rabbit unmorph object: it stops
        /// running and, outside a pelican, clears animator flags, cleans up, destroys the parent
        /// after 1 s outside or 3 s inside, and restores the body. Morphing sets running and
        /// Morphed, then swaps sprites unless in a pelican.
        /// </summary>
        [PunRPC]
        private void RabbitTransformInstant(bool _isRabbit)
        {
            if (transformedObject == null)
                return;

            Objects.MorphData? _morphData = null;
            if (transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>() != null)
                _morphData = transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().morphData;

            // give backwards compatibility
            if (_morphData == null)
                MorphData = new MorphData();

            // variation from sword rabbit jump
            if (transformedObject.name == ClassicConstants.SWORD_RABBIT_UNMORPH && _isRabbit == false)
            {
                isRunning = false;

                if (isInPelican == false)
                {
                    // section just shows normal stuff if we arent in pelican mode
                    transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().animator.SetBool("Morphed", false);

                    transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().animator.SetBool("Jumping", false);

                    if (IsOutside == true)
                    {
                        transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().CleanUp(true);
                        Destroy(transformedObject.transform.parent.gameObject, 1f);
                    }
                    else
                    {
                        transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().CleanUp();
                        Destroy(transformedObject.transform.parent.gameObject, 3f);
                    }

                    playerShader.MorphBypassHue = false;

                    if (spriteBodyRenderer != null)
                        spriteBodyRenderer.gameObject.SetActive(true);

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();
                }
            }
            else if (_isRabbit == true)
            {
                isRunning = true;

                transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().animator.SetBool("Morphed", true);

                if (isInPelican == false)
                {
                    if (spriteBodyRenderer != null)
                        spriteBodyRenderer.gameObject.SetActive(false);

                    transformedObject.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = true;
                    ResetPlayerCosmeticVisualityAndColor();

                    CheckTransformedVisibility();

                    // if the player isn't invisible
                    // show the self when morphed otherwise stay invisible
                    if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                        DisplayAs(PlayerShaderHandler.EShaderState.Normal);
                }
            }
        }
        /// <summary>
        /// Animated variant; on unmorph the cleanup and delayed destroy run before the pelican
        /// check, so they happen inside a pelican too.
        /// </summary>
        private IEnumerator MorphIntoRabbit(bool _isRabbit)
        {
            isRabbit = _isRabbit;

            // variation from sword rabbit jump
            if (transformedObject.name == ClassicConstants.SWORD_RABBIT_UNMORPH && _isRabbit == false)
            {
                isRunning = false;

                transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().animator.SetBool("Morphed", false);

                transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().animator.SetBool("Jumping", false);


                if (IsOutside == true)
                {
                    transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().CleanUp(true);
                    Destroy(transformedObject.transform.parent.gameObject, 1f);
                }
                else
                {
                    transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().CleanUp();
                    Destroy(transformedObject.transform.parent.gameObject, 3f);
                }

                if (isInPelican == true)
                {
                    this.playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();

                    yield break;
                }

                yield return new WaitForSeconds(0.05698162f);
                {
                    spriteBodyRenderer.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    CheckTransformedVisibility();
                }
            }
            else if (_isRabbit == true)
            {
                GameObject soundOnWorld = ContentDataManager.Instance.GetPrefab(ClassicConstants.SOUND_ON_WORLD);

                GameObject spell = Instantiate(soundOnWorld);

                Vector3 spellPos = spell.transform.localPosition;

                spell.transform.localPosition = new Vector3(spellPos.x, 0, spellPos.z);

                isRunning = true;

                transformedObject.transform.parent.GetComponentInChildren<RabbitAbilityHandler>().animator.SetBool("Morphed", true);

                yield return new WaitForSeconds(0.05698162f);
                {
                    spriteBodyRenderer.gameObject.SetActive(false);

                    transformedObject.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = true;
                    ResetPlayerCosmeticVisualityAndColor();

                    CheckTransformedVisibility();

                    // if the player isn't invisible
                    // show the self when morphed otherwise stay invisible
                    if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                        DisplayAs(PlayerShaderHandler.EShaderState.Normal);
                }
            }
        }
        /// <summary>
        /// Reads data from a SwordRabbitJumpHandler beside transformedObject; dispatch matches
        /// MorphRabbit with CuckooTransformInstant as the RPC.
        /// </summary>
        public void MorphCuckoo(bool _isCuckoo, bool instant = false)
        {
            if (transformedObject == null)
                return;

            isCuckoo = _isCuckoo;

            Objects.MorphData? _morphData = null;
            if (transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>() != null)
                _morphData = transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().morphData;

            // dont tamper with another transform
            if (_morphData != null && instant == false && transformedObject.transform.parent.GetChild(1).gameObject.activeSelf == false)
                MorphData = _morphData.Value;

            if (instant == false)
            {
                if (IsLocal == false)
                    StartCoroutine(MorphIntoCuckoo(_isCuckoo));
                else
                    photonView.RPC("CuckooTransformInstant", RpcTarget.All, _isCuckoo);
            }
            else
            {
                if (IsLocal == false)
                    CuckooTransformInstant(_isCuckoo);
                else
                    photonView.RPC("CuckooTransformInstant", RpcTarget.All, _isCuckoo);
            }
        }

        /// <summary>
        /// Unmorphing shows one child effect chosen by object name: SilentUnMorph for the unmorph
        /// names, JumpScareUnMorph for the morph names, RegularMorph otherwise, the last two also
        /// starting unmorphAwait. Outside a pelican it cleans up and destroys the parent after 0.8
        /// s outside or 3 s inside. Morphing spawns the sound prefab, schedules the parent's
        /// destruction after 4 s, shows RegularMorph and swaps sprites.
        /// </summary>
        [PunRPC]
        private void CuckooTransformInstant(bool _isCuckoo)
        {
            if (transformedObject == null)
                return;

            Objects.MorphData? _morphData = null;
            if (transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>() != null)
                _morphData = transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().morphData;

            // give backwards compatibility
            if (_morphData == null)
                MorphData = new MorphData();

            if (_isCuckoo == false)
            {
                // the old silent unmorph
                if (transformedObject.name == ClassicConstants.SWORD_RABBIT_UNMORPH ||
                    transformedObject.name == ClassicConstants.SWORD_RABBIT_UNMORPH_2)
                {
                    isRunning = false;
                    transformedObject.transform.Find("SilentUnMorph").gameObject.SetActive(true);
                }
                // the new jumpscare unmorph
                else if (transformedObject.name == ClassicConstants.SWORD_RABBIT_MORPH ||
                    transformedObject.name == ClassicConstants.SWORD_RABBIT_MORPH_2)
                {
                    isRunning = false;
                    transformedObject.transform.Find("JumpScareUnMorph").gameObject.SetActive(true);

                    StartCoroutine(transformedObject.transform.parent.
                        GetComponentInChildren<SwordRabbitJumpHandler>().unmorphAwait());
                }
                // regular's morph
                else
                {
                    isRunning = false;
                    transformedObject.transform.Find("RegularMorph").gameObject.SetActive(true);

                    StartCoroutine(transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().unmorphAwait());
                }

                if (isInPelican == false)
                {
                    // section just shows normal stuff if we arent in pelican mode
                    transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().abilityHandler.animator.SetBool("Jumping", false);

                    if (IsOutside == true)
                    {
                        transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().abilityHandler.CleanUp(true);
                        Destroy(transformedObject.transform.parent.gameObject, 0.8f);
                    }
                    else
                    {
                        transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().abilityHandler.CleanUp();
                        Destroy(transformedObject.transform.parent.gameObject, 3f);
                    }

                    playerShader.MorphBypassHue = false;

                    if (spriteBodyRenderer != null)
                        spriteBodyRenderer.gameObject.SetActive(true);

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();
                }

                isCuckoo = false;
            }
            else
            {
                GameObject soundOnWorld = ContentDataManager.Instance.GetPrefab(ClassicConstants.SOUND_ON_WORLD);

                GameObject spell = Instantiate(soundOnWorld);

                Vector3 spellPos = spell.transform.localPosition;

                spell.transform.localPosition = new Vector3(spellPos.x, 0, spellPos.z);

                transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().abilityHandler.CleanUp();
                Destroy(transformedObject.transform.parent.gameObject, 4f);

                isRunning = true;
                transformedObject.transform.Find("RegularMorph").gameObject.SetActive(true);

                spriteBodyRenderer.gameObject.SetActive(false);
                transformedObject.gameObject.SetActive(true);

                playerShader.MorphBypassHue = true;
                ResetPlayerCosmeticVisualityAndColor();

                CheckTransformedVisibility();

                // if the player isn't invisible
                // show the self when morphed otherwise stay invisible
                if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                    DisplayAs(PlayerShaderHandler.EShaderState.Normal);

                isCuckoo = true;
            }
        }
        /// <summary>
        /// Animated variant; the pelican check comes after the child effect, and on unmorph the
        /// cleanup and destroy happen only after the delay.
        /// </summary>
        private IEnumerator MorphIntoCuckoo(bool _isCuckoo)
        {
            if (_isCuckoo == false)
            {
                // the old silent unmorph
                if (transformedObject.name == ClassicConstants.SWORD_RABBIT_UNMORPH ||
                    transformedObject.name == ClassicConstants.SWORD_RABBIT_UNMORPH_2)
                {
                    isRunning = false;
                    transformedObject.transform.Find("SilentUnMorph").gameObject.SetActive(true);
                }
                // the new jumpscare unmorph
                else if (transformedObject.name == ClassicConstants.SWORD_RABBIT_MORPH ||
                    transformedObject.name == ClassicConstants.SWORD_RABBIT_MORPH_2)
                {
                    isRunning = false;
                    transformedObject.transform.Find("JumpScareUnMorph").gameObject.SetActive(true);

                    StartCoroutine(transformedObject.transform.parent.
                        GetComponentInChildren<SwordRabbitJumpHandler>().unmorphAwait());
                }
                // regular's morph
                else
                {
                    isRunning = false;
                    transformedObject.transform.Find("RegularMorph").gameObject.SetActive(true);

                    StartCoroutine(transformedObject.transform.parent.
                        GetComponentInChildren<SwordRabbitJumpHandler>().unmorphAwait());
                }

                if (isInPelican == true)
                {
                    this.playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();

                    yield break;
                }

                yield return new WaitForSeconds(0.05698162f);
                {
                    if (IsOutside == true)
                    {
                        transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().abilityHandler.CleanUp(true);
                        Destroy(transformedObject.transform.parent.gameObject, 0.8f);
                    }
                    else
                    {
                        transformedObject.transform.parent.GetComponentInChildren<SwordRabbitJumpHandler>().abilityHandler.CleanUp();
                        Destroy(transformedObject.transform.parent.gameObject, 3f);
                    }

                    spriteBodyRenderer.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    CheckTransformedVisibility();
                }

                isCuckoo = false;
            }
            else
            {
                GameObject soundOnWorld = ContentDataManager.Instance.GetPrefab(ClassicConstants.SOUND_ON_WORLD);

                GameObject spell = Instantiate(soundOnWorld);

                Vector3 spellPos = spell.transform.localPosition;

                spell.transform.localPosition = new Vector3(spellPos.x, 0, spellPos.z);

                isRunning = true;

                transformedObject.transform.Find("RegularMorph").gameObject.SetActive(true);


                yield return new WaitForSeconds(0.05698162f);
                {
                    spriteBodyRenderer.gameObject.SetActive(false);

                    transformedObject.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = true;
                    ResetPlayerCosmeticVisualityAndColor();

                    CheckTransformedVisibility();

                    // if the player isn't invisible
                    // show the self when morphed otherwise stay invisible
                    if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                        DisplayAs(PlayerShaderHandler.EShaderState.Normal);
                }

                isCuckoo = true;
            }
        }

        #region Crow
        /// <summary>
        /// A local non-instant call applies the instant version directly without an RPC, and an
        /// instant call does nothing for the local entity.
        /// </summary>
        public void MorphCrow(bool morph, bool instant = false, bool generateFX = false, bool setOpaque = true,
            System.Action onEnd = null)
        {
            if (transformedObject == null)
                return;

            Objects.MorphData? _morphData = null;
            if (transformedObject.transform.parent.GetComponentInChildren<CrowMorphHandler>() != null)
                _morphData = transformedObject.transform.parent.GetComponentInChildren<CrowMorphHandler>().morphData;

            // dont tamper with another transform
            if (_morphData != null && instant == false && transformedObject.transform.parent.GetChild(1).gameObject.activeSelf == false)
                MorphData = _morphData.Value;

            if (instant == false)
            {
                if (IsLocal == false)
                    StartCoroutine(MorphIntoCrow(morph, generateFX, setOpaque, onEnd));
                else
                    MorphIntoCrowInstant(morph, generateFX, setOpaque, onEnd);
            }
            else
            {
                if (IsLocal == false)
                    MorphIntoCrowInstant(morph, generateFX, setOpaque, onEnd);
            }
        }

        /// <summary>
        /// Reuses the mummy flag and animator parameter for the crow, so isMummy follows morph
        /// here. Expects a CrowMorphHandler beside transformedObject, whose animator also plays
        /// UnMorph. While morphed the spawned handler sits at local x -0.14; unmorphing returns it
        /// to 0 when the handler is enabled.
        /// </summary>
        private void MorphIntoCrowInstant(bool morph, bool generateFX = false, bool setOpaque = true,
            System.Action onEnd = null)
        {
            if (transformedObject == null)
                return;

            CrowMorphHandler morphCrowHandler = transformedObject.transform.parent.GetComponentInChildren<CrowMorphHandler>();

            Objects.MorphData? _morphData = null;
            if (morphCrowHandler != null)
                _morphData = morphCrowHandler.morphData;

            // give backwards compatibility
            if (_morphData == null)
                MorphData = new MorphData();

            bool isInPelicanAndUnmorphing = isInPelican == true && morph == false;
            if (_morphData != null)
            {
                isInPelicanAndUnmorphing = isInPelican == true && _morphData.Value.morphCrow == false;
            }

            if (morph == false)
            {
                isMummy = false;

                morphCrowHandler.animator.SetBool(
                    MorphMummyDataHandler.MORPH_TO_MUMMY_STATE, false);

                if (isInPelicanAndUnmorphing == false)
                {
                    // section just shows normal stuff if we arent in pelican mode
                    transformedObject.gameObject.SetActive(false);

                    spriteBodyRenderer.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();

                    if (spawnedPlayerHandler.enabled == true)
                        spawnedPlayerHandler.transform.localPosition = new Vector3(0, 0, 0);

                    morphCrowHandler.animator.Play("UnMorph");
                }
            }
            else
            {
                isMummy = true;

                morphCrowHandler.animator.SetBool(MorphMummyDataHandler.MORPH_TO_MUMMY_STATE, true);

                spriteBodyRenderer.gameObject.SetActive(false);
                transformedObject.gameObject.SetActive(true);

                playerShader.MorphBypassHue = true;
                ResetPlayerCosmeticVisualityAndColor();

                CheckTransformedVisibility();

                // if the player isn't invisible
                // show the self when morphed otherwise stay invisible
                if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                    DisplayAs(PlayerShaderHandler.EShaderState.Normal);

                spawnedPlayerHandler.transform.localPosition = new Vector3(-0.14f, 0, 0);
            }
        }

        /// <summary>
        /// Waits 0.25 s rather than the shorter delay of the other morphs; onEnd runs only after a
        /// completed morph, never on unmorph.
        /// </summary>
        private IEnumerator MorphIntoCrow(bool morph, bool generateFX, bool setOpaque = true, System.Action onEnd = null)
        {
            isMummy = morph;

            if (morph == false)
            {
                transformedObject.transform.parent.GetComponentInChildren<
                    CrowMorphHandler>().animator.SetBool(MorphMummyDataHandler.MORPH_TO_MUMMY_STATE, false);

                if (isInPelican == true)
                {
                    this.playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();

                    yield break;
                }

                yield return new WaitForSeconds(0.25f);
                {
                    // section just shows normal stuff if we aren't in pelican mode
                    transformedObject.gameObject.SetActive(false);

                    spriteBodyRenderer.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = false;

                    transformedObject = null;

                    // check if transformed
                    CheckTransformedVisibility();
                }

                spawnedPlayerHandler.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                transformedObject.transform.parent.GetComponentInChildren<
                    CrowMorphHandler>().animator.SetBool(MorphMummyDataHandler.MORPH_TO_MUMMY_STATE, true);

                yield return new WaitForSeconds(0.25f);
                {
                    spriteBodyRenderer.gameObject.SetActive(false);
                    transformedObject.gameObject.SetActive(true);

                    playerShader.MorphBypassHue = true;
                    ResetPlayerCosmeticVisualityAndColor();

                    CheckTransformedVisibility();

                    // if the player isn't invisible
                    // show the self when morphed otherwise stay invisible
                    if (playerShader.CurrentState != PlayerShaderHandler.EShaderState.Invis)
                        DisplayAs(PlayerShaderHandler.EShaderState.Normal);
                }

                spawnedPlayerHandler.transform.localPosition = new Vector3(-0.14f, 0, 0);

                // trigger after crow is finished
                if (onEnd != null)
                    onEnd();
            }
        }
        #endregion
        /// <summary>
        /// Waits the given time, then destroys whatever attached effect is current at that moment.
        /// </summary>
        public IEnumerator DelayedDestroyAttachedEffect(float durationInSeconds)
        {
            yield return new WaitForSeconds(durationInSeconds);

            DestroyAttachedEffectObject();
        }
        #endregion

        #region Nightmode cosmetics
        /// <summary>
        /// Calls OffPrefabSetup on an attached hat first. Instant mode swaps at once; otherwise a
        /// coroutine plays the sound prefab, waits toggleDelay, reloads clothes and hat with the
        /// given ids, then swaps.
        /// </summary>
        public void SwapNightCosmetics(bool isNight, bool instant, string hatIndex, string bodyIndex,
            bool forceOpaque, float toggleDelay)
        {
            if (spriteBodyRenderer == null)
                spriteBodyRenderer = GetPlayerSpriteComponent(PlayerSpriteComponents.Body);

            if (spawnedPlayerHandler.CurrentAttachedHat != null)
                spawnedPlayerHandler.CurrentAttachedHat.OffPrefabSetup();

            if (instant == true)
            {
                SwapIntoNightCosmeticsInstant(isNight, hatIndex, bodyIndex, forceOpaque);
            }
            else
            {
                StartCoroutine(SwapIntoNightCosmetics(isNight, hatIndex, bodyIndex, toggleDelay));
            }
        }

        /// <summary>
        /// Night hides alive parts at opacity 0 and day shows them at 1; when setOpacity and
        /// forceOpaque are both true the opacity ends at 1 either way. Example: night with both
        /// flags true sets 0 and then 1.
        /// </summary>
        private void SwapIntoNightCosmeticsInstant(bool isNight, string hatIndex, string bodyIndex,
            bool setOpacity = true, bool forceOpaque = true)
        {
            if (isNight == true)
            {
                if (setOpacity == true)
                    SetOpacity(0);

                ToggleNonGhostVisibilityParts();
            }
            else
            {
                if (setOpacity == true)
                    SetOpacity(1);

                ToggleGhostVisibilityParts();
            }

            if (forceOpaque == true)
            {
                if (setOpacity == true)
                {
                    SetOpacity(1);
                }
            }
        }

        private IEnumerator SwapIntoNightCosmetics(bool swap, string hatIndex, string bodyIndex, float toggleDelay)
        {
            GameObject soundOnWorld = ContentDataManager.Instance.GetPrefab(ClassicConstants.SOUND_ON_WORLD);

            GameObject spell = Instantiate(soundOnWorld);

            Vector3 spellPos = spell.transform.localPosition;

            spell.transform.localPosition = new Vector3(spellPos.x, 0, spellPos.z);

            yield return new WaitForSeconds(toggleDelay);

            CheckClothesSprite(bodyIndex, true);
            CheckHatSprite(hatIndex, true);

            SwapIntoNightCosmeticsInstant(swap, hatIndex, bodyIndex, true, true);
        }
        #endregion

        #region Scene Effects
        /// <summary>
        /// Raven hides the body at opacity 0 with non-ghost parts off, and sets the raven sprite
        /// alpha to 0 outside a pelican or 1 inside; unmorph shows the body and sets the raven
        /// alpha to 0. A RavenAbilityHandler must be among the children.
        /// </summary>
        public void MorphRaven(bool morph)
        {
            isRaven = morph;

            if (isRaven == true)
            {
                SetOpacity(0);

                ToggleNonGhostVisibilityParts();

                var targetAlpha = isInPelican == false ? 0f : 1f;
                var ravenSpriteRenderer = GetComponentInChildren<
                    RavenAbilityHandler>().animator.GetComponentInChildren<SpriteRenderer>();

                if (ravenSpriteRenderer != null)
                {
                    var tempColor = ravenSpriteRenderer.color;

                    tempColor.a = targetAlpha;
                    ravenSpriteRenderer.color = tempColor;
                }
            }
            else
            {
                SetOpacity(1);

                ToggleGhostVisibilityParts();

                var ravenSpriteRenderer = GetComponentInChildren<
                    RavenAbilityHandler>().animator.GetComponentInChildren<SpriteRenderer>();

                if (ravenSpriteRenderer != null)
                {
                    var tempColor = ravenSpriteRenderer.color;

                    tempColor.a = 0;
                    ravenSpriteRenderer.color = tempColor;
                }
            }
        }
        #endregion

        #region Mediocre Method drivers
        /// <summary>
        /// Sets the shader state, then shows the bits renderer only for a PlayerController that has
        /// bits.
        /// </summary>
        public void DisplayAs(PlayerShaderHandler.EShaderState _state)
        {
            PlayerShader.DisplayAs(_state);

            if (this is PlayerController player)
                bitsSpriteRenderer.enabled = player.HasBits;
            else
                bitsSpriteRenderer.enabled = false;
        }
        #endregion Mediocre Method drivers

        #region Magic Mirror
        public void MagicMirror()
        {
            MakeInvisible();
        }

        public void UnMagicMirror()
        {
            StartCoroutine(UnMagicMirrorCoRoutine());
        }

        /// <summary>
        /// After HAT_MAGIC_TIME_IN_SEC, looks up this user's reference, which must exist, and if
        /// that entity is morphed with additionalProperties shows Normal, unmorphs it, clears its
        /// morph data and recentres its spawned handler. Offline it then destroys any attached hat.
        /// </summary>
        public IEnumerator UnMagicMirrorCoRoutine()
        {
            yield return new WaitForSeconds(CosmeticsHandler.HAT_MAGIC_TIME_IN_SEC);

            PlayableEntity player2Nullify = EntityReferences[UserID].Get();

            if (player2Nullify != null && player2Nullify.IsMorphed == true &&
                player2Nullify.MorphData.additionalProperties == true)
            {
                DisplayAs(PlayerShaderHandler.EShaderState.Normal);

                player2Nullify.UnMorph();
                player2Nullify.MorphData = new MorphData();

                player2Nullify.spawnedPlayerHandler.transform.localPosition = new Vector3(0, 0, 0);
            }

            // data removed, destroy the cast pointer, only for singleplayer
            if (PhotonNetwork.IsConnected == false)
            {
                if (spawnedPlayerHandler.CurrentAttachedHat != null)
                    Destroy(spawnedPlayerHandler.CurrentAttachedHat);
            }
        }
        #endregion

        #region Tag Traps
        /// <summary>
        /// With the special asset group present, resets both mirror hats' morph state to false and
        /// enables monkey mirror control on every winch in the scene.
        /// </summary>
        public void OnEnterTLCSafeZoneLocal()
        {
            // if there's a mirror below the local player's feet
            if (Extensions.IsAssetGroupSpecialNull() == false)
            {
                MagicMirrorSelfHandler mirrorHat =
                    AssetGroupSpecial.Instance.playerCommonGameObject.GetComponentInChildren<
                        MagicMirrorSelfHandler>(includeInactive: true);

                if (mirrorHat != null)
                {
                    mirrorHat.gameObject.GetComponent<Animator>().SetBool(MagicMirrorCastHandler.MORPH_STATE, false);
                }

                MonkeyMirrorSelfHandler monkeyMirrorHat = AssetGroupSpecial.Instance.playerCommonGameObject.GetComponentInChildren<MonkeyMirrorSelfHandler>(includeInactive: true);

                if (monkeyMirrorHat != null)
                {
                    monkeyMirrorHat.gameObject.GetComponent<Animator>().SetBool(MonkeyMirrorCastHandler.MORPH_STATE, false);
                }


                IEnumerable<WinchDataHandler> winches = FindObjectsOfType<WinchDataHandler>();

                foreach (var winch in winches)
                {
                    winch.ControlMonkeyMirror(true);
                }
            }
        }

        /// <summary>
        /// Same resets as entering, but disables monkey mirror control on every winch.
        /// </summary>
        public void OnExitTLCSafeZoneLocal()
        {
            // if there's a mirror below the local player's feet
            if (Extensions.IsAssetGroupSpecialNull() == false)
            {
                MagicMirrorSelfHandler mirrorHat =
                    AssetGroupSpecial.Instance.playerCommonGameObject.GetComponentInChildren<
                        MagicMirrorSelfHandler>(includeInactive: true);

                if (mirrorHat != null)
                {
                    mirrorHat.gameObject.GetComponent<Animator>().SetBool(MagicMirrorCastHandler.MORPH_STATE, false);
                }

                MonkeyMirrorSelfHandler monkeyMirrorHat = AssetGroupSpecial.Instance.playerCommonGameObject.GetComponentInChildren<MonkeyMirrorSelfHandler>(includeInactive: true);

                if (monkeyMirrorHat != null)
                {
                    monkeyMirrorHat.gameObject.GetComponent<Animator>().SetBool(MonkeyMirrorCastHandler.MORPH_STATE, false);
                }

                IEnumerable<WinchDataHandler> winches = FindObjectsOfType<WinchDataHandler>();

                foreach (var winch in winches)
                {
                    winch.ControlMonkeyMirror(false);
                }
            }
        }
        #endregion

        #region Attached Special Effects
        /// <summary>
        /// Only one attached effect at a time: returns false without creating anything when one
        /// exists. This overload spawns it unparented at the entity's position.
        /// </summary>
        public bool CreateAttachedEffectObject(GameObject _gameObject, bool _startEnabled = true)
        {
            if (attachedEffectObject != null)
                return false;

            attachedEffectObject = Instantiate(_gameObject, transform.position, Quaternion.identity);
            attachedEffectObject.SetActive(_startEnabled);

            return true;
        }
        /// <summary>
        /// Parents the effect under this entity; the position and rotation are first used as world
        /// values by Instantiate, then reapplied as local values after parenting.
        /// </summary>
        public bool CreateAttachedEffectObject(GameObject _gameObject, Vector3 _localPosition, Quaternion _localRotation)
        {
            if (attachedEffectObject != null)
                return false;

            attachedEffectObject = Instantiate(_gameObject, _localPosition, _localRotation);
            attachedEffectObject.transform.SetParent(transform);
            attachedEffectObject.transform.localPosition = _localPosition;
            attachedEffectObject.transform.localRotation = _localRotation;

            return true;
        }
        /// <summary>
        /// Parents under _parent with unit scale. As first sibling it starts rotated -90 degrees
        /// about Z, sits at local zero and keeps that rotation; otherwise it keeps the local
        /// position computed on reparenting with identity rotation.
        /// </summary>
        public bool CreateAttachedEffectObject(GameObject _gameObject, Transform _parent, bool isFirstSibling = false)
        {
            if (attachedEffectObject != null)
                return false;

            attachedEffectObject = Instantiate(_gameObject, _parent.position, isFirstSibling == true ? Quaternion.Euler(0, 0, -90) : Quaternion.identity);
            attachedEffectObject.transform.SetParent(_parent);

            Vector3 targetPos = isFirstSibling == false ? attachedEffectObject.transform.localPosition : Vector3.zero;

            attachedEffectObject.transform.localPosition = targetPos;
            attachedEffectObject.transform.localRotation = isFirstSibling == false ? Quaternion.identity : attachedEffectObject.transform.localRotation;
            attachedEffectObject.transform.localScale = Vector3.one;

            if (isFirstSibling == true)
            {
                attachedEffectObject.transform.SetAsFirstSibling();
            }

            return true;
        }

        /// <summary>
        /// The reference is cleared at once even with a delay, so a new effect can be created
        /// before the old one is gone.
        /// </summary>
        public void DestroyAttachedEffectObject(float duration = 0)
        {
            if (attachedEffectObject == null)
                return;

            Destroy(attachedEffectObject, duration);
            attachedEffectObject = null;
        }

        /// <summary>
        /// Spawns under the parent at local zero with unit scale and returns the instance.
        /// </summary>
        public GameObject SpawnPrefab(GameObject _gameObject, Transform _parent)
        {
            var prefab = Instantiate(_gameObject, _parent);

            var prefabTransform = prefab.transform;
            prefabTransform.localScale = Vector3.one;
            prefabTransform.localPosition = Vector3.zero;

            return prefab;
        }

        public void DestroyPrefab(GameObject _gameObject, float duration = 0)
        {
            Destroy(_gameObject, duration);
            _gameObject = null;
        }
        #endregion

        #region Proximity Trigger
        /// <summary>
        /// Does nothing without a visual, or when highlight cosmetics are off and the call is not
        /// forced. Activation sizes, rotates and places the visual at the trigger offset, 0.07
        /// forward in Z, with colour changed only when forced. Deactivation shrinks it to zero, and
        /// only a forced call also recolours and disables it.
        /// </summary>
        public void SetProximityTriggerVisualActive(bool active, Color triggerColor = default, bool forceActiveState = false)
        {
            if (proximityTriggerVisual == null || (Cosmetics.highlight == false && forceActiveState == false))
                return;

            if (active)
            {
                var radius = GetProximityTriggerRadius();
                proximityTriggerVisual.transform.localScale = new Vector3(radius, radius, 1.0f);
                proximityTriggerVisual.transform.rotation = transform.rotation;
                proximityTriggerVisual.transform.position = transform.position + new Vector3(proximityTrigger.offset.x, proximityTrigger.offset.y, 0.07f);

                if (forceActiveState == true)
                    proximityTriggerVisual.color = triggerColor;

                proximityTriggerVisual.gameObject.SetActive(true);
            }
            else
            {
                proximityTriggerVisual.transform.localScale = Vector3.zero;

                if (forceActiveState == true)
                {
                    proximityTriggerVisual.color = triggerColor;

                    proximityTriggerVisual.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// While a colour lerp runs and the visual has a HighlightPulseHandler, the radius goes to
        /// that handler and the transform is left untouched; otherwise the visual is sized and
        /// placed directly.
        /// </summary>
        public void SetProximityTriggerRadius(float radius)
        {
            proximityTrigger.radius = radius;

            if (proximityTriggerVisualCoroutine != null)
            {
                var highlightPulseHandler = proximityTriggerVisual.GetComponent<HighlightPulseHandler>();

                if (highlightPulseHandler != null)
                {
                    highlightPulseHandler.SetRadius(radius); return;
                }
            }

            proximityTriggerVisual.transform.localScale = new Vector3(radius, radius, 1.0f);
            proximityTriggerVisual.transform.rotation = transform.rotation;
            proximityTriggerVisual.transform.position = transform.position + new Vector3(proximityTrigger.offset.x, proximityTrigger.offset.y, 0.07f);
        }

        /// <summary>
        /// Only the local entity animates the visual colour, replacing any running lerp. For living
        /// entities the trigger is then enabled exactly when the visual is active in the hierarchy.
        /// </summary>
        public void SetProximityTriggerColor(Color newColor)
        {
            HighlightHandler highlightHandler = playerAnimator.GetAnimator().GetComponent<HighlightHandler>();

            if (highlightHandler != null && Extensions.IsAssetGroupSpecialNull() == false)
            {
                highlightHandler.SetHighlightColor(newColor);
            }

            if (proximityTriggerVisual == null || proximityTrigger == null)
                return;

            if (IsLocal == true)
            {
                if (proximityTriggerVisualCoroutine != null)
                {
                    StopCoroutine(proximityTriggerVisualCoroutine);
                    proximityTriggerVisualCoroutine = null;
                }

                proximityTriggerVisualCoroutine = StartCoroutine(LerpTriggerColor(newColor));
            }

            if (IsGhost == false)
            {
                proximityTrigger.enabled = proximityTriggerVisual.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Eases the colour toward the target each frame at ProximityTriggerTintSpeed times
        /// deltaTime. A target alpha of 0 is replaced by the current alpha and the snap check then
        /// uses alpha 1; once alpha rounded to five places matches, the colour snaps to the target
        /// and the loop ends, clearing the field.
        /// </summary>
        private IEnumerator LerpTriggerColor(Color newColor)
        {
            var colorAlpha = newColor.a;

            if (colorAlpha == 0)
            {
                newColor.a = proximityTriggerVisual.color.a;
                colorAlpha = 1f;
            }

            while (proximityTriggerVisual.color != newColor)
            {
                if (proximityTriggerVisual.color != newColor)
                    proximityTriggerVisual.color = Color.Lerp(proximityTriggerVisual.color, newColor,
                        ClassicConstants.ProximityTriggerTintSpeed * Time.deltaTime);

                if (Math.Round((double)proximityTriggerVisual.color.a, 5) == Math.Round(colorAlpha, 5))
                    proximityTriggerVisual.color = newColor;

                yield return null;
            }

            proximityTriggerVisualCoroutine = null;
        }

        /// <summary>
        /// Zero when there is no trigger.
        /// </summary>
        public float GetProximityTriggerRadius()
        {
            return proximityTrigger != null ? proximityTrigger.radius : 0f;
        }
        #endregion

        /// <summary>
        /// Direction of the contact normal as seen from the contact point.
        /// </summary>
        public static FacingDirection GetFacingDirection(ContactPoint2D point, bool eightPoints)
        {
            return GetFacingDirection(point.point, point.point + point.normal, eightPoints);
        }

        public static FacingDirection GetFacingDirection(Vector2 from, Vector2 to, bool eightPoints)
        {
            return GetFacingDirectionFromVector((to - from).normalized, eightPoints);
        }

        /// <summary>
        /// Rounds each component first, so (0.6, 0.4) becomes (1, 0). Eight-point mode returns the
        /// value from 1 to 8 whose vector lies nearest, keeping the first on ties. Four-point mode
        /// gives Right or Left when |x| &gt; |y|, else Up or Down; (0, 0) gives Down.
        /// </summary>
        private static FacingDirection GetFacingDirectionFromVector(Vector2 direction, bool eightPoints)
        {
            var normalizedVector = new Vector2(Mathf.Round(direction.x), Mathf.Round(direction.y));

            // Default to None
            FacingDirection closestWallDir = FacingDirection.None;

            if (eightPoints == true)
            {
                float closestValue = Mathf.Infinity;

                // Picks the direction whose unit vector lies nearest to the rounded vector, so
                // opposite directions never score the same.
                for (int i = 1; i <= 8; i++)
                {
                    var currentWallDir = (FacingDirection)i;
                    var currentWallDirVector = Utilities.Helpers.FacingDirectionToVector(currentWallDir);
                    float curValue = Vector3.Distance(Vector3.Normalize(currentWallDirVector), Vector3.Normalize(normalizedVector));

                    if (curValue < closestValue)
                    {
                        closestValue = curValue;
                        closestWallDir = currentWallDir;
                    }
                }

                return closestWallDir;
            }
            else
            {
                // x and y normalized
                if (Mathf.Abs(normalizedVector.x) > Mathf.Abs(normalizedVector.y))
                {
                    // Right or Left
                    closestWallDir = normalizedVector.x == 1.0f ? FacingDirection.Right : FacingDirection.Left;
                }
                else
                {
                    // Up or Down
                    closestWallDir = normalizedVector.y == 1.0f ? FacingDirection.Up : FacingDirection.Down;
                }
            }

            return closestWallDir;
        }

        /// <summary>
        /// An entry stored as null still returns true, with a null entity.
        /// </summary>
        public static bool TryGetEntity(string userId, out PlayableEntity entity)
        {
            if (PlayableEntities.TryGetValue(userId, out entity) == true)
            {
                return true;
            }

            entity = null;
            return false;
        }

        /// <summary>
        /// Returns the EntityReference (network-passable reference) of this PlayableEntity.
        /// </summary>
        /// <returns></returns>
        public EntityReference GetEntityReference()
        {
            if (EntityReferences.TryGetValue(UserID, out EntityReference entity) == true)
            {
                return entity;
            }

            return null;
        }

        /// <summary>
        /// Unlike the overload above, a null entry returns false; a present entity may still
        /// produce a null reference.
        /// </summary>
        public static bool TryGetEntity(string userId, out EntityReference entity)
        {
            PlayableEntity playableEntity;

            if (PlayableEntities.TryGetValue(userId, out playableEntity) == true)
            {
                if (playableEntity == null)
                {
                    entity = null;
                    return false;
                }

                entity = playableEntity.GetEntityReference();
                return true;
            }

            entity = null;
            return false;
        }

        /// <summary>
        /// PlayableEntitiesAtStart must be assigned before this is called.
        /// </summary>
        public static bool TryGetStartEntity(string id, out PlayableEntityInfo playerState)
        {
            if (PlayableEntitiesAtStart.TryGetValue(id,
                out PlayableEntityInfo entityControllerBase) == true)
            {
                playerState = entityControllerBase;
                return true;
            }

            playerState = null;
            return false;
        }

        /// <summary>
        /// Unless the local entity is in a vent, hides it, moves it through the confine collider,
        /// optionally updates its room, shows it again and prunes visible vents. ToList copies the
        /// set first because RemoveVisibleVents changes it during the loop.
        /// </summary>
        public virtual void TeleportTo(Vector2 _position, bool _updateRoom = true)
        {
            RoomLightingHandlerSpecialized.ShouldAdjust = true;

            // Hide everything while teleporting then show it.
            bool localPlayerInVacuum = IsLocal == true && EntityRoomHandler.isLocalPlayerInVent == true;

            if (localPlayerInVacuum == false)
            {
                SetInvisible(true);
            }

            confineCollider.Teleport(_position);

            if (_updateRoom == true)
                EntityRoomHandler.EntityRoomEventHandler(this, _position);

            if (localPlayerInVacuum == false)
            {
                SetInvisible(false);

                foreach (var visibleVent in visibleVents.ToList())
                {
                    if (visibleVent.CheckIfInside(this) == false)
                        RemoveVisibleVents(visibleVent);
                }
            }
        }

        /// <summary>
        /// Looks the entity up by user id and applies role-specific reveal handling; unknown ids
        /// and null entries do nothing. Each branch casts PlayerRole to that role's controller
        /// type, so the entity's role must match the role passed.
        /// </summary>
        public static void RevealRole(string userId, RoleType role)
        {
            if (PlayableEntities.TryGetValue(userId, out var playableEntity) == true)
            {
                if (playableEntity == null)
                {
                    // reveal role for someone who is no longer entitled
                    return;
                }

                // Alien: marks not revealed, deactivates the ability, restores local visibility,
                // shows the Alien shader to itself and Normal to others, and picks the name effect
                // by HasBeenRevealed.
                if (role == RoleType.Alien)
                {
                    var alienController = (AlienController)playableEntity.PlayerRole;

                    alienController.IsRevealed = false;

                    var thisPlayer = playableEntity;

                    alienController.Ability.DeactivateAbility();

                    if (thisPlayer.IsMorphed == true && thisPlayer.MorphData.CanDisplay(PlayerShaderHandler.EShaderState.Invisalien) == true)
                    {
                        if (thisPlayer.IsLocal == true)
                            thisPlayer.MakeVisible();
                    }
                    else
                    {
                        if (thisPlayer.IsLocal == true)
                        {
                            thisPlayer.SetLayerForPlayerSprites(false);
                            thisPlayer.SetOpacity(1);
                        }
                    }

                    thisPlayer.DisplayAs(thisPlayer.IsLocal ?
                        PlayerShaderHandler.EShaderState.Alien : PlayerShaderHandler.EShaderState.Normal);

                    thisPlayer.PlayerName.ToggleEffectsDisplayType(
                        thisPlayer.HasBeenRevealed == true ? NameEffects.NameDisplayType.Alien : NameEffects.NameDisplayType.AlienMuted);
                }
                else if (role == RoleType.Scientist)
                {
                    // Scientist: marks revealed, turns off seeing invisible, deactivates the
                    // ability and, when a mediascan node exists, tints matching room panels a
                    // translucent blue.
                    ScientistController scientistController =
                        (ScientistController)playableEntity.PlayerRole;

                    scientistController.IsRevealed = true;
                    scientistController.SeeInvisible = false;

                    playableEntity.DeactivateAbility();

                    // tell all entities in the room the scientist is revealed
                    var mediascan = Node.Read("mediascan");

                    // mediascan's Item1 is compared with each handler's room name below.
                    if (mediascan != null)
                    {
                        EntityRoomHandler[] EntityRoomHandlers = FindObjectsOfType<EntityRoomHandler>();

                        for (int i = 0; i < EntityRoomHandlers.Length; i++)
                        {
                            EntityRoomHandler arrowCurBobHandler = EntityRoomHandlers[i].GetComponent<EntityRoomHandler>();

                            if (arrowCurBobHandler == null) continue;

                            string miscName = ClassicConstants.MISCELLANEOUS_TAG;
                            bool tag = false;

                            // Outside Multiplayer, handlers tagged miscellaneous also qualify when
                            // the revealed player is in the Basement.
                            if (GameManager.Instance is Multiplayer == false && arrowCurBobHandler.HasTag(miscName) == true)
                            {
                                tag = true;
                            }

                            var player = EntityHandler.FindPlayer(userId).Get();

                            var localPlayer = Instance.GetPlayerController();

                            bool sameRoom = player != null && player.CurrentMapDimension == EMapDimension.Basement;
                            bool localPlayerHandling = localPlayer != null && localPlayer.CurrentMapDimension == EMapDimension.Default;
                            Log.Print("sameroom is " + sameRoom);
                            Log.Print("localPlayerHandling is " + localPlayerHandling);

                            // Tinted when the handler's room matches the scan room, or the tag and
                            // Basement rule holds, and the local player is not in the Default
                            // dimension.
                            if ((arrowCurBobHandler.currentRoomName == mediascan.Item1 || (sameRoom == true && tag == true)) && localPlayerHandling == false)
                            {
                                SlidingPanel panelToAnimate = arrowCurBobHandler.slidingPanel;

                                if (panelToAnimate != null)
                                {
                                    Color colorToReveal = new Color(0, 166 / 255f, 255 / 255f, 0.25f);

                                    // The panel image is recoloured directly only when no
                                    // animation runs or it is at loop 0; the loop colour is always
                                    // updated.
                                    if (arrowCurBobHandler.imagePreviewPanelEntity.isInAnimation == false || arrowCurBobHandler.imagePreviewPanelEntity.loopIndex == 0)
                                    {
                                        panelToAnimate.GetComponent<Image>().color = colorToReveal;
                                    }

                                    arrowCurBobHandler.imagePreviewPanelEntity.ChangeColorLoopProperty(colorToReveal);
                                }
                            }
                        }
                    }
                }
                else if (role == RoleType.Unspeakable)
                {
                    // Unspeakable: marks not revealed, deactivates the ability, sets shader and
                    // name effect like the alien branch, and tints red the panel whose room equals
                    // the player's currentRoom_Driver, skipping drone-room tiles other than
                    // droneppl10. EntityReferences must hold this user id, as the lookup indexes
                    // it directly.
                    UnspeakableController unspeakableController =
                        (UnspeakableController)playableEntity.PlayerRole;

                    unspeakableController.IsRevealed = false;
                    playableEntity.DeactivateAbility();

                    playableEntity.DisplayAs((playableEntity.IsLocal == true) ?
                        PlayerShaderHandler.EShaderState.Unspeakable : PlayerShaderHandler.EShaderState.Normal);

                    playableEntity.PlayerName.ToggleEffectsDisplayType(playableEntity.HasBeenRevealed == true ?
                        NameEffects.NameDisplayType.Unspeakable : NameEffects.NameDisplayType.UnspeakableMuted);

                    // sliding panel of all unspeakables reverts back as it was when not activated
                    EntityRoomHandler[] packedEntityArrowCurBobHandlers = FindObjectsOfType<EntityRoomHandler>();

                    for (int i = 0; i < packedEntityArrowCurBobHandlers.Length; i++)
                    {
                        EntityRoomHandler arrowCurBobHandler = packedEntityArrowCurBobHandlers[i].GetComponent<EntityRoomHandler>();

                        if (arrowCurBobHandler == null)
                            continue;

                        // check if drone's mural is behind them
                        if (arrowCurBobHandler.HasTag(ClassicConstants.DRONEROOM_TILE_TAG) &&
                        arrowCurBobHandler.currentRoomName != "droneppl10")
                            continue;

                        // Entity references are looked up by the user id here.
                        PlayableEntity player = EntityReferences[userId].Get();

                        Log.Print("sameroom is " + (arrowCurBobHandler.currentRoomName == player.currentRoom_Driver));

                        if (arrowCurBobHandler.currentRoomName == player.currentRoom_Driver)
                        {
                            Log.Print("hey this is me! " + PlayerController.instance.currentRoom_Driver);

                            SlidingPanel panelToAnimate = arrowCurBobHandler.slidingPanel;

                            if (panelToAnimate != null)
                            {
                                Color colorToReveal = new Color(154 / 255f, 0, 0, 0.25f);

                                if (arrowCurBobHandler.imagePreviewPanelEntity.isInAnimation == false ||
                                    arrowCurBobHandler.imagePreviewPanelEntity.loopIndex == 0)
                                {
                                    panelToAnimate.GetComponent<Image>().color = colorToReveal;
                                }

                                arrowCurBobHandler.imagePreviewPanelEntity.ChangeColorLoopProperty(colorToReveal);
                            }
                        }
                    }
                }
                else if (role == RoleType.Reliable)
                {
                    // Reliable: only clears the revealed flag.
                    ClassRegularoleController classRegularoleController =
                        (ClassRegularoleController)playableEntity.PlayerRole;

                    classRegularoleController.IsRevealed = false;
                }
            }
        }

        /// <summary>
        /// Compatible when any roomPossibilities entry lists either room, either room's own entry
        /// lists the other, or the rooms are equal while entries exist; failing that, when both are
        /// police-station teleport rooms; then in Classic when player 1's puzzle room has no
        /// password wall; finally whenever Instance is a GameManagementController. Example: entries
        /// {A: [B]} with rooms B and Z give true, since B is listed.
        /// </summary>
        public static bool CheckPlayerInteractionRoomCompatibility(string player1Room, string player2Room)
        {
            bool compatible = false;

            // has keys in common?
            foreach (var key in RoomLightingHandlerSpecialized.roomPossibilities.Keys)
            {
                bool key1HasValue1 = RoomLightingHandlerSpecialized.roomPossibilities[key].Contains(player1Room);
                bool key1HasValue2 = RoomLightingHandlerSpecialized.roomPossibilities[key].Contains(player2Room);
                bool key2HasValue1 = RoomLightingHandlerSpecialized.roomPossibilities.Keys.Contains(player1Room) &&
                    RoomLightingHandlerSpecialized.roomPossibilities[player1Room]
                    .Contains(player2Room);
                bool key2HasValue2 = RoomLightingHandlerSpecialized.roomPossibilities.Keys.Contains(player2Room) &&
                    RoomLightingHandlerSpecialized.roomPossibilities[player2Room]
                    .Contains(player1Room);

                if (key1HasValue1 == false && key1HasValue2 == false &&
                    key2HasValue1 == false && key2HasValue2 == false &&
                    player1Room.Equals(player2Room) == false)
                    continue;

                compatible = true;
                break;
            }

            if (compatible == false)
            {
                // special prerequisite for jail if transports are on
                foreach (var transport1 in RoomsManager.Instance.PoliceStationTeleport)
                {
                    foreach (var transport2 in RoomsManager.Instance.PoliceStationTeleport)
                    {
                        bool key1HasValue1 = transport1.Equals(player1Room);
                        bool key1HasValue2 = transport2.Equals(player2Room);
                        bool key2HasValue1 = transport2.Equals(player1Room);
                        bool key2HasValue2 = transport1.Equals(player2Room);

                        if (player1Room.Equals(player2Room) == true ||
                            key1HasValue1 == true && key1HasValue2 == true ||
                            key2HasValue1 == true && key2HasValue2 == true)
                        {
                            compatible = true;
                            break;
                        }
                    }

                    if (compatible == false)
                    {
                        continue;
                    }
                    break;
                }
            }

            if (compatible == false)
            {
                if (Singleton.Exists<Classic>())
                {
                    if (ContentDataManager.Instance.GetLevelManager() is Classic &&
                        RoomsManager.Instance.TryGetRoomByName(Classic.GetPuzzleRoomPlayer1().name, out var room) == true)
                    {
                        compatible = room.PasswordWall == null;
                    }
                }
            }

            // the game management entity is always compatible
            if (compatible == false)
            {
                if (Instance is GameManagementController)
                    compatible = true;
            }

            return compatible;
        }

        /// <summary>
        /// Returns the position, an offset point and tangentPosition, which equals the position;
        /// the distance test therefore yields 0, so the offset point is half a tile left and 0.5
        /// below.
        /// </summary>
        public override Vector2[] GetVisibilityOnScreenPoints()
        {
            var tangentPosition = (Vector2)transform.position;

            var points = new Vector2[3];

            points[0] = transform.position;

            // If in the height of the character point to upright, else point downwards
            if (Vector2.Distance(transform.position, tangentPosition) > 0.2f)
            {
                points[1] = (transform.position + new Vector3(Constants.TILE_SIZE / 2.0f, 0.5f, 0));
            }
            else
            {
                points[1] = (transform.position - new Vector3(Constants.TILE_SIZE / 2.0f, 0.5f, 0));
            }

            points[2] = tangentPosition;

            return points;
        }

        /// <summary>
        /// Shows every remote ghost; the local entity is left unchanged.
        /// </summary>
        public static void ToggleGhostPlayersVisible()
        {
            foreach (PlayableEntity player in PlayableEntities.Values)
            {
                if (player.IsGhost == false)
                    continue;

                // ignore the self-toggle if its a ghost
                if (player.IsLocal == true)
                    continue;

                player.MakeVisible();
            }
        }

        /// <summary>
        /// Hides every remote ghost; the local entity is left unchanged.
        /// </summary>
        public static void ToggleGhostPlayersInvisible()
        {
            foreach (PlayableEntity player in PlayableEntities.Values)
            {
                if (player.IsGhost == false)
                    continue;

                // ignore the self-toggle if its a ghost
                if (player.IsLocal == true)
                    continue;

                player.MakeInvisible();
            }
        }

        /// <summary>
        /// Shows every remote living entity; the local entity is left unchanged.
        /// </summary>
        public static void ToggleNonGhostPlayersVisible()
        {
            foreach (PlayableEntity player in PlayableEntities.Values)
            {
                if (player.IsGhost == true)
                    continue;

                // ignore the self-toggle if they're a ghost
                if (player.IsLocal == true)
                    continue;

                player.MakeVisible();
            }
        }
    }
}
