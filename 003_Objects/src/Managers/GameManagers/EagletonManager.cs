using UnityEngine;

using Handlers.GameHandlers;
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.Eagleton;
using Handlers.GameHandlers.SpecialBehaviour;
using Objects;


namespace Managers.GameManagers
{
    /// <summary>
    /// Receives this map's network events, typed by EEagletonEvent, and routes them to the
    /// EagletonManager given as its type argument.
    /// </summary>
    public class EagletonEvents : MapEvents<EagletonManager, EEagletonEvent>
    {
        /// <summary>
        /// Every received map event ends here, and this body does nothing, so no EEagletonEvent
        /// currently has any effect.
        /// </summary>
        protected override void OnMapEventReceive(EEagletonEvent _event, object[] _eventData) { }

        /// <summary>
        /// Always returns false. Nothing in this class calls it.
        /// </summary>
        private bool OnMiscEvent(EEagletonEvent mapEvent, object[] eventArgs) { return false; }
    }

    /// <summary>
    /// Manager for one map. It implements the lifecycle, round, task, meeting, sabotage, roof,
    /// door, corpse and feature hooks, and every hook body is empty or returns a default value.
    /// </summary>
    public class EagletonManager : GameplayMapManager, IMap, 
                                                       IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithSabotages,
                                                       IMapHasRoofs, IMapHasSimpleRoofs, IMapHasDoors, IMapHasCorpseSplatter, IMapWithFeatures, IMapHasTeleporters
    {
        #region [EditorVariables]

        [SeparatorAttribute("Prefabs")]
        [SerializeField] private BodyHandler corpseSplatterPrefab = null;
        [SerializeField] private GameObject walkingSplashPrefab = null;

        [SeparatorAttribute("Drone")]
        [SerializeField] private Sprite droneTransformSprite = null;
        #endregion

        #region  [PublicVariables]

        [SeparatorAttribute("Map Handlers")]
        public RoofHandler roofHandler = null;
		public SimpleRoofHandler simpleRoofHandler = null;
        #endregion

        #region [PrivateVariables]
        //Map Events
        private EagletonEvents eventsModule = null;
        
        [SeparatorAttribute("Specific Handlers")]
        [SerializeField] private EagletonSabotageHandler sabotageHandler = null;
        [SerializeField] private TeleporterTOTMapFeature teleporterMapFeature = null;
        [SerializeField] private EagletonCleanserHandler cleanserHandler = null;
        [SerializeField] private EagletonCorruptionHandler corruptionHandler = null;
        [SerializeField] private EagletonPhoneHandler phoneHandler = null;
        [SerializeField] private EagletonDojoHandler dojoHandler = null;
        [SerializeField] private EagletonPressurizedDoors pressurizedDoors = null;

        [Header("Misc")]
        [SerializeField] private EagletonChalkboardFunnyNamesHandler chalkboardHandler = null;

        /// <summary>
        /// Never assigned in the shown code, so it stays null. Anything that indexes it will throw.
        /// </summary>
        protected readonly int[] SPLASH_FOOTSTEP_RANGE;
        #endregion

        #region [Accessors]
		/// <summary>
		/// Always false, even when an EagletonManager exists in the scene. Check Instance for null
		/// rather than relying on this flag.
		/// </summary>
		public static bool HasInstance { get { return false; } }
		/// <summary>
		/// Always null. Callers must handle null, because no instance is ever registered here.
		/// </summary>
		public static EagletonManager Instance { get { return null; } }
        #endregion

        #region [Event_Functions]

        public void OnMapLoad() { }

        public void OnMapUnload() { }

        public void OnMapStart() { }

        public void OnMapStop() { }

        public void OnRoundStart(bool _isFirstRound) { }

        public void OnRoundStop() { }

        public void OnMeetingStart() { }

        public void OnMeetingStop() { }

        public void OnLocalTaskAssign(GameTask taskId) { }

        /// <summary>
        /// Returns false for every task id, so no task counts as assignable on this map.
        /// </summary>
        public bool IsTaskAssignable(string taskId) { return false; }

        public void OnLocalTaskCompleted(string taskId) { }

        public void OnSabotageStart(string _sabotageId) { }

        public void OnSabotageStop(string _sabotageId) { }

        /// <summary>
        /// Returns null through default(int[]), not an empty array. Base-class code that reads the
        /// result must expect null.
        /// </summary>
        protected override int[] MapSpecificFootstepConditions() { return default(int[]); }

        public void OnReconnectGame(ReconnectionData _data) { }
		
		public void OnReconnectLocalPlayer(ReconnectionData _data) { }

		public void OnReconnectOtherPlayers(ReconnectionData _data) { }

        public void OnPlayerJoin(PlayableEntity _joiner) { }

        public void OnPlayerQuit(PlayableEntity _leaver) { }

        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed) { }

        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason) { }

        public void OnMapEventReceive(object[] _eventData) { }

        #endregion

        #region [Misc]

        public void SendHotWireCarEvent() { }

        public void GenerateWalkingSplashEffectLocal() { }
        
		public void GenerateWalkingSplashEffect(PlayableEntity player) { }

        /// <summary>
        /// Returns null, not an empty array, so callers that loop over the features have to check
        /// for null first.
        /// </summary>
        public MapFeature[] GetMapFeatures() { return default(MapFeature[]); }

        public void FeatureEnable(EMapFeature _feature) { }

        public void FeatureDisable(EMapFeature _feature) { }

        public void FeatureReplication(EMapFeature _feature, bool _isEnabled) { }

        #endregion

        #region [Accessors]

        /// <summary>
        /// Returns null even though teleporterMapFeature is serialized. The inspector reference is
        /// never exposed through this method.
        /// </summary>
        public TeleporterMapFeature GetTeleporter() { return null; }

        public BodyHandler GetSplatterCorpsePrefab() { return null; }

        public Sprite GetDroneTransformSprite() { return null; }

        /// <summary>
        /// Returns null rather than the public roofHandler field. Code that needs the roofs has to
        /// read the field directly.
        /// </summary>
        public RoofHandler GetRoofs() { return null; }

        public SimpleRoofHandler GetSimpleRoofs() { return null; }

        public EagletonSabotageHandler SabotageHandler() { return null; }
        
        public EagletonCleanserHandler CleanserHandler() { return null; }

        public EagletonCorruptionHandler CorruptionHandler() { return null; }

        public EagletonPhoneHandler PhoneHandler() { return null; }

        public EagletonPressurizedDoors PressurizedDoorsHandler() { return null; }

        public EagletonDojoHandler DojoHandler() { return null; }

        /// <summary>
        /// A property, while the other handler accessors are methods. It returns null as well, not
        /// chalkboardHandler.
        /// </summary>
        public EagletonChalkboardFunnyNamesHandler ChalkboardHandler { get { return null; } }

        #endregion

		#region [Misc]

		/// <summary>
		/// Every sound getter in this region returns default, which is the first member of
		/// ESoundSFX, not a sound picked for this map.
		/// </summary>
		public ESoundSFX GetMeetingSound() { return default; }

        public ESoundSFX GetMeetingRecordScratchSound() { return default; }

        public ESoundSFX GetMeetingVotedSound() { return default; }

        public ESoundSFX GetDoorOpenSound() { return default; }

        public ESoundSFX GetDoorCloseSound() { return default; }

        public override ESoundSFX GetLightsOnSound() { return default; }

        public override ESoundSFX GetLightsOffSound() { return default; }

        public override ESoundSFX GetTaskCompleteSound() { return default; }

        public override ESoundSFX GetTaskFailSound() { return default; }

        public override ESoundSFX GetEjectionTextSound() { return default; }

        public override ESoundSFX GetEmergencyMeetingSound() { return default; }

        public override ESoundSFX GetEmergencySoundLoop() { return default; }

        #endregion
    }
}
