/*
 * Runs the Eagleton map. EagletonEvents takes each received map event and offers it first to the
 * misc cases, then to the sabotage, cleanser, phone and pressurized-door handlers, stopping at the
 * first one that accepts it. EagletonManager holds handlers assigned in the editor and passes the
 * game's lifecycle calls (map start and stop, rounds, meetings, tasks, sabotages) to them. After
 * each of those it raises a named event on MapEventsService for other listeners. OnMapLoad must
 * run before any map event arrives, because it creates the events module that OnMapEventReceive
 * uses. The rest is accessors and fixed sound choices.
 */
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
    /// The base class is keyed by the manager type and the map's event enum. The order of the
    /// handler checks matters: an event the sabotage handler accepts never reaches the cleanser,
    /// phones or doors.
    /// </summary>
    public class EagletonEvents : MapEvents<EagletonManager, EEagletonEvent>
    {
        /// <summary>
        /// A received map event goes to the misc handling, else to the map's handlers in turn
        /// (sabotages, cleanser, phones, pressurized doors) until one takes it.
        /// </summary>
        protected override void OnMapEventReceive(EEagletonEvent _event, object[] _eventData)
        {
            // Misc events are tried first, so the map's handlers never see a hot-wire or
            // chalkboard event.
            if (OnMiscEvent(_event, _eventData)) return;
            EagletonManager map = EagletonManager.Instance;
            // If another map is in play, Instance is null and the event is dropped.
            if (map == null) return;
            if (map.SabotageHandler() != null && map.SabotageHandler().OnEvent(_event, _eventData)) return;
            if (map.CleanserHandler() != null && map.CleanserHandler().OnEvent(_event, _eventData)) return;
            if (map.PhoneHandler() != null && map.PhoneHandler().OnEvent(_event, _eventData)) return;
            // The doors come last and their result is not used, so an event no handler accepts
            // simply ends here.
            if (map.PressurizedDoorsHandler() != null) map.PressurizedDoorsHandler().OnEvent(_event, _eventData);
        }

        /// <summary>
        /// The misc events: a car hot-wired, the chalkboard's names; true when the event was one.
        /// </summary>
        private bool OnMiscEvent(EEagletonEvent mapEvent, object[] eventArgs)
        {
            switch (mapEvent)
            {
                // Each receiver plays the sound itself. SendHotWireCarEvent targets all clients,
                // so the sender hears it too.
                case EEagletonEvent.Misc_HotWireCar:
                    MainManager.PlaySound(ESoundSFX.Map_Eagleton_CarStart);
                    return true;
                case EEagletonEvent.Misc_ChalkboardInit:
                    // With no map instance or no chalkboard handler nothing is loaded, but true is
                    // still returned, so the event goes no further.
                    EagletonManager.Instance?.ChalkboardHandler?.Load(eventArgs);
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Many interface members below have empty bodies; the map adds behaviour only where one of its
    /// handlers needs it.
    /// </summary>
    public class EagletonManager : GameplayMapManager, IMap, 
                                                       IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithSabotages,
                                                       IMapHasRoofs, IMapHasSimpleRoofs, IMapHasDoors, IMapHasCorpseSplatter, IMapWithFeatures, IMapHasTeleporters
    {
        #region [EditorVariables]

        /// <summary>
        /// Set in the inspector; read only through the accessors further down.
        /// </summary>
        [SeparatorAttribute("Prefabs")]
        [SerializeField] private BodyHandler corpseSplatterPrefab = null;
        [SerializeField] private GameObject walkingSplashPrefab = null;

        /// <summary>
        /// Handed out unchanged by GetDroneTransformSprite.
        /// </summary>
        [SeparatorAttribute("Drone")]
        [SerializeField] private Sprite droneTransformSprite = null;
        #endregion

        #region  [PublicVariables]

        /// <summary>
        /// Public, unlike the other handlers, and returned by GetRoofs and GetSimpleRoofs.
        /// </summary>
        [SeparatorAttribute("Map Handlers")]
        public RoofHandler roofHandler = null;
		public SimpleRoofHandler simpleRoofHandler = null;
        #endregion

        #region [PrivateVariables]
        //Map Events
        private EagletonEvents eventsModule = null;
        
        /// <summary>
        /// Each of these may be left null: every lifecycle call checks before use. The corruption
        /// and dojo handlers are only ever returned by their accessors.
        /// </summary>
        [SeparatorAttribute("Specific Handlers")]
        [SerializeField] private EagletonSabotageHandler sabotageHandler = null;
        /// <summary>
        /// This is the entry in GetMapFeatures and the result of GetTeleporter.
        /// </summary>
        [SerializeField] private TeleporterTOTMapFeature teleporterMapFeature = null;
        [SerializeField] private EagletonCleanserHandler cleanserHandler = null;
        [SerializeField] private EagletonCorruptionHandler corruptionHandler = null;
        [SerializeField] private EagletonPhoneHandler phoneHandler = null;
        [SerializeField] private EagletonDojoHandler dojoHandler = null;
        [SerializeField] private EagletonPressurizedDoors pressurizedDoors = null;

        /// <summary>
        /// Filled from the data carried by Misc_ChalkboardInit.
        /// </summary>
        [Header("Misc")]
        [SerializeField] private EagletonChalkboardFunnyNamesHandler chalkboardHandler = null;

        /// <summary>
        /// Never assigned in the shown code, so it stays null: no splash footstep conditions.
        /// </summary>
        protected readonly int[] SPLASH_FOOTSTEP_RANGE;
        #endregion

        #region [Accessors]
		/// <summary>
		/// True only while the map in play is this one.
		/// </summary>
		public static bool HasInstance { get { return Instance != null; } }
		/// <summary>
		/// The map in play when it is this one; null otherwise, so callers must check.
		/// </summary>
		public static EagletonManager Instance { get { return GameplayMapManager.Instance as EagletonManager; } }
        #endregion

        #region [Event_Functions]

        /// <summary>
        /// Registering here gives eventsModule its value. OnMapEventReceive uses it without a null
        /// check, so map load must come first.
        /// </summary>
        public void OnMapLoad()
        {
            eventsModule = (EagletonEvents)MapEventManager.RegisterEventModule(typeof(EagletonEvents), this);
            this.SetFeaturesOfMode();
        }

        public void OnMapUnload() { }

        public void OnMapStart()
        {
            // The map's handlers start with the game; its listeners (the phones) hear it too.
            if (sabotageHandler != null) sabotageHandler.OnMapStart();
            if (cleanserHandler != null) cleanserHandler.OnMapStart();
            if (pressurizedDoors != null) pressurizedDoors.OnMapStart();
            // nameof yields the string "OnMapStart", the same text the other methods pass as
            // literals.
            Main.GetService<MapEventsService>().Raise(nameof(OnMapStart));
        }

        /// <summary>
        /// Sabotages and the cleanser are wound down with EndGame, the doors with OnMapStop. Only
        /// after that are listeners told "EndGame".
        /// </summary>
        public void OnMapStop()
        {
            if (sabotageHandler != null) sabotageHandler.EndGame();
            if (cleanserHandler != null) cleanserHandler.EndGame();
            if (pressurizedDoors != null) pressurizedDoors.OnMapStop();
            Main.GetService<MapEventsService>().Raise("EndGame");
        }

        /// <summary>
        /// _isFirstRound is not read, so the cleanser's StartRound runs at the start of every
        /// round, the first included.
        /// </summary>
        public void OnRoundStart(bool _isFirstRound)
        {
            if (cleanserHandler != null) cleanserHandler.StartRound();
            Main.GetService<MapEventsService>().Raise("StartRound");
        }

        public void OnRoundStop() { }

        /// <summary>
        /// Only the sabotage handler reacts to a meeting before listeners are told.
        /// </summary>
        public void OnMeetingStart()
        {
            if (sabotageHandler != null) sabotageHandler.OnMeetingStart();
            Main.GetService<MapEventsService>().Raise(nameof(OnMeetingStart));
        }

        public void OnMeetingStop() { }

        public void OnLocalTaskAssign(GameTask taskId) { }

        /// <summary>
        /// Every task of the map can be handed out.
        /// </summary>
        public bool IsTaskAssignable(string taskId) { return true; }

        public void OnLocalTaskCompleted(string taskId)
        {
            // A task done may be the one that ends a sabotage.
            if (sabotageHandler != null) sabotageHandler.OnCompleteTask(taskId);
        }

        /// <summary>
        /// The sabotage id is passed on unchanged. Stopping is left to the handler, since
        /// OnSabotageStop does nothing.
        /// </summary>
        public void OnSabotageStart(string _sabotageId)
        {
            if (sabotageHandler != null) sabotageHandler.OnSabotage(_sabotageId);
        }

        public void OnSabotageStop(string _sabotageId) { }

        /// <summary>
        /// default(int[]) is null, so the map adds no footstep conditions of its own.
        /// </summary>
        protected override int[] MapSpecificFootstepConditions() { return default(int[]); }

        /// <summary>
        /// The three reconnect calls and the player join, quit and death calls below have empty
        /// bodies on this map.
        /// </summary>
        public void OnReconnectGame(ReconnectionData _data) { }
		
		public void OnReconnectLocalPlayer(ReconnectionData _data) { }

		public void OnReconnectOtherPlayers(ReconnectionData _data) { }

        public void OnPlayerJoin(PlayableEntity _joiner) { }

        public void OnPlayerQuit(PlayableEntity _leaver) { }

        public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed) { }

        public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason) { }

        /// <summary>
        /// The raw payload is passed on unchanged; decoding it into an event and arguments is left
        /// to the module.
        /// </summary>
        public void OnMapEventReceive(object[] _eventData)
        {
            eventsModule.OnMapEventReceive(_eventData);
        }

        #endregion

        #region [Misc]

        /// <summary>
        /// The receiving side is the Misc_HotWireCar case in EagletonEvents.
        /// </summary>
        public void SendHotWireCarEvent()
        {
            MapEventManager.Send(EEagletonEvent.Misc_HotWireCar, Photon.Pun.RpcTarget.All);
        }

        /// <summary>
        /// Uses PlayableEntity.Instance; if that is null, the method below returns without spawning
        /// anything.
        /// </summary>
        public void GenerateWalkingSplashEffectLocal()
        {
            GenerateWalkingSplashEffect(PlayableEntity.Instance);
        }
        
		public void GenerateWalkingSplashEffect(PlayableEntity player)
		{
			// A splash at the player's feet, gone after a second.
			if (player == null || walkingSplashPrefab == null) return;
			// The prefab is spawned with no rotation. The delayed Destroy removes the spawned
			// copy, not the prefab, after one second.
			Destroy(Instantiate(walkingSplashPrefab, player.transform.position, Quaternion.identity), 1f);
		}

        /// <summary>
        /// The map's one feature, its teleporters (a null entry while unset).
        /// </summary>
        public MapFeature[] GetMapFeatures() { return new MapFeature[] { teleporterMapFeature }; }

        /// <summary>
        /// Enable and disable share FeatureReplicate and differ only in the flag passed.
        /// </summary>
        public void FeatureEnable(EMapFeature _feature)
        {
            this.FeatureReplicate(_feature, true);
        }

        public void FeatureDisable(EMapFeature _feature)
        {
            this.FeatureReplicate(_feature, false);
        }

        /// <summary>
        /// Remote calls arrive here as a Photon RPC and are applied locally through
        /// FeatureReplicationLocal.
        /// </summary>
        [Photon.Pun.PunRPC]
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
        {
            this.FeatureReplicationLocal(_feature, _isEnabled);
        }

        #endregion

        #region [Accessors]

        public TeleporterMapFeature GetTeleporter() { return teleporterMapFeature; }

        public BodyHandler GetSplatterCorpsePrefab()
        {
            return corpseSplatterPrefab;
        }

        public Sprite GetDroneTransformSprite()
        {
            return droneTransformSprite;
        }

        public RoofHandler GetRoofs() { return roofHandler; }

        public SimpleRoofHandler GetSimpleRoofs()
        {
            return simpleRoofHandler;
        }

        /// <summary>
        /// These return the editor fields as they are, so they may return null; the event routing
        /// checks each one before use.
        /// </summary>
        public EagletonSabotageHandler SabotageHandler()
        {
            return sabotageHandler;
        }
        
        public EagletonCleanserHandler CleanserHandler()
        {
            return cleanserHandler;
        }

        public EagletonCorruptionHandler CorruptionHandler()
        {
            return corruptionHandler;
        }

        public EagletonPhoneHandler PhoneHandler()
        {
            return phoneHandler;
        }

        public EagletonPressurizedDoors PressurizedDoorsHandler()
        {
            return pressurizedDoors;
        }

        public EagletonDojoHandler DojoHandler()
        {
            return dojoHandler;
        }

        /// <summary>
        /// A property, while the other handler accessors are methods.
        /// </summary>
        public EagletonChalkboardFunnyNamesHandler ChalkboardHandler { get { return chalkboardHandler; } }

        #endregion

		#region [Misc]

		/// <summary>
		/// The map's own sounds; lights and the emergency loop are the base set's.
		/// </summary>
		public ESoundSFX GetMeetingSound()
		{
			return ESoundSFX.Map_Eagleton_Meeting;
		}

        public ESoundSFX GetMeetingRecordScratchSound()
        {
            return ESoundSFX.Map_Eagleton_Meeting_RecordScratch;
        }

        public ESoundSFX GetMeetingVotedSound()
        {
            return ESoundSFX.Map_Eagleton_Meeting_Voted;
        }

        public ESoundSFX GetDoorOpenSound()
        {
            return ESoundSFX.Map_Eagleton_Door_Open;
        }

        public ESoundSFX GetDoorCloseSound()
        {
            return ESoundSFX.Map_Eagleton_Door_Close;
        }

        /// <summary>
        /// The lights use the shared base sounds, not Eagleton ones.
        /// </summary>
        public override ESoundSFX GetLightsOnSound()
        {
            return ESoundSFX.Game_Lights_Base_On;
        }

        public override ESoundSFX GetLightsOffSound()
        {
            return ESoundSFX.Game_Lights_Base_Off;
        }

        public override ESoundSFX GetTaskCompleteSound()
        {
            return ESoundSFX.Map_Eagleton_Task_Complete;
        }

        public override ESoundSFX GetTaskFailSound()
        {
            return ESoundSFX.Map_Eagleton_Task_Fail;
        }

        public override ESoundSFX GetEjectionTextSound()
        {
            return ESoundSFX.Map_Eagleton_Ejection_Text;
        }

        /// <summary>
        /// An emergency meeting plays the same sound as an ordinary meeting from GetMeetingSound.
        /// </summary>
        public override ESoundSFX GetEmergencyMeetingSound()
        {
            return ESoundSFX.Map_Eagleton_Meeting;
        }

        /// <summary>
        /// The emergency loop is also the shared base sound.
        /// </summary>
        public override ESoundSFX GetEmergencySoundLoop()
        {
            return ESoundSFX.Game_EmergencyLoop_Base;
        }

        #endregion
    }
}
