using System;
using APIs.DragAndDrop;
using APIs.Photon;
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects;
using Objects.Shared;
using Photon.Pun;
using Prefabs.UI;
using Prefabs.UI.Task_Panels;
using Prefabs.UI.Task_Panels.Godzilla;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Managers.GameManagers
{
	public class GodzillaManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithFeatures, IMapWithSabotages, IMapHasRoofs, IMapHasSimpleRoofs, IMapHasDoors
	{
		public static bool HasInstance
		{
			get
			{
				return false;
			}
		}

		public static GodzillaManager Instance
		{
			get
			{
				return null;
			}
		}

		public void Litter_CreateLitter(int[] spawnLocations, int[] prefabs)
		{
		}

		public void Litter_CreateLitter(int litterPositionIndex, int litterPrefabIndex)
		{
		}

		public void Litter_DisableLitterInPosition(int positionIndex)
		{
		}

		public void Litter_DestroyLitterInPosition(int positionIndex)
		{
		}

		private void Litter_Clear()
		{
		}

		public int GetNumberOfLitterPrefabs()
		{
			return 0;
		}

		public int GetNumberOfLitterPositions()
		{
			return 0;
		}

		public void OnMapLoad()
		{
		}

		public void OnMapUnload()
		{
		}

		public void OnMapStart()
		{
		}

		public void OnMapStop()
		{
		}

		public void OnRoundStart(bool _isFirstRound)
		{
		}

		public void OnRoundStop()
		{
		}

		protected override void Update()
		{
		}

		protected override void FixedUpdate()
		{
		}

		public void OnMeetingStart()
		{
		}

		public void OnMeetingStop()
		{
		}

		public void OnLocalTaskAssign(GameTask taskId)
		{
		}

		public bool IsTaskAssignable(string taskId)
		{
			return default(bool);
		}

		public void OnLocalTaskCompleted(string taskId)
		{
		}

		public void OnSabotageStart(string _sabotageId)
		{
		}

		public void OnSabotageStop(string _sabotageId)
		{
		}

		public void OnReconnectGame(ReconnectionData _data)
		{
		}

		public void OnReconnectLocalPlayer(ReconnectionData _data)
		{
		}

		public void OnReconnectOtherPlayers(ReconnectionData _data)
		{
		}

		public void OnPlayerJoin(PlayableEntity _joiner)
		{
		}

		public void OnPlayerQuit(PlayableEntity _leaver)
		{
		}

		public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
		{
		}

		public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
		{
		}

		public void OnMapEventReceive(object[] _eventData)
		{
		}

		public override void ClosePanels(bool closeAgainAfterASecond)
		{
		}

		public void StopAllIntercoms()
		{
		}

		public override void MapSpecificRoomSoundRulesOverride(ref RoomSoundRules _roomSoundRules)
		{
		}

		protected override int[] MapSpecificFootstepConditions()
		{
			return null;
		}

		public override void ResetPlayerAudioMixerGroup(PlayableEntity player, bool forceReset = false)
		{
		}

		public bool CanLocalPlayerSeePlayerInPassageway(PlayableEntity localPlayer, PlayableEntity player)
		{
			return default(bool);
		}

		public bool CanLocalPlayerSeePlayerInPassageway(string currentRoom, string localPlayerRoom)
		{
			return default(bool);
		}

		public bool IsPlayerInPassageWay(string currentRoom)
		{
			return default(bool);
		}

		public void ResetBuildings()
		{
		}

		public void ResetRubbleBuildings()
		{
		}

		public void ResetAllCarAnimators()
		{
		}

		public void DestroyBuilding(int targetBuildingIndex, GodzillaDestroyedBuildingType destroyedType, bool instant)
		{
		}

		public void SpawnRubble(int buildingIndex)
		{
		}

		public void OnDestructionComplete()
		{
		}

		private void AdjustRubbleInteractablePosition(int buildingIndex, GodzillaDestroyedBuildingType destroyedBuildingType)
		{
		}

		public void SetGodzillaWarning(int buildingIndex, float _startTime)
		{
		}

		public float GetGodzillaWarningTime()
		{
			return 0f;
		}

		public int GetBuildingFromRoomName(string roomName)
		{
			return 0;
		}

		public TargetBuilding[] GetTargetBuildings()
		{
			return null;
		}

		public bool IsBuildingDestroyed(int buildingIndex)
		{
			return default(bool);
		}

		public GodzillaBuildingInfo[] GetAllBuildingInfo()
		{
			return null;
		}

		public void Hawk_InitAtomicBreath(PlayableEntity player)
		{
		}

		public void Hawk_DestroyAtomicBreath(string playerId)
		{
		}

		public void Hawk_StartAtomicBreath(string playerId)
		{
		}

		public void Hawk_StopAtomicBreath(string playerId)
		{
		}

		private void UpdateAtomicBreath()
		{
		}

		private float CalculateAtomicBreathPlayerTargetAngle()
		{
			return 0f;
		}

		public void Hawk_ShowGodzillaWarning(int buildingIndex)
		{
		}

		public void Hawk_HideGodzillaWarning()
		{
		}

		public MapFeature[] GetMapFeatures()
		{
			return null;
		}

		public void FeatureEnable(EMapFeature _feature)
		{
		}

		public void FeatureDisable(EMapFeature _feature)
		{
		}

		public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
		{
		}

		public BodyHandler GetSplatterCorpsePrefab()
		{
			return null;
		}

		public RoofHandler GetRoofs()
		{
			return null;
		}

		public SimpleRoofHandler GetSimpleRoofs()
		{
			return null;
		}

		public GodzillaMapFeature GetGodzillaMapFeature()
		{
			return null;
		}

		public ESoundSFX GetMeetingSound()
		{
			return default(ESoundSFX);
		}

		public ESoundSFX GetMeetingRecordScratchSound()
		{
			return default(ESoundSFX);
		}

		public ESoundSFX GetMeetingVotedSound()
		{
			return default(ESoundSFX);
		}

		public override ESoundSFX GetTaskCompleteSound()
		{
			return default(ESoundSFX);
		}

		public override ESoundSFX GetTaskFailSound()
		{
			return default(ESoundSFX);
		}

		public override ESoundSFX GetEjectionTextSound()
		{
			return default(ESoundSFX);
		}

		public override ESoundSFX GetEmergencyMeetingSound()
		{
			return default(ESoundSFX);
		}

		public override ESoundSFX GetEmergencySoundLoop()
		{
			return default(ESoundSFX);
		}

		public override ESoundSFX GetLightsOnSound()
		{
			return default(ESoundSFX);
		}

		public override ESoundSFX GetLightsOffSound()
		{
			return default(ESoundSFX);
		}

		public ESoundSFX GetDoorOpenSound()
		{
			return default(ESoundSFX);
		}

		public ESoundSFX GetDoorCloseSound()
		{
			return default(ESoundSFX);
		}

		public GodzillaManager()
		{
		}

		/// <summary>
		/// Public so other code can match rubble tasks by this id; changing the string breaks any
		/// task data that uses it.
		/// </summary>
		public const string RUBBLE_TASK_ID = "rubble";

		private const string SINKHOLE_TASK_ID = "sinkhole";

		/// <summary>
		/// Rotation speed of the breath effect, used together with the sensitivity and scale
		/// constants below to move and size the beam.
		/// </summary>
		private const float ATOMIC_BREATH_ROTATION_SPEED = 120f;

		private const float ATOMIC_BREATH_ROTATION_SENSITIVITY = 3f;

		private const float ATOMIC_BREATH_SCALE_SPEED = 7f;

		private const float ATOMIC_BREATH_SOUND_LOOP_DELAY = 1f;

		/// <summary>
		/// The beam's width is scaled by 4; for example, a base width of 0.5 becomes 2.
		/// </summary>
		private const float ATOMIC_BREATH_WIDTH_MULTIPLIER = 4f;

		/// <summary>
		/// Animator parameter names are matched by exact string, so this must equal the parameter
		/// name in the destruction animator's controller, or the value is silently not set.
		/// </summary>
		private const string DESTRUCTION_ANIMATOR_TARGET_BUILDING_ID = "TargetBuildingId";

		/// <summary>
		/// Same rule as above: the name must match the controller's bool parameter exactly, case
		/// included.
		/// </summary>
		private const string DESTRUCTION_ANIMATOR_DESTROYING_BOOL_ID = "isDestroying";

		/// <summary>
		/// -1 is never a valid index into targetBuildings, so it can mark "no building targeted"
		/// without clashing with a real building.
		/// </summary>
		public const int BLANK_BUILDING_TARGET_ID = -1;

		/// <summary>
		/// The car headlight animators are started 6 seconds apart rather than all at once.
		/// </summary>
		private const float CAR_ANIMATOR_STAGGER_TIME = 6f;

		private const byte CAR_ANIMATOR_CHANCE_TO_TURN_ON = 30;

		/// <summary>
		/// readonly fixes the array reference but not its elements.
		/// </summary>
		private readonly int[] DESTROYED_BUILDING_FOOTSTEP_RANGE;

		private readonly GodzillaConnectRooms[] connectedRooms;

		/// <summary>
		/// readonly only fixes the array reference. The room names inside it can still be changed
		/// by any caller, because the field is public.
		/// </summary>
		public readonly string[] fireRoomNames;

		private GodzillaEvents eventsModule;

		[SerializeField]
		[Separator("Prefabs", true)]
		private BodyHandler corpseSplatterPrefab;

		[SerializeField]
		[Separator("Map Handlers", true)]
		private RoofHandler roofHandler;

		[SerializeField]
		private SimpleRoofHandler simpleRoofHandler;

		[SerializeField]
		private GodzillaMapFeature godzillaMapFeature;

		/// <summary>
		/// Public constant id for the litter task; it must stay identical to the id used where the
		/// task is defined.
		/// </summary>
		[Separator("Sabotages", true)]
		public const string LITTER_TASK_ID = "G_CleanUpLitter";

		/// <summary>
		/// Prefab indexes passed to Litter_CreateLitter select from this array, so valid values run
		/// from 0 to its length minus 1.
		/// </summary>
		[SerializeField]
		private LitterPickup[] litterPrefabs;

		/// <summary>
		/// Each spawn Transform is one litter position. GetNumberOfLitterPositions and the position
		/// indexes in the Litter_ methods refer to this array.
		/// </summary>
		[SerializeField]
		private Transform[] litterSpawns;

		[SerializeField]
		[Separator("Destruction", true)]
		private Animator buildingDestructionAnimator;

		[SerializeField]
		private AudioSource explosionAudioSource;

		[SerializeField]
		private AudioClip[] explosionAudioClips;

		[SerializeField]
		private TargetBuilding[] targetBuildings;

		[SerializeField]
		private GameObject[] rubblePrefabs;

		[SerializeField]
		private Sprite[] rubbleInteractableIcons;

		/// <summary>
		/// Offsets are per rubble variant and should line up index for index with rubblePrefabs and
		/// rubbleInteractableIcons.
		/// </summary>
		[SerializeField]
		private Vector2[] rubbleInteractableOffsets;

		[SerializeField]
		private Animator[] carHeadLightAnimators;

		/// <summary>
		/// The warning flag and its time are kept together; godzillaWarningTime only has meaning
		/// while godzillaWarningActive is set.
		/// </summary>
		private bool godzillaWarningActive;

		private float godzillaWarningTime;

		private bool areCarHeadLightsOn;

		private float carHeadLightTimer;

		[SerializeField]
		[Separator("Interactables", true)]
		private GodzillaWarning_IO warningIO;

		[SerializeField]
		private TaskPanelHandler warningTaskPanelIO;

		[SerializeField]
		private Interactable warningInteractable;

		[SerializeField]
		private Telescope_IO telescopeIO;

		[SerializeField]
		private Interactable telescopeInteractable;

		[SerializeField]
		[Separator("Hawk", true)]
		private GameObject hawkAtomicBreathEffectPrefab;

		[SerializeField]
		private AudioClip[] atomicBreathSound;

		private PlayableEntity atomicBreathPlayer;

		private LineRenderer atomicBreathEffect;

		private float atomicBreathRotation;

		private bool isAtomicFacingRight;

		private float atomicBreathTargetScale;

		private bool updateAtomicBreath;

		/// <summary>
		/// A value type. Reading an element out of an array or field gives a copy, so calls like
		/// SetRoof on that copy do not change the stored element.
		/// </summary>
		[Serializable]
		public struct TargetBuildingRoof
		{
			public void SetRoof(bool _isDestroyed)
			{
			}

			public Roof roof;

			public Sprite[] roofSprites;

			public Vector2[] roofPositions;

			public Vector2[] losPositions;
		}

		/// <summary>
		/// Also a value type, with the same copy rule as TargetBuildingRoof when it is read from
		/// the interactables array.
		/// </summary>
		[Serializable]
		public struct TargetBuildingInteractable
		{
			public void OnDestruction(bool _isDestroyed)
			{
			}

			public Interactable interactable;

			public Sprite defaultGlowSprite;

			public Sprite destroyedGlowSprite;
		}

		/// <summary>
		/// A reference type, unlike the two structs above, so changes made through an element of
		/// targetBuildings show up in the array itself.
		/// </summary>
		[Serializable]
		public class TargetBuilding
		{
			public void SetBuildingDestroyedVisual(bool _isDestroyed)
			{
			}

			public void SetInteractablesDestroyed(bool _isDestroyed)
			{
			}

			public TargetBuilding()
			{
			}

			/// <summary>
			/// The options set in the inspector. chosenDestroyedType is meant to be one of these.
			/// </summary>
			public GodzillaDestroyedBuildingType[] validDestroyedTypes;

			public GodzillaAttackOrientation[] validAttackOrientations;

			/// <summary>
			/// NonSerialized keeps this out of Unity's scene data, so it starts at the enum default
			/// and is only set while the game runs.
			/// </summary>
			[NonSerialized]
			public GodzillaDestroyedBuildingType chosenDestroyedType;

			/// <summary>
			/// Also not serialized, so it must be set at runtime before it is read.
			/// </summary>
			[NonSerialized]
			public GodzillaAttackOrientation chosenAttackOrientation;

			public GameObject buildingBefore;

			public GameObject buildingAfter;

			public GameObject objectsToDisableOnDestroy;

			public TargetBuildingRoof roof;

			public Collider2D destructionCollider;

			public TaskPanelHandler[] taskPanels;

			public TargetBuildingInteractable[] interactables;

			public EmergencySwitch emergencySwitch;

			/// <summary>
			/// HideInInspector only hides the field in the editor. It is still serialized, so a
			/// value saved in the scene comes back on load.
			/// </summary>
			[HideInInspector]
			public bool isDestroyed;
		}
	}
}
