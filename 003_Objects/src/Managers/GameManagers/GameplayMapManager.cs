/*
 * Gameplay part of the map manager for a networked match scene. On load it assigns negative tasks,
 * posts a match event with the game configuration, and sets up spectators. It keeps voice tasks
 * alive across scene loads in tutorial or warm-up and deactivates them otherwise; unload undoes
 * each of these steps. During play it sets sabotage animator parameters, closes UI panels, and
 * runs delayed meeting, spectator-info and broadcast timers, each through a stored coroutine
 * handle that a new call stops first. It also sets per-player audio mixing by room and fades
 * post-processing volumes, and it owns a lazily built sniper crosshair and a dictionary of cuckoo
 * egg spawns. Instance resolves through NetGameManager when one exists, otherwise through
 * NetworkMapLoader, and returns null in menu scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Managers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using MelvoNo;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Managers.GameManagers;
using Objects;
using Objects.UI;
using APIs.DragAndDrop;
using Prefabs.UI.Task_Panels;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using Volume = UnityEngine.Rendering.Volume;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using Assets.Scripts.Managers.ConnectionManagers;
using Assets.CoreScripts;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Cinemachine;
using Photon.Pun;

namespace Managers.GameManagers {
    public abstract partial class GameplayMapManager : MapManager {
        /// <summary>
        /// Handed out through GetDefaultCorpsePrefab and GetExplosionCorpsePrefab at the end of the
        /// class.
        /// </summary>
        [Separator("Prefabs")]
        [SerializeField] private BodyHandler defaultCorpsePrefab;
        [SerializeField] private BodyHandler explosionCorpsePrefab;

        [Separator("Task Info")]
        public TasksHandler tasksHandler;
        public int tasksPerPlayerInMap;

        [Separator("Vent Info")]
        public bool hasMovementVents;
        public GameObject ventArrowPrefab;

        [Separator("Sabotages")]
        [NonSerialized]public int currentSabotageConfig;
        public SabotagePanelHandler sabotagePanelHandler;
        /// <summary>
        /// Used by most sabotage ids. Lights use lightsSabotageAnimators, while ash and reactor use
        /// reactorSabotageAnimators.
        /// </summary>
        public Animator[] SabotageAnimators;
        public Animator[] lightsSabotageAnimators;
        public Animator[] reactorSabotageAnimators;
        /// <summary>
        /// Enabling SAB_ASH sets the "Sabotage" bool on smokeAnimators[0], so this array needs at
        /// least one entry for that sabotage. Disabling clears the bool on smokeAnimator instead.
        /// </summary>
        public Animator[] smokeAnimators;
        public Animator smokeAnimator;
        public Animator waterPumpAnimator;
        public Animator glowyAnimator;
        public AnimationEnablingHandler reactorAnimation;
        public AdventurerRelevantSabotageConfigs adventurerRelevantSabotageConfigs;

        [Separator("Voting and Emergency")]
        public VotingPanelHandler votingPanelHandler;
        public EmergencyButtonIO emergencyButton;
        public TextMeshProUGUI voteText;
        public Interactable emergencyObject;

        [Separator("Volumes")]
        [FormerlySerializedAs("blackAndWhiteVolume")]
        [SerializeField] protected Volume greyScaleVolume;

        [Separator("Spectator")]
        private Coroutine spectatorInfoCoroutine;
        public bool isGettingSpectatorInfo = false;
        
        [Separator("Misc")]
        public TextMeshPro geeseLostText;

        [Separator("Roles")]
        [Header("Mime")]
        [SerializeField] private Volume mimeControlVolume;
        /// <summary>
        /// Half-second fade time used by the grey-scale, mime and raven volume fades.
        /// </summary>
        protected const float GENERAL_LERP_DURATION = 0.5f;
        /// <summary>
        /// Last mime fade; Mime_SetVolume stops it before starting another, so two fades never
        /// fight over the weight.
        /// </summary>
        private Coroutine mimeControlVolumeLerp;

        [Header("Sensor")]
        [SerializeField] private RectMask2D sensorOverlayPrefab;

        [Header("Sniper")]
        [SerializeField] private GameObject crosshairPrefab;
        /// <summary>
        /// Null while no crosshair exists. ShowCrosshair builds it, and CleanCrosshair destroys it
        /// and resets it to null.
        /// </summary>
        private HootAndSeekManager.CrosshairInstance sniperCrosshair;
        private Coroutine crosshairMovingCoroutine;

        public const string CLOWN_HELIUM_PITCH_ID = "ClownHeliumPitch";
        protected const float CLOWN_HELIUM_PITCH_DEFAULT = 1.25f;
        protected const float CLOWN_HELIUM_PITCH_MAX = 1.75f;
        protected const float CLOWN_PITCH_CHANGE_EMPTY = 0.0f;
        /// <summary>
        /// Pitch added per Clown_MixerPitchChangeFixedUpdate call; zero leaves the mixer pitch
        /// unchanged.
        /// </summary>
        protected float clownPitchChange = CLOWN_PITCH_CHANGE_EMPTY;

        [Separator("Raven")]
        [SerializeField] private RuntimeAnimatorController ravenAnimatorController;
        public const string RAVEN_EYES_ID = "100081565";
        public const string RAVEN_CLOTHES_ID = "100082308";
        private Coroutine ravenGreyScaleVolumeLerp;

        [Separator("Cuckoo")]
        [SerializeField] private CuckooSmashEgg_IO cuckooSmashEggIO;
        [SerializeField] private Transform cuckooEggsParent;
        [SerializeField] private EggSpawn cuckooEggPrefab;
        /// <summary>
        /// Id of the egg that GetEggSpawns keeps alongside the numeric-keyed eggs.
        /// </summary>
        private string currentSmashEggId;
        /// <summary>
        /// Created on the first SpawnEgg call and keyed by egg id, so each id has at most one
        /// instance.
        /// </summary>
        private Dictionary<string, EggSpawn> eggSpawns;

        private NavMesh navMesh = null;

        /// <summary>
        /// At most one delayed emergency or report is pending; each Call...WithDelay stops both
        /// handles before starting its own.
        /// </summary>
        private Coroutine emergencyDelayedCoroutine = null;
        private Coroutine reportDelayedCoroutine = null;
        /// <summary>
        /// One 30-second broadcast timer per player id. Entries stay after a timer ends until
        /// CallBroadCasting or StopAllBroadcasts removes them.
        /// </summary>
        private Dictionary<string, Coroutine> broadcastingCoroutine = new Dictionary<string, Coroutine>();

        /// <summary>
        /// Each concrete map supplies its own task and ejection sounds.
        /// </summary>
        public abstract ESoundSFX GetTaskCompleteSound();
        public abstract ESoundSFX GetTaskFailSound();
        public abstract ESoundSFX GetEjectionTextSound();
        /// <summary>
        /// When Instance resolves, readiness needs its NetGameManager reference, a NetworkManager
        /// and IsSetupComplete. Otherwise (for example in a menu scene, where Instance is null) it
        /// falls back to NetGameManager.Instance and its isSetupComplete flag.
        /// </summary>
        public new static bool HasInstance {
            get {
                return Instance != null ? Instance.NetGameManager != null && NetworkManager.HasInstance &&
                                          Instance.IsSetupComplete
                    : NetGameManager.Instance != null && NetworkManager.HasInstance && NetGameManager.Instance.isSetupComplete;
            }
        }
        /// <summary>
        /// The `as` casts give null when the current map manager is not a gameplay map, and menu
        /// scenes are filtered out as well.
        /// </summary>
        public new static GameplayMapManager Instance {
            get {
                var instance = NetGameManager.Instance != null
                    ? NetGameManager.Instance.CurrentMapManager as GameplayMapManager
                    : NetworkMapLoader.Instance.currentMapManager as GameplayMapManager;
                if (instance == null || instance.IsMenuScene()) return null;
                return instance;
            }
        }

        /// <summary>
        /// Empties the shared custom play containers when this map object is destroyed.
        /// </summary>
        protected override void OnDestroy() {
            Shared.ClearCustomPlayContainer();
            Shared.ClearCustomPlayContainers();
        }

        /// <summary>
        /// Sealed, so subclasses cannot change the load order. The method returns true on every
        /// path.
        /// </summary>
        protected sealed override bool OnMapGenericLoad() {
            lobby.background.camMap.enabled = false;

            // Abandoned means fewer players are ready than are in the room. The host assigns
            // negative tasks regardless; other clients assign them only when nobody is missing.
            bool abandoned = NetworkManager.Instance.CountPlayersReady() < NetworkManager.Instance.PlayerCount();
            bool isHost = NetworkManager.Instance.IsHost;

            if (negativeTasks != null && negativeTasks.Count > 0 && (isHost || !abandoned)) {
                // With more than three negative tasks, three random ones are assigned. Each pick
                // is removed so it cannot be drawn twice, and the rest are dropped. For example, 5
                // tasks give 3 assignments and 2 discarded. Three or fewer are all assigned.
                if (negativeTasks.Count > 3) {
                    for (int i = 0; i < 3; ++i) {
                        int index = Shared.RandomIntExclude(negativeTasks.Count);
                        NetGameManager.Instance.AssignNegativeTask(negativeTasks[index].taskId);
                        negativeTasks.RemoveAt(index);
                    }
                    negativeTasks.Clear();
                }
                else {
                    foreach (BetterTask task in negativeTasks) {
                        NetGameManager.Instance.AssignNegativeTask(task.taskId);
                    }
                }
            }

            // Captured before the event callback, so the posted mapID is the map active at load
            // time.
            EMap currentMap = (EMap)Shared.MapId;
            
            // Call Custom Match event
            APIManager.Instance.EventQueuePost(Shared.CUSTOM_MATCH_EVENT, parameters => {
                parameters.Add("mapID", currentMap.ToString());
                
                GameplayConfigurationManager.Instance.ConstructCurrentGameConfig(parameters);

                parameters.Add("game_version", Application.version);
                parameters.Add("resigny_player_number", NetworkManager.Instance.playerNumberIdentifier);
                // Picks the mode label by index: a spectator gets 2, the local impostor gets 1,
                // and anything else, including missing PlayerSettings.me, gets 0.
                parameters.Add("main_game_mode", new string[] { "Adventurer", "Killer", "Spectator" }[NetworkSpectatorSetup.isSpectator ? 2 : (PlayerSettings.me && PlayerSettings.me.IsImposter ? 1 : 0)]);
                parameters.Add("was_host", NetworkManager.Instance.IsHost);
                parameters.Add("match_id", NetworkManager.Instance.matchId);
                parameters.Add("play_schema_name", NetGameManager.Instance.currentPlaySchema.schemaName);
            });
            
            if (NetworkSpectatorSetup.isSpectator) NetworkSpectatorSetup.Instance.SpectatorSetup();

            NetworkConnectionIndicators.Instance.ResetConnectionIndicators();

            // Sprite RPC caching is skipped on iPhone builds.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
                NetworkManager.Instance.CacheNetSpriteRPCs();

            SoundManager.PauseSource(ESoundSource.Music);

            // Tasks other than voice tasks are skipped. Voice tasks in Tutorial or WarmUp become
            // Photon callback targets and survive scene loads; in any other state they are
            // deactivated.
            foreach (BetterTask task in tasks)
            {
                if (task is not BetterVoiceTask) continue;
                if (NetGameManager.GetGameStateLocal() == EGameState.Tutorial || NetGameManager.GetGameStateLocal() == EGameState.WarmUp)
                {
                    if (Shared.IsSafewordActive() && NetworkManager.HasInstance) NetworkManager.Instance.safewordUsed = true;

                    BetterVoiceTask voiceTask = (BetterVoiceTask)task;

                    PhotonNetwork.AddCallbackTarget(voiceTask);
                    DontDestroyOnLoad(voiceTask);
                }
                else
                {
                    task.gameObject.SetActive(false);
                }
            }
            return true;
        }

        /// <summary>
        /// Mirrors OnMapGenericLoad. It reads the game state again, so the state at unload decides
        /// whether a voice task is destroyed or reactivated.
        /// </summary>
        protected sealed override void OnMapGenericUnload() {
            NetworkPlayerShadow.ClearAll();
            NetworkConnectionIndicators.Instance.ResetConnectionIndicators();
            GameManager.Instance.ClearSavedDontDestroyObjects();
            SoundManager.ResumeSource(ESoundSource.Music);

            foreach (BetterTask task in tasks)
            {
                if (task is not BetterVoiceTask) continue;
                if (NetGameManager.GetGameStateLocal() == EGameState.Tutorial || NetGameManager.GetGameStateLocal() == EGameState.WarmUp)
                {
                    BetterVoiceTask voiceTask = (BetterVoiceTask)task;

                    PhotonNetwork.RemoveCallbackTarget(voiceTask);
                    // Moved out of the DontDestroyOnLoad scene into the active scene before being
                    // destroyed.
                    SceneManager.MoveGameObjectToScene(voiceTask.gameObject, SceneManager.GetActiveScene());
                    Destroy(voiceTask.gameObject);
                }
                else
                {
                    task.gameObject.SetActive(true);
                }
            }
        }

        public override void OnMapGenericStop() {
            NetworkPlayerShadow.ClearAll();
            VentCleanUp();
        }

        public override void OnMapGenericMeetingStart()
        {
            NetworkPlayerShadow.ClearAll();
        }

        /// <summary>
        /// Works only online. Arrows are cleared before the meeting check, so none show while the
        /// host is in a meeting. An arrow returns only when the host stands in the viewed room, and
        /// it is coloured with the local player's colour id.
        /// </summary>
        protected override void UpdateRoom(RoomAdvancedInfo room) {
            base.UpdateRoom(room);
            var gameHost = NetworkManager.HasInstance && NetworkManager.Instance.IsOnline
                ? NetGameManager.Instance.GetGameHost() : null;

            // The Type overload of TryGetComponent returns a Component, so each use below casts to
            // PlayerController.
            if (gameHost == null || !gameHost.TryGetComponent(typeof(PlayerController), out var playerController)) {
                return;
            }

            Debug.LogWarning($"<color=#55FF55>UPDATE ROOM ARROWS \ngameHost: {gameHost.Nickname}; \nplayerController.Room(): {((PlayerController)playerController).Room().RoomNameFormatted()}; View room: {room.room.RoomNameFormatted()}</color>");

            DisableRoomArrows();

            if (((PlayerController)playerController).InMeeting) return;

            if (((PlayerController)playerController).Room().roomEnum == room.room.roomEnum) {
                EnableRoomArrow(((PlayerController)playerController).Room(), PlayerSettings.me.currentPlayerColor.colorId);
            }
        }

        /// <summary>
        /// Sets the animators' "Sabotage" integer for the started sabotage, using either
        /// currentSabotageConfig plus an offset or a fixed SabotageConfig value. Ids not listed
        /// change nothing.
        /// </summary>
        public void EnableSabotageAnimations(string sabotageId) {
            switch (sabotageId) {
                case Shared.SAB_LIGHTS:
                    Array.ForEach(lightsSabotageAnimators, x => x.SetInteger("Sabotage", currentSabotageConfig));
                    break;
                case Shared.SAB_SCANNER:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", currentSabotageConfig + 9));
                    break;
                case Shared.SAB_ECHOLOCATION:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", currentSabotageConfig + 9));
                    break;
                case Shared.SAB_ASH:
                    // Ash drives the reactor animators with Extinguish and raises the smoke bool.
                    Array.ForEach(reactorSabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Extinguish));
                    smokeAnimators[0].SetBool("Sabotage", true);
                    break;
                case Shared.SAB_NUKE:
                    Debug.LogError("Nuclear sabotage started");
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Evacuate));
                    break;
                case Shared.SAB_TREE:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)currentSabotageConfig + 12));
                    break;
                case Shared.SAB_SAFE:
                    glowyAnimator.SetInteger("Sabotage", (int)Shared.SabotageConfig.Enhance);
                    break;
                case Shared.SAB_REACTOR:
                    Array.ForEach(reactorSabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Select));
                    break;
                case Shared.SAB_MUDDY:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Select));
                    break;
                case Shared.SAB_LIGHTNING:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Customise));
                    break;
                case Shared.SAB_POISON_LEVER:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Customise));
                    break;
                case Shared.SAB_SHEEP_TIMER:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Customise));
                    break;
                case Shared.SAB_LOW_VIEW_FRUIT:
                    // The fruit machine object is shown only for the duration of this sabotage.
                    heckles.hecklesCustom.FruitMachine.SetActive(true);
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Customise));
                    break;
                case Shared.SAB_LOW_VIEW_AQUARIUM:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)currentSabotageConfig + 15));
                    break;
                case Shared.SAB_WATER_PUMP:
                    waterPumpAnimator.SetInteger("Sabotage", currentSabotageConfig);
                    break;
            }
        }

        /// <summary>
        /// Most cases return the animators to Enhance or Select. Lights, scanner, echolocation,
        /// tree, aquarium and water pump rewrite the config-derived value instead, so the result
        /// depends on currentSabotageConfig at the time of the call. Lightning changes nothing.
        /// </summary>
        public void DisableSabotageAnimations(string sabotageId) {
            switch (sabotageId) {
                case Shared.SAB_LIGHTS:
                    Array.ForEach(lightsSabotageAnimators, x => x.SetInteger("Sabotage", currentSabotageConfig));
                    break;
                case Shared.SAB_SCANNER:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", currentSabotageConfig + 9));
                    break;
                case Shared.SAB_ECHOLOCATION:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", currentSabotageConfig + 9));
                    break;
                case Shared.SAB_ASH:
                    Array.ForEach(reactorSabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Enhance));
                    // The smoke bool is cleared only when the map has reactor animators.
                    if (reactorSabotageAnimators.Length > 0) {
                        smokeAnimator.SetBool("Sabotage", false);
                    }
                    break;
                case Shared.SAB_NUKE:
                    Debug.LogError("Nuclear sabotage eneded");
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Select));
                    break;
                case Shared.SAB_TREE:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)currentSabotageConfig + 12));
                    break;
                case Shared.SAB_SAFE:
                    glowyAnimator.SetInteger("Sabotage", (int)Shared.SabotageConfig.Enhance);
                    break;
                case Shared.SAB_REACTOR:
                    Array.ForEach(reactorSabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Enhance));
                    break;
                case Shared.SAB_MUDDY:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Enhance));
                    break;
                case Shared.SAB_LIGHTNING:
                    break;
                case Shared.SAB_POISON_LEVER:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Enhance));
                    break;
                case Shared.SAB_SHEEP_TIMER:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Enhance));
                    break;
                case Shared.SAB_LOW_VIEW_FRUIT:
                    heckles.hecklesCustom.FruitMachine.SetActive(false);
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)Shared.SabotageConfig.Enhance));
                    break;
                case Shared.SAB_LOW_VIEW_AQUARIUM:
                    Array.ForEach(SabotageAnimators, x => x.SetInteger("Sabotage", (int)currentSabotageConfig + 15));
                    break;
                case Shared.SAB_WATER_PUMP:
                    waterPumpAnimator.SetInteger("Sabotage", currentSabotageConfig);
                    break;
            }
        }
        /// <summary>
        /// True for every listed id; ash, reactor, safe and unknown ids give false.
        /// </summary>
        private bool SabotageShouldPlayCautionAndEmergency(string sabotageId) {
            switch (sabotageId) {
                case Shared.SAB_LIGHTS:
                case Shared.SAB_TREE:
                case Shared.SAB_SCANNER:
                case Shared.SAB_ECHOLOCATION:
                case Shared.SAB_POISON_LEVER:
                case Shared.SAB_NUKE:
                case Shared.SAB_MUDDY:
                case Shared.SAB_LIGHTNING:
                case Shared.SAB_SHEEP_TIMER:
                case Shared.SAB_LOW_VIEW_FRUIT:
                case Shared.SAB_LOW_VIEW_AQUARIUM:
                case Shared.SAB_WATER_PUMP:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// True exactly for ash, reactor and safe, the known ids that the previous switch excludes.
        /// </summary>
        private bool SabotageUpdateSabotageAnimators(string sabotageId) {
            switch (sabotageId) {
                case Shared.SAB_ASH:
                case Shared.SAB_REACTOR:
                case Shared.SAB_SAFE:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Empty hooks for concrete maps to override.
        /// </summary>
        public virtual void ResetIOs() {
        }

        public virtual void ResetIO(string io) {
        }

        /// <summary>
        /// Plays the close sound and animation for the open panel; General and unlisted panels only
        /// get the reset. The method always ends on General, and it can ask DestinationMap to close
        /// again after a second.
        /// </summary>
        public override void ClosePanels(bool closeAgainAfterASecond) {
            switch (currentPanel) {
                case ECurrentPanel.Report:
                    SoundManager.PlaySfx(ESoundSFX.REPORT_CLOSE);
                    MapAnimationHandler.SetBool("Report", false);
                    break;

                case ECurrentPanel.Sabotage:
                    SoundManager.PlaySfx(ESoundSFX.SABOTAGE_PAPERS_DOWN);
                    sabotagePanelHandler.Close();
                    break;

                case ECurrentPanel.Voting:
                    SoundManager.PlaySfx(ESoundSFX.VOTING_CLOSE);
                    votingPanelHandler.ClosePanel();
                    break;

                case ECurrentPanel.Cuckoo:
                    SoundManager.PlaySfx(ESoundSFX.SNITCH_NEW_TASK_END);
                    AnimationManager.SetBool("New Task", false);
                    break;

                case ECurrentPanel.Hooray:
                    SoundManager.PlaySfx(ESoundSFX.SNITCH_COMPLETE);
                    AnimationManager.SetBool("New Task_C", false);
                    break;
            }

            if (closeAgainAfterASecond)
                DestinationMap.Instance.CloseAfterASecond();

            currentPanel = ECurrentPanel.General;
        }


        public override void UpdateChatNotification(bool status) {
            chatNotification.SetActive(status);
            // The animator bool is the inverse of status: showing the notification sets
            // NotificationUp to false.
            chatNotificationAnimator.SetBool("NotificationUp", !status);
        }

        public void CloseCurrentTaskPanel() {
            // Does nothing when no task panel is open.
            Shared.CurrentTaskPanel?.Close();
        }

        // Unless forced, only close a panel whose task was opened; an unopened panel deactivates itself in Awake()
        public void CloseCurrentTaskPanelInstantly (bool _forcefullyClose) {
            if (_forcefullyClose || (Shared.CurrentTaskPanel != null && Shared.CurrentTaskPanel.openedTask)) {
                Shared.CurrentTaskPanel?.CloseInstantly();
            }
        }

        /// <summary>
        /// False when no panel is open; otherwise it compares taskID.
        /// </summary>
        public bool IsTaskPanelCurrentlyOpen (string _taskId) {
            return Shared.CurrentTaskPanel != null && Shared.CurrentTaskPanel.taskID == _taskId;
        }

        /// <summary>
        /// Waits 3 real-time seconds, unaffected by timeScale, then shows "1" and then "0", one
        /// second apart.
        /// </summary>
        public IEnumerator UpdateGeeseLostTextCoroutine() {
            yield return new WaitForSecondsRealtime(3f);

            for (var i = 1; i >= 0; --i) {
                geeseLostText.text = i.ToString();
                yield return new WaitForSecondsRealtime(1f);
            }
        }

        /// <summary>
        /// Stops any pending report as well as any pending emergency, so the latest call of either
        /// kind wins.
        /// </summary>
        public void CallEmergencyWithDelay(string reporterUserId, bool sacrifice) {
            StopReportDelayedCoroutine();

            StopEmergencyDelayedCoroutine();
            emergencyDelayedCoroutine = StartCoroutine(EmergencyWithDelay(reporterUserId, sacrifice));
        }

        private void StopEmergencyDelayedCoroutine() {
            if (emergencyDelayedCoroutine != null) {
                StopCoroutine(emergencyDelayedCoroutine);
            }
        }

        private IEnumerator EmergencyWithDelay(string reporterUserId, bool sacrifice) {
            // Impostors wait 0.4 s and everyone else 1.8 s, in scaled time. A null reporter ends
            // the coroutine after the wait without calling a meeting.
            yield return new WaitForSeconds(PlayerSettings.me.IsImposter ? .4f : 1.8f);

            if (reporterUserId == null) yield break;

            NetGameManager.Instance.CallEmergencyMeeting(reporterUserId, sacrifice);
        }

        public void CallReportWithDelay(string reporterUserId, string bodyUserId) {
            StopEmergencyDelayedCoroutine();
            StopReportDelayedCoroutine();
            reportDelayedCoroutine = StartCoroutine(ReportWithDelay(reporterUserId, bodyUserId));
        }

        private void StopReportDelayedCoroutine() {
            if (reportDelayedCoroutine != null) {
                StopCoroutine(reportDelayedCoroutine);
            }
        }

        private IEnumerator ReportWithDelay(string reporterUserId, string bodyUserId) {
            yield return new WaitForSeconds(PlayerSettings.me.IsImposter ? .4f : 1.8f);

            // Both ids must be non-null after the wait, or no report meeting is called.
            if (reporterUserId == null || bodyUserId == null) yield break;

            NetGameManager.Instance.CallReportMeeting(reporterUserId, bodyUserId);
        }

        /// <summary>
        /// The local player's room is read first, so a local PlayerController must exist. The local
        /// player's own source goes to LocalPlayerMix. Other players use the given group, or the
        /// reverb-filtered mix when it is null. They get same-room reverb when their room location
        /// contains the local room location, and same-room spatial blend only when, in addition,
        /// the local room has hasPortal equal to 0.
        /// </summary>
        public virtual void SetPlayerAudioMixerGroup(PlayableEntity player, AudioMixerGroup group) {
            RoomAdvanced.AudioSettings settings = PlayerController.LocalPlayerController.Room().roomAdvanced.audioSettings;

            var audioSource = player.is3dObject ? player.Body3D.SampleAudioSource : player.Body2D.SampleAudioSource;
            audioSource.outputAudioMixerGroup =
                player.IsLocal ? SoundManager.LocalPlayerMix : group ?? SoundManager.ReverbFilteredLocalPlayerNonLocalMix;

            if (player.IsLocal)
                return;

            bool playerInRoom = player.Room().location.Contains(PlayerController.LocalPlayerController.Room().location);

            audioSource.reverbZoneMix = playerInRoom ? settings.SameRoomZoneMix : settings.GenericRoomZoneMix;

            audioSource.spatialBlend = playerInRoom && PlayerController.LocalPlayerController.Room().hasPortal == 0
                ? settings.SameRoomSpatialBlend
                : settings.GenericRoomSpatialBlend;
        }

        public virtual void ResetPlayerAudioMixerGroup(PlayableEntity player, bool forceReset = false) {
            // Settings are read from _ActiveLocalPlayer before the PlayerController.LocalPlayerController check
            // below, so an active local player must exist even on the forced path.
            RoomAdvanced.AudioSettings settings = PlayerController.LocalPlayerController.Room().roomAdvanced.audioSettings;

            var audioSource = player.is3dObject ? player.Body3D.SampleAudioSource : player.Body2D.SampleAudioSource;

            // With no local controller, during a meeting, or when forced, the mixer group is
            // removed and generic reverb and blend are used. Otherwise the rules of
            // SetPlayerAudioMixerGroup apply, always with the reverb-filtered fallback group.
            if (!PlayerController.LocalPlayerController || PlayerController.LocalPlayerController.InMeeting || forceReset) {
                audioSource.outputAudioMixerGroup = null;
                audioSource.reverbZoneMix = settings.GenericRoomZoneMix;
                audioSource.spatialBlend = settings.GenericRoomSpatialBlend;
                return;
            }

            audioSource.outputAudioMixerGroup =
                player.IsLocal ? SoundManager.LocalPlayerMix : SoundManager.ReverbFilteredLocalPlayerNonLocalMix;

            if (player.IsLocal)
                return;

            bool playerInRoom = player.Room().location.Contains(PlayerController.LocalPlayerController.Room().location);

            audioSource.reverbZoneMix = playerInRoom ? settings.SameRoomZoneMix : settings.GenericRoomZoneMix;

            audioSource.spatialBlend = playerInRoom && PlayerController.LocalPlayerController.Room().hasPortal == 0
                ? settings.SameRoomSpatialBlend
                : settings.GenericRoomSpatialBlend;
        }

        /// <summary>
        /// Stops the previous spectator info request before it fires, so only the latest one runs.
        /// </summary>
        public void CallSpectatorInfo(string infoJson, object[] additionalInfos)
        {
            StopSpectatorInfoCoroutine();
            spectatorInfoCoroutine = StartCoroutine(SpectatorInfoInternal(infoJson, additionalInfos));
        }                                   

        private void StopSpectatorInfoCoroutine() {
            if (spectatorInfoCoroutine != null) {
                StopCoroutine(spectatorInfoCoroutine);
            }
        }

        /// <summary>
        /// After the same role-based delay, parses the JSON into SpectatorInfo and requests general
        /// player info for its UserId. The response goes to GeneratePlayerInfo, and exceptions are
        /// only logged.
        /// </summary>
        protected IEnumerator SpectatorInfoInternal(string infoJson, object[] additionalInfos) {
            yield return new WaitForSeconds(PlayerSettings.me.IsImposter ? .4f : 1.8f);
            
            if (infoJson == null) yield break;

            var spectatorInfo = JsonUtility.FromJson<SpectatorInfo>(infoJson);

            if (spectatorInfo == null) yield break;
            
            APIManager.Instance.PostRequest(Shared.PLAYER_INFO_GENERAL, new object[] { spectatorInfo.UserId },
                EWebResult.GENERAL, true, (webResult, jsonResult, _) => {
                    NetGameManager.Instance.GeneratePlayerInfo(jsonResult);
            }, e => Debug.LogException(e));
        }

        public void CallBroadCasting(string id)
        {
            // The old entry is stopped and removed first, because Dictionary.Add throws on a
            // duplicate key.
            if(broadcastingCoroutine.ContainsKey(id))
            {
                StopBroadcastingCoroutine(id);
            }

            var crt = StartCoroutine(PlayerBroadcasting(id));

            broadcastingCoroutine.Add(id, crt);
        }

        /// <summary>
        /// Fires the interact event on each broadcasting hatch, then stops every broadcast timer
        /// and empties the dictionary.
        /// </summary>
        public void StopAllBroadcasts()
        {
            foreach (IO io in HooperHatchIO.BroadcastingHatchs.Values)
            {
                io.OnInteractableEvent();
            }

            var values = broadcastingCoroutine.Values;
            foreach (Coroutine corout in values)
            {
                StopCoroutine(corout);
            }

            broadcastingCoroutine.Clear();
        }

        private void StopBroadcastingCoroutine(string id)
        {
            if(broadcastingCoroutine.ContainsKey(id))
            {
                if(broadcastingCoroutine.TryGetValue(id, out Coroutine crt))
                {
                    StopCoroutine(crt);
                }

                broadcastingCoroutine.Remove(id);
            }
        }

        private IEnumerator PlayerBroadcasting(string id)
        {
            // After 30 scaled seconds the stop RPC is sent for this player id.
            yield return new WaitForSeconds(30f);
            
            NetGameManager.Instance.StopBroadCastPlayerIdRPC(id);
        }
        
        /// <summary>
        /// While a task minigame interaction is valid, the volume is left alone and toggle is
        /// returned as is. When toggle is true and the nuke sabotage is active, the volume fades
        /// out and false is returned. Otherwise it fades in only while the local player's active
        /// task is pillow or jelly buttons with its tint or mask option not ALL_DISABLED.
        /// </summary>
        public bool GreyScaleVolumeCheck(bool toggle)
        {
            if (TaskMinigameObject.IsInstanceValid && TaskMinigameObject.Instance.currentTaskInteractionHandle.IsValid())
            {
                return toggle;
            }

            switch (toggle)
            {
                case true:
                {
                    if (Shared.SabotageActive(Shared.SAB_NUKE))
                    {
                        ToggleGreyScaleVolume(false);

                        return false;
                    }

                    TaskConfiguration inJelly = GameplayConfigurationManager.Instance.CurrentGameConfig.GetTaskConfiguration(Shared.TASK_JELLY_BUTTONS);
                    TaskConfiguration inPillow = GameplayConfigurationManager.Instance.CurrentGameConfig.GetTaskConfiguration(Shared.TASK_PILLOW);

                    // The property patterns do not match a null controller, so a missing local
                    // player falls to default and fades the volume out.
                    switch (PlayerController.LocalPlayerController)
                    {
                        case { ActiveTaskType: Shared.TASK_PILLOW } when inPillow.GetOptionSelectionState(Shared.TASK_PILLOW_SEN_GREENTINT)
                                                                 != EConfigOptionSelectionState.ALL_DISABLED:
                        case { ActiveTaskType: Shared.TASK_JELLY_BUTTONS } when inJelly.GetOptionSelectionState(Shared.TASK_JELLY_BUTTONS_SEN_MASK)
                                                                            != EConfigOptionSelectionState.ALL_DISABLED:
                            ToggleGreyScaleVolume(true);
                            break;
                        
                        default:
                            ToggleGreyScaleVolume(false);
                            break;
                    }
                    break;
                }
                case false:
                    ToggleGreyScaleVolume(false);
                    break;
            }
            
            return toggle;
        }

        public void ToggleGreyScaleVolume(bool toggle, bool overrideChecks = false) {
            if (TaskMinigameObject.IsInstanceValid && TaskMinigameObject.Instance.currentTaskInteractionHandle.IsValid()) return;

            // true fades the weight from 0 to 1.1 and false from 1.1 to 0, both over
            // GENERAL_LERP_DURATION. The handle is not stored.
            StartCoroutine((toggle ? VolumeLerp(greyScaleVolume, 0, 1.1f, GENERAL_LERP_DURATION) : VolumeLerp(greyScaleVolume, 1.1f, 0, GENERAL_LERP_DURATION)));
        }

        /// <summary>
        /// t grows by deltaTime / _duration each frame. At 60 fps with 0.5 s, that is about 0.033
        /// per frame, roughly 30 frames. A zero duration makes the step infinite, so one frame
        /// shows _start. The final assignment makes the weight land exactly on _end.
        /// </summary>
        public IEnumerator VolumeLerp(Volume _volume, float _start, float _end, float _duration, Coroutine _thisCoroutine = null) {
            for (float t = 0; t <= 1; t += (Time.deltaTime / _duration)) {
                _volume.weight = Mathf.Lerp(_start, _end, t);
                yield return null;
            }

            _volume.weight = _end;
        }

        public void Mime_SetVolume(bool _enabled, bool instant = false) {
            if (mimeControlVolumeLerp != null) {
                StopCoroutine(mimeControlVolumeLerp);
            }

            // Enabling fades the mime volume from 1 to 0 and disabling from 0 to 1. instant passes
            // a zero duration, so the change takes a single frame.
            mimeControlVolumeLerp = StartCoroutine(VolumeLerp(mimeControlVolume, _enabled ? 1 : 0, _enabled ? 0 : 1, (instant ? 0 : GENERAL_LERP_DURATION),
                mimeControlVolumeLerp));
        }

        public void Clown_CheckToSetPitchChange(float discussionTime) {
            // Spreads the pitch rise over the discussion. With helium selected and a discussion
            // time of 50, the step is (1.75 - 1.25) / 50 = 0.01 per call; any other selection sets
            // the step to zero.
            clownPitchChange = NetGameManager.Instance.GetRedHerringSelection() == Shared.HERRING_HELIUM
                ? (CLOWN_HELIUM_PITCH_MAX - CLOWN_HELIUM_PITCH_DEFAULT) / discussionTime
                : CLOWN_PITCH_CHANGE_EMPTY;
        }

        public void Clown_MixerPitchChangeFixedUpdate() {
            float __helium = SoundManager.GetFloat(CLOWN_HELIUM_PITCH_ID);

            // A mixer value of exactly zero leaves the pitch untouched.
            if (__helium.Equals(CLOWN_PITCH_CHANGE_EMPTY)) {
                return;
            }

            __helium += clownPitchChange;
            // Clamped to 1.25–1.75, so repeated calls stop rising at the maximum.
            SoundManager.SetValue(CLOWN_HELIUM_PITCH_ID, Mathf.Clamp(__helium, CLOWN_HELIUM_PITCH_DEFAULT, CLOWN_HELIUM_PITCH_MAX));
        }

        public RectMask2D GetSensorOverlayPrefab() => sensorOverlayPrefab;
        
        private void InitCrosshair(Vector2 _position) {
            // Parented under the hoot-and-seek manager. The children are found by the names "Scope
            // Overlay" and "Crosshair Prefab", and the first two scope children supply the two
            // renderers, so the prefab hierarchy must keep those names and that order.
            GameObject __crosshair = Instantiate(crosshairPrefab, _position, Quaternion.identity);       // Init the crosshair
            __crosshair.transform.SetParent(hootAndSeekManager.transform);

            Transform __scopeTrans = __crosshair.transform.Find("Scope Overlay");
            Transform __crosshairTrans = __crosshair.transform.Find("Crosshair Prefab");

            Renderer __scopeRender1 = __scopeTrans.GetChild(0).GetComponent<Renderer>();
            Renderer __scopeRender2 = __scopeTrans.GetChild(1).GetComponent<Renderer>();

            __scopeRender1.enabled = true;
            __scopeRender2.enabled = true;
            __crosshairTrans.gameObject.SetActive(true);
            HootSeekScopeAim scopeAim = __crosshairTrans.GetComponentInChildren<HootSeekScopeAim>();
            scopeAim.AddParent(__scopeRender1.transform);
            scopeAim.AddParent(__scopeRender2.transform);

            sniperCrosshair.crosshair = __crosshair;
            sniperCrosshair.scope1Renderer = __scopeRender1;
            sniperCrosshair.scope2Renderer = __scopeRender2;
        }

        public void ShowCrosshair(Vector2 _position) {
            // Built once and reused, so later calls only reactivate it and ignore the new
            // position.
            if (sniperCrosshair == null) {
                sniperCrosshair = new HootAndSeekManager.CrosshairInstance(); // Create the instance.
                InitCrosshair(_position); // Setup reference
            }

            sniperCrosshair.crosshair.SetActive(true);
        }

        public void HideCrosshair() {
            CleanCrosshair();
        }

        public void MoveCrosshair(Vector2 _position) {
            // Does nothing before ShowCrosshair has built the crosshair. Each move also shakes the
            // camera, searching for the Cinemachine camera on every call.
            if (sniperCrosshair == null) return;

            ScreenShakeManager.Instance.ShakeScreen(0.1f, FindObjectOfType<CinemachineVirtualCamera>(), enableOverride: false);    // Intensity using the global overide

            sniperCrosshair.crosshair.transform.position = _position;
        }

        public GameObject GetCrosshair() { return sniperCrosshair != null ? sniperCrosshair.crosshair : null; }

        private IEnumerator C_UpdateCrosshairMove() {
            // Shakes the camera every frame while the scope is moving and the crosshair still
            // exists.
            while (HootAndSeekManager.movingScope && sniperCrosshair != null && sniperCrosshair.crosshair != null) {
                ScreenShakeManager.Instance.ShakeScreen(0.1f, FindObjectOfType<CinemachineVirtualCamera>(), enableOverride: false);    // Intensity using the global override
                yield return null;
            }
        }

        private void StopCoroutine_CrosshairMove() {
            if (crosshairMovingCoroutine != null) {
                StopCoroutine(crosshairMovingCoroutine);
            }
        }

        /// <summary>
        /// Destroying the crosshair and resetting the field makes the next ShowCrosshair rebuild
        /// it.
        /// </summary>
        protected void CleanCrosshair() {
            if(sniperCrosshair != null)
            {
                StopCoroutine_CrosshairMove();
                Destroy(sniperCrosshair.crosshair);
                sniperCrosshair = null;
            }

            // There's a possibility that the player will switch between tasks during a sniper sabotage, so this needs to be set every time.
            VisualTaskPanel.Instance.StencilToVisualTaskPanel(false);
            hootAndSeekManager.ResetVisualTaskPanelOrder();
        }

        public void Raven_SetVolume(bool _enabled) {
            if (ravenGreyScaleVolumeLerp != null) {
                StopCoroutine(ravenGreyScaleVolumeLerp);
            }

            // Enabling fades the shared grey-scale volume from 1.1 to 0 and disabling from 0 to
            // 1.1, the opposite direction to ToggleGreyScaleVolume(true).
            ravenGreyScaleVolumeLerp = StartCoroutine(VolumeLerp(greyScaleVolume, _enabled ? 1.1f : 0, _enabled ? 0 : 1.1f, GENERAL_LERP_DURATION,
                ravenGreyScaleVolumeLerp));
        }

        public RuntimeAnimatorController Raven_GetAnimatorController() => ravenAnimatorController;

        public CuckooSmashEgg_IO GetCuckooSmashEggIO() => cuckooSmashEggIO;

        public void SetSmashEggId(string id) {
            currentSmashEggId = id;
        }

        public void SpawnEgg(string id, Vector2 position, float eggSize, bool enable) {

            if (eggSpawns == null) {
                eggSpawns = new Dictionary<string, EggSpawn>();
            }

            // For a known id, enable=true reactivates the egg and enable=false leaves it as it is.
            // A new id creates an egg under the smash-egg IO with a random z rotation and its
            // active state set to enable.
            if (eggSpawns.ContainsKey(id)) {
                if (enable) {
                    eggSpawns.TryGetValue(id, out var spawn);
                    spawn.gameObject.SetActive(enable);
                }
            } else {
                EggSpawn eggSpawn = Instantiate(cuckooEggPrefab, position, Quaternion.Euler(0, 0, Shared.RandomInt(360)),
                    cuckooSmashEggIO.transform);
                eggSpawn.Id = id;
                eggSpawn.gameObject.SetActive(enable);
                eggSpawns.Add(id, eggSpawn);
            }
        }
        
        /// <summary>
        /// Returns an empty list when no current egg id is set or it is not spawned. Otherwise it
        /// keeps the current egg plus every egg whose key parses as an integer and deactivates the
        /// rest. For example, keys "7", "abc" and "xyz" with current "abc" return 7 and abc and
        /// hide xyz.
        /// </summary>
        public List<EggSpawn> GetEggSpawns() {
            if (currentSmashEggId == null || eggSpawns == null || !eggSpawns.ContainsKey(currentSmashEggId)) {
                return new List<EggSpawn>();
            }

            var spawns = new List<EggSpawn>();

            foreach (var eggSpawn in eggSpawns) {
                if (eggSpawn.Key == currentSmashEggId || int.TryParse(eggSpawn.Key, out _)) {
                    spawns.Add(eggSpawn.Value);
                    continue;
                }

                eggSpawn.Value.gameObject.SetActive(false);
            }

            return spawns;
        }

        public void SetEggInteractable(string[] ids, bool interactable) {
            if (eggSpawns == null) {
                return;
            }

            // Ids with no spawned egg are skipped.
            foreach (var id in ids) {
                if (!eggSpawns.ContainsKey(id)) {
                    continue;
                }

                eggSpawns.TryGetValue(id, out var spawn);
                spawn.eggController.interactableHandle.ForceSetInteractable(interactable);
            }
        }

        public void HatchAllEggs() {
            if (eggSpawns == null) {
                return;
            }

            // Uses GetEggSpawns, so eggs outside the kept set are hidden rather than hatched.
            var spawns = GetEggSpawns();
            if (spawns == null) {
                return;
            }

            foreach (var eggSpawn in spawns) {
                eggSpawn.eggController.AnimateHatch();
            }
        }
        
        /// <summary>
        /// Calls SpawnEgg with enable false. A spawned egg is left untouched, and an unknown id
        /// gets a new inactive egg at the origin.
        /// </summary>
        public void DestroyEgg(string id) { SpawnEgg(id, Vector2.zero, 0f, false); }

        /// <summary>
        /// Destroys every spawned egg and empties the dictionary. The dictionary itself stays, so
        /// SpawnEgg reuses it.
        /// </summary>
        public void DestroyEggSpawns() {
            if (eggSpawns == null) return;
            foreach (var eggSpawn in eggSpawns.Values) {
                Destroy(eggSpawn.gameObject);
            }
            eggSpawns.Clear();
        }
        
        public BodyHandler GetDefaultCorpsePrefab() => defaultCorpsePrefab;
        public BodyHandler GetExplosionCorpsePrefab() => explosionCorpsePrefab;
        public NavMesh GetNavMesh() => navMesh;
    }
}
