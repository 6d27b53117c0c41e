/*
 * Runs a step-by-step guided tutorial with several tracks: goose, menu, duck and claw machine. It
 * works as a state machine over two fields: currentState picks the branch in ShowNextMessage, and
 * currentIndex walks through the EClippyTutorialScript sequence. StartScript opens a script and
 * ShowTutorialMessage types the current message into a scrolling panel. The Next button, or an
 * auto-advancing message, then calls ShowNextMessage, which runs the side effects for that index
 * (locking movement, switching HUD buttons, firing animator triggers, hooking input and
 * panel-close callbacks) before the shared default branch moves the index on. Gameplay events
 * subscribed in AddGameEventsCallbacks feed back into the same two fields by checking index ranges
 * that rely on the enum's declaration order, while the start and movement popups read per-account
 * PlayerPrefs flags and adjust input settings.
 */
using APIs.DragAndDrop;
using Firebase.Auth;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;
using NetworkManager = Assets.CoreScripts.NetworkManager;
using PlayerHandler = Handlers.GameHandlers.PlayerHandler;

namespace Managers.GameManagers
{
    public partial class ClippyTutorialManager : MonoBehaviour
    {
        /// <summary>
        /// When set, finishing the goose track only closes the message: the analytics event and the
        /// matchmaking menu in the GooseTutorial_Completed case are skipped.
        /// </summary>
        [Separator("Options", true)]
        [SerializeField] private bool skipTutorial;

        [Separator("Blocker", true)]
        [SerializeField] private GameObject blockerImage;

        [Separator("Clippy UI", true)]
        [SerializeField] private Canvas canvas;
        [SerializeField] private RectTransform tutorialPanel;
        [SerializeField] private TMP_Text tutorialText;
        [SerializeField] private Button nextButton;
        [SerializeField] private ScrollRect scrollRect;

        [Separator("Start Popup", true)]
        [SerializeField] private GameObject startPopup;
        /// <summary>
        /// Its visibility doubles as a flag. StartTutorialClicked starts the goose track only while
        /// this button is active in the hierarchy, and AreStartPopupsActive reads it too.
        /// </summary>
        [SerializeField] private GameObject startTutorialButton;

        [Separator("Movement Popup", true)]
        [SerializeField] private GameObject movementPopup;
        [SerializeField] private ToggleGroup movementToggleGroup;
        /// <summary>
        /// Indexed by toggleIndex. ShowMovementPopup falls back to element 1, so the array needs at
        /// least two entries for that fallback.
        /// </summary>
        [SerializeField] private Toggle[] movementToggles;
        [SerializeField] private Toggle defaultToggle;
        [SerializeField] private GameObject controllerToggle;
        /// <summary>
        /// Set by SetMovementType from the UI, and forced to 1 when the controller toggle is
        /// hidden. It picks the single toggle that ShowMovementPopup leaves on and interactable.
        /// </summary>
        private int toggleIndex;

        /// <summary>
        /// Static, so every instance shares it. ClearTutorialFlags sets it true when the goose
        /// track starts, and ClearTutorialStarted sets it false.
        /// </summary>
        public static bool TutorialStarted;

        /// <summary>
        /// Selects the branch in ShowNextMessage; None makes that method return at once, so setting
        /// None is how a step stops Next from advancing. CloseTutorialMessage resets it to None,
        /// and StartScript restores the previous value around that close.
        /// </summary>
        private EClippyTutorialState currentState;
        /// <summary>
        /// Holds an EClippyTutorialScript value as an int. The default branch of ShowNextMessage
        /// adds one per step, and the event handlers compare it against enum ranges, so those
        /// checks depend on the enum keeping its declaration order.
        /// </summary>
        private int currentIndex;
        private bool hasAlreadySeenPopup;

        /// <summary>
        /// Cached water cooler task, filled from gameTasks by
        /// StartClippyScript_GooseTutorial_WaterCoolerTask and read for its taskId during the
        /// use-task step. It is dropped by the hide callback of CloseTutorialMessage in the
        /// Selection4 to Moving range, and written back by
        /// StartClippyScript_GooseTutorial_TaskProgress.
        /// </summary>
        [NonSerialized] private GameTask gooseTutorial_WaterCooler;
        [NonSerialized] public bool gooseTutorial_MovePlayer;
        [NonSerialized] private float gooseTutorial_MovePlayer_Time;
        [NonSerialized] public bool gooseTutorial_SensorAbilityEnabled;
        [NonSerialized] public bool gooseTutorial_UseSensorAbility;
        [NonSerialized] public bool gooseTutorial_OpenTask;
        [NonSerialized] public bool gooseTutorial_FoundTask;
        [NonSerialized] public bool gooseTutorial_OpenChatPart1;
        [NonSerialized] public bool gooseTutorial_OpenChatPart2;
        [NonSerialized] public bool gooseTutorial_OpenMiniMap_Game;
        [NonSerialized] public bool gooseTutorial_OpenMiniMap_Meeting;
        [NonSerialized] public bool gooseTutorial_OpenHelpPanel;
        [NonSerialized] public bool gooseTutorial_TutorialCompleted;
        [NonSerialized] public string gooseTutorial_DuckPlayer;

        /// <summary>
        /// Set when the O2 unlock task is targeted in the duck window and cleared when that task
        /// completes. The UnlockA1 PressInteract step reads its taskId, so the task has to be
        /// targeted before that step.
        /// </summary>
        [NonSerialized] private GameTask duckTutorial_UnlockO2;
        [NonSerialized] public bool duckTutorial_KillPlayer;
        [NonSerialized] public bool duckTutorial_OpenSabotagePanel;
        [NonSerialized] public bool duckTutorial_TaskFound;
        [NonSerialized] public bool duckTutorial_CloseUseTask;
        [NonSerialized] public bool duckTutorial_VentFound;
        [NonSerialized] public bool duckTutorial_NearVentTutorial;
        [NonSerialized] public bool duckTutorial_InVentTutorial;
        [NonSerialized] public bool duckTutorial_VentTutorialCompleted;
        [NonSerialized] public bool duckTutorial_CallSabotage;
        [NonSerialized] public bool duckTutorial_CallSabotageCompleted;

        [NonSerialized] public bool clawMachineTutorial_PeckAndClaw;
        [NonSerialized] public bool clawMachineTutorial_ClawMachine;

        /// <summary>
        /// PlayerPrefs key prefix. GetTutorialPopupPrefsKey appends an underscore and the account
        /// username, so the key for user "player1" is "Tutorial Popup_player1".
        /// </summary>
        private const string TUTORIAL_POPUP_KEY = "Tutorial Popup";
        /// <summary>
        /// Prefix for the per-account movement flag read by ShouldShowMovementPopup.
        /// SetMovementType and CloseAndSetMovement write an int under the bare key, without the
        /// username suffix.
        /// </summary>
        private const string MOVEMENT_POPUP_KEY = "Movement Popup";

        /// <summary>
        /// Start and end markers for each track. Several calls add small offsets to a start marker,
        /// such as CST_STARTING_DUCKTUTORIAL_INDEX + 5, to address a later entry of the same enum
        /// for MoveToBubbleBegin.
        /// </summary>
        private const EClippyTutorialScript CST_STARTING_GOOSETUTORIAL_INDEX = EClippyTutorialScript.GooseTutorial_Intro;
        private const EClippyTutorialScript CST_ENDING_GOOSETUTORIAL_INDEX = EClippyTutorialScript.GooseTutorial_Completed;
        private const EClippyTutorialScript CST_STARTING_MENUTUTORIAL_INDEX = EClippyTutorialScript.MenuTutorial_Intro;
        private const EClippyTutorialScript CST_ENDING_MENUTUTORIAL_INDEX = EClippyTutorialScript.MenuTutorial_Completed;
        private const EClippyTutorialScript CST_STARTING_DUCKTUTORIAL_INDEX = EClippyTutorialScript.DuckTutorial_Intro;
        private const EClippyTutorialScript CST_ENDING_DUCKTUTORIAL_INDEX = EClippyTutorialScript.DuckTutorial_Completed;
        private const EClippyTutorialScript CST_STARTING_CLAWMACHINETUTORIAL_INDEX = EClippyTutorialScript.ClawMachineTutorial_Intro;
        private const EClippyTutorialScript CST_ENDING_CLAWMACHINETUTORIAL_INDEX = EClippyTutorialScript.ClawMachineTutorial_Completed;
        
        /// <summary>
        /// Matched against the taskId strings delivered by the gameplay task events and used as a
        /// key into gameTasks.
        /// </summary>
        private const string CST_TASK_WATERCOOLER_REPAIR = "waterCoolerRepair";

        private const string CST_TASK_UNLOCK_O2 = "sabotageActivatorO2";

        private const float CST_MAX_MOVE_PLAYER_TIME = 1.5f;
        private const float CST_MAX_MOVE_MININAP_TIME = 1f;

        /// <summary>
        /// Seconds of real time between typed characters. A 50-character message takes about 50 ×
        /// 0.02 = 1 second, whatever Time.timeScale is.
        /// </summary>
        private const float CST_TYPE_SPEED = 0.02f;
        /// <summary>
        /// Normalized scroll units per unscaled second used by SmoothScrollTo, so scrolling from 0
        /// to 1 takes 4 seconds.
        /// </summary>
        private const float CST_SCROLL_SPEED = 0.25f;

        /// <summary>
        /// Cooldown put on the USE action at the end of the goose intro, right after the interactor
        /// raycast.
        /// </summary>
        private const float CST_USE_COOLDOWN = 0.25f;

        /// <summary>
        /// Non-null exactly while a message panel counts as open. IsTutorialMessageOpened,
        /// CloseTutorialMessage and the default branch of ShowNextMessage all test it.
        /// </summary>
        private ClippyTutorialScript currentScript;
        /// <summary>
        /// Arrow state passed to CinemachineView each time a message is shown or closed.
        /// CloseTutorialMessage clears it.
        /// </summary>
        private ClippyTutorialArrows currentArrows;

        /// <summary>
        /// Kept so that a new message can stop the typing of the previous one. TypeMessage sets it
        /// back to null when it finishes.
        /// </summary>
        private Coroutine typeCoroutine;
        private Coroutine scrollCoroutine;

        /// <summary>
        /// True while TypeMessage is emitting characters. It blocks ShowNextMessage and makes
        /// Update keep the scroll view on the text.
        /// </summary>
        private bool isTyping;

        /// <summary>
        /// Counted down by Update only while positive, so it can end slightly below zero.
        /// </summary>
        private float useTimer;

        private float moveTimer;

        /// <summary>
        /// Loaded from the saved options by ShowTutorialPopup or replaced by UpdateTutorialOptions.
        /// ShowTutorialMessage sets and saves tutorialCompleted, and PlayerNeedsToCompleteTutorial
        /// reads it.
        /// </summary>
        private GGDTutorialOptions tutorialOptions;

        public static bool IsMobile;

        #region MonoBehaviour

        private void Update()
        {
            // Nothing runs until the game scene is loaded, so timers stay frozen and the scroll
            // view is not driven before then.
            if (!NetworkController.HasLoadedGameScene())
                return;

            if (useTimer > 0f)
                useTimer -= Time.deltaTime;

            if (moveTimer > 0f)
                moveTimer -= Time.deltaTime;

            // During the duck kill and vent-found states, interactables are locked again every
            // frame. Anything that unlocks them in the meantime is overridden until the state
            // changes.
            if (currentState == EClippyTutorialState.DuckTutorial_KillPlayer)
            {
                DisableInteractables(true);
            }
            else if (currentState == EClippyTutorialState.DuckTutorial_VentFound)
            {
                DisableInteractables(true);
            }

            // While typing, the scroll view follows the growing text. Example: content height 300
            // and viewport 200 give a difference of 100, and with the text anchored at y = 40 the
            // position becomes 1 − 40/100 = 0.6.
            if (isTyping)
            {
                float heightDifference = Mathf.Abs(scrollRect.content.sizeDelta.y - scrollRect.viewport.sizeDelta.y);
                scrollRect.verticalNormalizedPosition = (1f - tutorialText.rectTransform.anchoredPosition.y / heightDifference);
            }
        }

        private void OnDisable()
        {
            // Listeners are removed whenever the object is disabled. AddGameEventsCallbacks must
            // be called again to receive events after re-enabling.
            RemoveGameEventsCallback();
        }

        private void OnDestroy()
        {
            // Uses Unity's destroyed-object comparison on the serialized canvas, so removal only
            // runs while that reference still resolves.
            if (canvas)
                RemoveGameEventsCallback();
        }

        #endregion

        #region Methods

        #region GameEvents

        /// <summary>
        /// Public and not called from the MonoBehaviour hooks, so the owner has to call it.
        /// OnMiniMapOpened is attached to both the light and the full minimap action.
        /// </summary>
        public void AddGameEventsCallbacks()
        {
            GameplayManager.Instance.phaseLobbyIntroMatchStarted.AddListener(OnRoundStart);

            GameplayManager.Instance.phaseGameStarted.AddListener(OnGameUpdate);
            GameplayManager.Instance.onLocalTaskCompleted.AddListener(OnLocalTaskCompleted);
            GameplayManager.Instance.onLocalSabotageStarted.AddListener(OnSabotageStart);
            GameplayManager.Instance.onLocalTaskTargeted.AddListener(OnLocalTaskTargeted);
            GameplayManager.Instance.onLocalInteractableEntered.AddListener(OnLocalInteractableEntered);
            GameplayManager.Instance.onLocalVentInteractableEntered.AddListener(OnLocalVentInteractableEntered);
            GameplayManager.Instance.onLocalEnteredVent.AddListener(OnLocalEnteredVent);
            GameplayManager.Instance.onLocalEnteredDifferentVent.AddListener(OnLocalEnteredDifferentVent);

            GameplayManager.Instance.meetingRoundStarted.AddListener(OnMeetingStart);
            GameplayManager.Instance.playerDeath.AddListener(OnPlayerDeath);
            GameplayManager.Instance.playerVoted.AddListener(OnPlayerVote);

            GameplayManager.Instance.openChatPanelLightAction.AddListener(OnChatPanelOpened);
            GameplayManager.Instance.openMiniMapLightAction.AddListener(OnMiniMapOpened);
            GameplayManager.Instance.openMiniMapAction.AddListener(OnMiniMapOpened);
            GameplayManager.Instance.openHelpPanelLightAction.AddListener(OnHelpPanelOpened);
            GameplayManager.Instance.openSabotagePanelAction.AddListener(OnSabotagePanelOpened);
        }

        private void RemoveGameEventsCallback()
        {
            // Mirrors AddGameEventsCallbacks one for one, so both lists must change together.
            GameplayManager.Instance.phaseLobbyIntroMatchStarted.RemoveListener(OnRoundStart);

            GameplayManager.Instance.phaseGameStarted.RemoveListener(OnGameUpdate);
            GameplayManager.Instance.onLocalTaskCompleted.RemoveListener(OnLocalTaskCompleted);
            GameplayManager.Instance.onLocalSabotageStarted.RemoveListener(OnSabotageStart);
            GameplayManager.Instance.onLocalTaskTargeted.RemoveListener(OnLocalTaskTargeted);
            GameplayManager.Instance.onLocalInteractableEntered.RemoveListener(OnLocalInteractableEntered);
            GameplayManager.Instance.onLocalVentInteractableEntered.RemoveListener(OnLocalVentInteractableEntered);
            GameplayManager.Instance.onLocalEnteredVent.RemoveListener(OnLocalEnteredVent);
            GameplayManager.Instance.onLocalEnteredDifferentVent.RemoveListener(OnLocalEnteredDifferentVent);

            GameplayManager.Instance.meetingRoundStarted.RemoveListener(OnMeetingStart);
            GameplayManager.Instance.playerDeath.RemoveListener(OnPlayerDeath);
            GameplayManager.Instance.playerVoted.RemoveListener(OnPlayerVote);

            GameplayManager.Instance.openChatPanelLightAction.RemoveListener(OnChatPanelOpened);
            GameplayManager.Instance.openMiniMapLightAction.RemoveListener(OnMiniMapOpened);
            GameplayManager.Instance.openMiniMapAction.RemoveListener(OnMiniMapOpened);
            GameplayManager.Instance.openHelpPanelLightAction.RemoveListener(OnHelpPanelOpened);
            GameplayManager.Instance.openSabotagePanelAction.RemoveListener(OnSabotagePanelOpened);
        }

        private void OnGameUpdate()
        {
        }

        private void OnLocalTaskCompleted(string taskId)
        {
            // Only two index windows react: the goose meeting window (ClosePanel_MeetingChat3 to
            // ClosePanel3) and the duck window (UnlockA1_Completed to CallSabotage_Maze).
            // Completions outside them pass through.
            if (currentIndex >= (int)EClippyTutorialScript.GooseTutorial_ClosePanel_MeetingChat3 && currentIndex <= (int)EClippyTutorialScript.GooseTutorial_ClosePanel3)
            {
                if (taskId == CST_TASK_WATERCOOLER_REPAIR)
                {
                    // Finishing the water cooler sends step "2", unlocks the interactables locked
                    // when it was targeted, and unsubscribes this handler, so later completions do
                    // not reach it until AddGameEventsCallbacks runs again.
                    GameplayManager.Instance.CmdTryGameTaskStep(taskId, "2");

                    DisableInteractables(false);

                    GameplayManager.Instance.onLocalTaskCompleted.RemoveListener(OnLocalTaskCompleted);
                }
            }
            else if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_UnlockA1_Completed && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_CallSabotage_Maze)
            {
                if (taskId == CST_TASK_UNLOCK_O2)
                {
                    // Dropping the cached O2 task means a later PressInteract step has nothing to
                    // allow until the task is targeted again.
                    duckTutorial_UnlockO2 = null;
                }
            }
        }

        private void OnLocalTaskTargeted(string taskId)
        {
            if (currentIndex >= (int)EClippyTutorialScript.GooseTutorial_ClosePanel_MeetingChat3 && currentIndex <= (int)EClippyTutorialScript.GooseTutorial_ClosePanel3)
            {
                if (taskId == CST_TASK_WATERCOOLER_REPAIR)
                {
                    // Targeting the water cooler in the goose window opens its task flow directly
                    // and locks every other interactable. OnLocalTaskCompleted lifts that lock.
                    MenuManager.Instance.OpenTaskUseFlow(taskId);

                    DisableInteractables(true);
                }
            }
            else if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_UnlockA1_Completed && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_CallSabotage_Maze)
            {
                if (taskId == CST_TASK_UNLOCK_O2)
                {
                    // Caches the O2 task for the UnlockA1 steps; the gameTasks lookup expects the
                    // id to be present.
                    duckTutorial_UnlockO2 = GameplayManager.Instance.gameTasks[taskId];
                }
            }
        }

        private void OnLocalInteractableEntered(Interactable interactable)
        {
            // In the goose window, every interactable the player walks into is made unusable, so
            // the tutorial alone decides what can be used.
            if (currentIndex >= (int)EClippyTutorialScript.GooseTutorial_ClosePanel_MeetingChat3 && currentIndex <= (int)EClippyTutorialScript.GooseTutorial_ClosePanel3)
            {
                if (interactable.GetComponent<GameTask>() is GameTask task)
                {
                    if (task.taskId == CST_TASK_WATERCOOLER_REPAIR)
                    {
                        // Copies the task's interactable flag onto the cached water cooler before
                        // clearing it, then sends step "1". This relies on
                        // gooseTutorial_WaterCooler having been cached by the WaterCoolerTask
                        // step.
                        gooseTutorial_WaterCooler.interactable = task.interactable;
                        task.interactable = false;

                        GameplayManager.Instance.CmdTryGameTaskStep(gooseTutorial_WaterCooler.taskId, "1");
                    }
                    else
                    {
                        task.interactable = false; /// no tasks
                    }
                }
                else if (interactable is ServerPanel panel)
                {
                    // Server panels are switched off through their own interactable member, not
                    // through a GameTask.
                    panel.interactable = false;
                }
                else
                {
                    interactable.interactable = false;
                }
            }
            else if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_PressN && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_CallSabotagePostKill)
            {
                // Between PressN and CallSabotagePostKill every task is locked. The O2 unlock task
                // also switches the local "use" button off.
                if (interactable.GetComponent<GameTask>() is GameTask task)
                {
                    task.interactable = false;

                    if (task.taskId == CST_TASK_UNLOCK_O2)
                    {
                        GetLocalButton("use").isOn = false;
                    }
                }
            }
        }

        private void OnLocalVentInteractableEntered(VentHandler vent)
        {
            // Between VentReplacement_Wires and MAVents, vents cannot be entered directly. The
            // sabotage button is only switched off while the local AI is in the WANDER state.
            if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_VentReplacement_Wires && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_VentReplacement_MAVents)
            {
                vent.interactable = false;

                if (WorldManager.Instance.LocalPlayer.aiHandler.state == EAIState.WANDER)
                {
                    GetLocalButton("sabotage").isOn = false; /// prevent auto sabotage UI icon opening when near vent
                }
            }
        }

        private void OnLocalEnteredVent(VentHandler vent)
        {
            if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_VentReplacement_Wires && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_VentReplacement_MAVents)
            {
                GetLocalButton("sabotage").isOn = false; /// disable sabotage UI while in vent
            }
        }

        private void OnLocalEnteredDifferentVent(VentHandler vent)
        {
            // Moving into another vent between MAVents and VentReplacement_Completed tells the
            // gameplay manager to advance the AI player to its next area.
            if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_VentReplacement_MAVents && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_VentReplacement_Completed)
            {
                GameplayManager.Instance.EventNextArea(NetworkManager.playerAI);
            }
        }

        private void OnPlayerVote(string voter, string voted)
        {
            // A vote by the local player between ClosePanel1 and ClosePanel_MeetingChat3 is
            // handled as if chat had been opened. OnChatPanelOpened then acts only if currentState
            // matches one of its branches.
            if (currentIndex >= (int)EClippyTutorialScript.GooseTutorial_ClosePanel1 && currentIndex <= (int)EClippyTutorialScript.GooseTutorial_ClosePanel_MeetingChat3)
            {
                if (voter == WorldManager.Instance.LocalPlayerId)
                    OnChatPanelOpened();
            }
        }

        private void OnMeetingStart()
        {
            GetLocalButton("report").isOn = false; /// hide report button during meeting

            // The UseTask state locked movement at ActionsAndTask_Task8, so a meeting that starts
            // mid-task unlocks movement and cancels the task flow.
            if (currentState == EClippyTutorialState.GooseTutorial_UseTask)
            {
                DisableLocalMovement(false);

                WorldManager.Instance.LocalPlayer.CancelTaskFlow();
            }
        }

        private void OnRoundStart(bool firstRound)
        {
            // Only the first round matters. Entering it in ClosePanel_MeetingChat3 locks
            // interactables again.
            if (!firstRound)
                return;

            if (currentState == EClippyTutorialState.GooseTutorial_ClosePanel_MeetingChat3)
            {
                DisableInteractables(true);
            }
        }

        private void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
        {
            // Acts only inside the DuckTutorial_KillPlayer to SabotageAbilityIntro_GoStart window,
            // and only when the killed entity's name equals the local player id.
            if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_KillPlayer && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_SabotageAbilityIntro_GoStart)
            {
                if (WorldManager.Instance.LocalPlayerId != _killed.name)
                    return;

                // Outside a vent, the first AI entity with the Spy role becomes tutorialPlayer.
                // The break keeps the first match, and if no entity is a Spy the previous value
                // stays.
                if (!WorldManager.Instance.LocalPlayer.isInVent)
                {
                    PlayableEntity aiEntity = NetworkManager.playerAI;

                    for (int i = 0; i < aiEntity.aiEntities.Count; ++i)
                    {
                        PlayableEntity entity = aiEntity.aiEntities[i];

                        if (entity.identity.playerRole == RoleType.Spy)
                        {
                            aiEntity.tutorialPlayer = entity.name;

                            break;
                        }
                    }
                }
            }
        }

        private void OnSabotageStart(string sabotageId)
        {
            if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_SabotagePanel_Animator && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_SabotagePanel)
            {
                // Starting this sabotage inside the panel window turns peck-and-claw input back
                // on, after StartClippyScript_DuckTutorial_SabotageUnlocked turned it off. It also
                // reports the sabotage as completed to the HUD at once.
                if (sabotageId == "haltTasksO2") /// unlock O2
                {
                    PeckClawManager.Instance.ToggleInput(true);

                    HudManager.Instance.HandleSabotageCompleted(sabotageId);
                }
            }
        }

        private void OnChatPanelOpened()
        {
            // The first two states only record that chat was opened; the step waiting on that
            // state reads the flag.
            if (currentState == EClippyTutorialState.GooseTutorial_ChatParts)
            {
                gooseTutorial_OpenChatPart1 = true;
            }
            else if (currentState == EClippyTutorialState.GooseTutorial_ClosePanel_MeetingChat)
            {
                gooseTutorial_OpenChatPart2 = true;
            }
            else if (currentState == EClippyTutorialState.GooseTutorial_ClosePanel_MeetingChat3)
            {
                // Clears the target's movement instructions, then jumps straight to the
                // ClosePanel1 script under the Dummy state. Dummy has no case in ShowNextMessage,
                // so later Next presses only advance the index.
                WorldManager.Instance.LocalPlayer.targetEntity.movementEntityHandler.RemoveInstructions();

                SetState(EClippyTutorialState.GooseTutorial_ClosePanel_Dummy);
                SetCurrentIndex(EClippyTutorialScript.GooseTutorial_ClosePanel1);

                StartScript(EClippyTutorialScript.GooseTutorial_ClosePanel1, new ClippyTutorialArrows(true, false, true, false, false, false, false, false, false, false, false, false, false, false));
            }
        }

        private void OnMiniMapOpened()
        {
            if (currentState == EClippyTutorialState.GooseTutorial_MiniMap)
            {
                gooseTutorial_OpenMiniMap_Game = true;
            }
            else if (currentState == EClippyTutorialState.GooseTutorial_MiniMap_Meeting)
            {
                gooseTutorial_OpenMiniMap_Meeting = true;
            }
        }

        private void OnHelpPanelOpened()
        {
            if (currentState == EClippyTutorialState.GooseTutorial_HelpPanel)
            {
                gooseTutorial_OpenHelpPanel = true;
            }
        }

        /// <summary>
        /// Opening the sabotage panel between Wires and GoVent marks the vent tutorial flag as
        /// done.
        /// </summary>
        private void OnSabotagePanelOpened()
        {
            if (currentIndex >= (int)EClippyTutorialScript.DuckTutorial_VentReplacement_Wires && currentIndex <= (int)EClippyTutorialScript.DuckTutorial_VentReplacement_GoVent)
            {
                duckTutorial_VentTutorialCompleted = true;
            }
        }
        #endregion

        public void StartScript(ClippyTutorialScript script, ClippyTutorialArrows arrows, bool invokeHideCallback = true)
        {
            // CloseTutorialMessage resets currentState to None, so the state is saved first and
            // restored afterwards, and the new script keeps whatever state the caller set.
            // Arguments such as currentArrows.MoveRightSelection() are evaluated before this runs,
            // so before the close clears the arrows.
            EClippyTutorialState state = currentState;

            if (currentScript != null)
                CloseTutorialMessage(invokeHideCallback);

            currentState = state;

            currentScript = script;
            currentArrows = arrows;

            // The start popup is hidden whenever a script opens.
            startPopup.SetActive(false);

            ShowTutorialMessage();
        }

        /// <summary>
        /// Shows the message chosen by messageIndex: it records completion for Outro messages,
        /// picks the panel side, restarts typing and updates the arrows. Until TypeMessage
        /// finishes, the Next button stays hidden and the blocker stays up.
        /// </summary>
        public void ShowTutorialMessage()
        {
            // currentIndex is shared with the EClippyTutorialScript values: the script's message is
            // the one at its place from its tutorial's starting index (messageIndex).
            if (currentScript == null || messageIndex < 0 || messageIndex >= currentScript.messages.Length)
                return;

            // An Outro message from any track marks the tutorial completed in the saved options as
            // soon as it is shown, before the player presses Next.
            if (currentScript.messages[messageIndex].Key == EClippyTutorialMessage.GooseTutorial_Outro ||
                currentScript.messages[messageIndex].Key == EClippyTutorialMessage.MenuTutorial_Outro ||
                currentScript.messages[messageIndex].Key == EClippyTutorialMessage.DuckTutorial_Outro ||
                currentScript.messages[messageIndex].Key == EClippyTutorialMessage.ClawMachineTutorial_Outro)
            {
                NetworkLogger.Log("(Unity) " + gameObject.name + ".ShowTutorialMessage() - Tutorial Completed", EDebugType.TUTORIAL);

                tutorialOptions.tutorialCompleted = true;

                OptionsDataManager.RequestSaveTutorialOptions(tutorialOptions);
            }

            // LEFT shows the first child of tutorialPanel and any other orientation shows the
            // second. Every other child is hidden, so the panel needs at least two children for
            // the right-hand layout.
            int orientationIndex = currentScript.orientation == EClippyTutorialOrientation.LEFT ? 0 : 1;

            for (int i = 0; i < tutorialPanel.childCount; ++i)
            {
                tutorialPanel.GetChild(i).gameObject.SetActive(i == orientationIndex);
            }

            NetworkLogger.Log("StartScript()" +
                "\nmessages: " + string.Join(", ", currentScript.messages) +
                "\nnot null: " + currentScript.messages[messageIndex].Value +
                "\nmessage: " + currentScript.messages[messageIndex].Value.message, EDebugType.TUTORIAL);

            // Stopping the old coroutine first keeps two typers from appending into the same text.
            if (typeCoroutine != null)
                StopCoroutine(typeCoroutine);

            typeCoroutine = StartCoroutine(TypeMessage(currentScript.messages[messageIndex], currentScript.messages[messageIndex].Value.message));

            // The camera view gets the arrows together with the current index, so callers must set
            // currentIndex before showing a message.
            CinemachineView.SetTutorialArrowState(currentIndex, currentArrows);

            SetNextButtonActive(false);
            SetBlockerActive(true);
        }

        public void CloseTutorialMessage(bool invokeHideCallback = true)
        {
            // Returns when no script is open, so a second close in a row does nothing.
            if (currentScript == null)
                return;

            if (invokeHideCallback)
            {
                NetworkLogger.Log("(Unity) " + name + ".CloseTutorialMessage() - Invoking tutorial hide callback: " + currentIndex, EDebugType.TUTORIAL);

                // The hide callback drops the cached water cooler when closing between Selection4
                // and Moving. Callers that pass false keep it.
                if (currentIndex >= (int)EClippyTutorialScript.GooseTutorial_WaterCooler_Selection4 &&
                    currentIndex <= (int)EClippyTutorialScript.GooseTutorial_WaterCooler_Moving)
                    gooseTutorial_WaterCooler = null;
            }

            currentState = EClippyTutorialState.None;

            currentScript = null;

            SetNextButtonActive(false);
            SetBlockerActive(false);

            // Arrows are cleared and pushed with the current index, so the camera view removes
            // them.
            currentArrows.ClearAll();

            CinemachineView.SetTutorialArrowState(currentIndex, currentArrows);
        }

        public bool IsTutorialMessageOpened()
        {
            return currentScript != null;
        }

        public void ClearTutorialStarted()
        {
            // Resets every goose, duck and claw flag and isTyping, and marks the tutorial as not
            // started. ClearTutorialFlags sets TutorialStarted the other way and resets a smaller
            // set.
            TutorialStarted = false;
            gooseTutorial_MovePlayer = false;
            gooseTutorial_SensorAbilityEnabled = false;
            gooseTutorial_UseSensorAbility = false;
            gooseTutorial_OpenTask = false;
            gooseTutorial_FoundTask = false;
            gooseTutorial_OpenChatPart1 = false;
            gooseTutorial_OpenChatPart2 = false;
            gooseTutorial_OpenMiniMap_Game = false;
            gooseTutorial_OpenMiniMap_Meeting = false;
            gooseTutorial_OpenHelpPanel = false;
            gooseTutorial_TutorialCompleted = false;

            duckTutorial_KillPlayer = false;
            duckTutorial_OpenSabotagePanel = false;
            duckTutorial_TaskFound = false;
            duckTutorial_CloseUseTask = false;
            duckTutorial_VentFound = false;
            duckTutorial_InVentTutorial = false;
            duckTutorial_VentTutorialCompleted = false;
            duckTutorial_CallSabotage = false;
            duckTutorial_CallSabotageCompleted = false;

            clawMachineTutorial_ClawMachine = false;
            clawMachineTutorial_PeckAndClaw = false;

            isTyping = false;
        }

        private IEnumerator TypeMessage(KeyValuePair<EClippyTutorialMessage, ClippyTutorialMessage> message, string messageToType)
        {
            // Adds one character per CST_TYPE_SPEED of real time, so pausing Time.timeScale does
            // not stop the typing. isTyping is only set inside the loop, so an empty message never
            // sets it and finishes at once.
            tutorialText.text = string.Empty;

            for (int i = 0; i < messageToType.Length; i++)
            {
                tutorialText.text += messageToType[i];
                isTyping = true;

                yield return new WaitForSecondsRealtime(CST_TYPE_SPEED);
            }

            // isTyping must be cleared before ShowNextMessage runs, because that method returns
            // early while typing. Messages with overrideTypable advance by themselves; the others
            // wait for the Next button.
            isTyping = false;
            typeCoroutine = null;

            if (message.Value.overrideTypable)
                ShowNextMessage();
            else
                SetNextButtonActive(true);
        }

        private IEnumerator SmoothScrollTo(float target)
        {
            // Moves the scroll position up toward target at CST_SCROLL_SPEED per unscaled second
            // and stops when it gets there. MoveTowards never overshoots, and a start at or above
            // target exits without moving.
            while (scrollRect.verticalNormalizedPosition < target)
            {
                scrollRect.verticalNormalizedPosition = Mathf.MoveTowards(scrollRect.verticalNormalizedPosition, target, CST_SCROLL_SPEED * Time.unscaledDeltaTime);

                yield return 0;
            }

            scrollCoroutine = null;
        }

        /// <summary>
        /// Entry point for the Next button and for auto-advancing messages. Each case runs the side
        /// effects tied to one currentIndex, and most then jump to default, which adds one to the
        /// index and shows that message. Cases that end with break leave the index where they set
        /// it.
        /// </summary>
        public void ShowNextMessage()
        {
            // Ignored while typing, in state None, or in GooseTutorial_UseTask. UseTask moves on
            // only through the task panel's close callback set up at ActionsAndTask_Task8.
            if (isTyping || currentState == EClippyTutorialState.None || currentState == EClippyTutorialState.GooseTutorial_UseTask)
                return;

            SetNextButtonActive(false);

            // Both coroutines are stopped so that a click mid-scroll or mid-type does not leave an
            // old animation running alongside the new message.
            if (scrollCoroutine != null)
                StopCoroutine(scrollCoroutine);

            if (typeCoroutine != null)
                StopCoroutine(typeCoroutine);

            switch (currentState)
            {
                #region GooseTutorial

                case EClippyTutorialState.GooseTutorial_Intro:
                    {
                        // At Selection7 the local AI switches to PLAYER_ESCORT, and the server is
                        // told to enable player-controlled go-to, passing whether the player is on
                        // keyboard.
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_Intro_Selection7)
                        {
                            WorldManager.Instance.LocalPlayer.aiHandler.SetBehaviorState(EAIState.PLAYER_ESCORT);
                            SetInstruction.SendToggleServerPlayerControlledGoTo(WorldManager.Instance.LocalPlayerId, true, InputManager.Instance.IsUsingKeyboard);

                            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_GOOSETUTORIAL_INDEX);
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_Intro_End)
                        {
                            // At Intro_End the interactor raycasts once, USE is put on the 0.25 s
                            // cooldown, and movement is unlocked.
                            WorldManager.Instance.LocalPlayer.gameEntity.interactor.InteractRaycast();

                            HudManager.Instance.SetCooldown(EInputActions.USE, CST_USE_COOLDOWN);

                            DisableLocalMovement(false);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_SensorAbility:
                    {
                        // Reaching the Charges message jumps to the ActionsAndTask state at Task1.
                        // It clears the scan-pressed flag and unlocks interactables; default then
                        // leaves the index one past Task1.
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_SensorAbility_Charges)
                        {
                            SetState(EClippyTutorialState.GooseTutorial_ActionsAndTask);
                            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_ActionsAndTask_Task1);

                            GetLocalCooldownButton("scan").isScanPressed = false;

                            DisableInteractables(false);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_ActionsAndTask:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_ActionsAndTask_Task2)
                        {
                            // Hooks the callback-button press: each press shows the undo arrow and
                            // reopens the ActionsAndTask script without the hide callback, keeping
                            // the current state.
                            UICooldownButton scan = GetLocalCooldownButton("scan");

                            InputMaster.Instance.cbPressAction.AddListener(() =>
                            {
                                currentArrows.ShowUndo();
                                CinemachineView.SetTutorialArrowState(currentIndex, currentArrows);

                                StartScript(EClippyTutorialScript.GooseTutorial_ActionsAndTask, currentArrows, false);
                            });
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_ActionsAndTask_DuringScan)
                        {
                            UICooldownButton scan = GetLocalCooldownButton("scan");

                            // Hooks the scan press. With accessibility on, the message closes and
                            // the "report" button (or "scanner" when the player is dead) is marked
                            // as scanned and switched off, then the step jumps to
                            // AfterScan_CreationCompleted.
                            InputMaster.Instance.scanPressAction.AddListener(() =>
                            {
                                if (tutorialOptions.UsingAccessibility == true)
                                {
                                    CloseTutorialMessage(false);

                                    UICooldownButton scanner = GetLocalCooldownButton(PlayerHandler.Instance.playerIsAlive ? "report" : "scanner");

                                    scanner.isScanPressed = true;
                                    scanner.SetOn(false);

                                    SetState(EClippyTutorialState.GooseTutorial_AfterScan);
                                    SetCurrentIndex(EClippyTutorialScript.GooseTutorial_AfterScan_CreationCompleted);

                                    ShowTutorialMessage();
                                }
                                else
                                {
                                    // Without accessibility, the scan press only fires the
                                    // animator's Use trigger.
                                    NetworkLogger.Log("(Unity) " + gameObject.name + ".ShowNextMessage() - Entering place: Correct Path - invoking animator trigger..");

                                    GameplayManager.Instance.gameAnimator.SetTrigger("Use");
                                }
                            });
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_ActionsAndTask_Task8)
                        {
                            // Task8 enters UseTask, which blocks Next, locks movement, offers the
                            // USETASK world action and allows only the water cooler task.
                            currentArrows.exclamation = false;

                            SetState(EClippyTutorialState.GooseTutorial_UseTask);

                            DisableLocalMovement(true);

                            WorldManager.Instance.LocalPlayer.handler.AddWorldAction(WorldAction.USETASK);

                            GameplayManager.Instance.AllowTask(gooseTutorial_WaterCooler.taskId);

                            // On USE, movement is unlocked and the USETASK offer removed. The task
                            // panel's close callback then decides what happens next.
                            InputMaster.Instance.actionEvent.AddListener((action) =>
                            {
                                if (action == EInputActions.USE)
                                {
                                    TaskUI taskUI = MenuManager.Instance.GetTaskFlowUI(gooseTutorial_WaterCooler.taskId);

                                    DisableLocalMovement(false);
                                    WorldManager.Instance.LocalPlayer.CancelTaskFlow();

                                    WorldManager.Instance.LocalPlayer.handler.RemoveWorldAction(WorldAction.USETASK);

                                    taskUI.closePanelAction = () =>
                                    {
                                        // A completed task moves to TaskProgress_Duck5 and shows
                                        // it. Otherwise the panel is closed with an error and
                                        // USETASK is offered again, so the player has to repeat
                                        // the task.
                                        if (taskUI.taskIsComplete)
                                        {
                                            SetState(EClippyTutorialState.GooseTutorial_TaskProgress);
                                            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_TaskProgress_Duck5);

                                            ShowTutorialMessage();
                                        }
                                        else
                                        {
                                            taskUI.RefocusGameActionsEvents();

                                            MenuManager.Instance.CloseTaskFlowUI(true, true);

                                            NotificationManager.Instance.CreatePopUpError("Please fix our watercooler to proceed with the tutorial");

                                            WorldManager.Instance.LocalPlayer.handler.AddWorldAction(WorldAction.USETASK);

                                            GameplayManager.Instance.AllowTask(gooseTutorial_WaterCooler.taskId);
                                        }
                                    };
                                }
                            }, true);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_AfterScan:
                    {
                        // At AfterScan_Tasks the message closes silently and the index is set to
                        // AfterScan before the animator trigger. Default then adds one, making it
                        // AfterScan + 1, and its close returns at once because no script is open.
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_AfterScan_Tasks)
                        {
                            CloseTutorialMessage(false);

                            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_AfterScan);

                            GameplayManager.Instance.gameAnimator.SetTrigger("Use");
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_TaskProgress:
                    {
                        // At EmergencyMeeting the message closes, interactables are locked, and
                        // the animator's Use trigger fires.
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_TaskProgress_EmergencyMeeting)
                        {
                            CloseTutorialMessage(false);

                            DisableInteractables(true);

                            GameplayManager.Instance.gameAnimator.SetTrigger("Use");
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_ClosePanel_MeetingChat3:
                    {
                        // At ClosePanel3 the message closes, the OPENPANEL world action is
                        // offered, and the animator's Use trigger fires.
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_ClosePanel3)
                        {
                            CloseTutorialMessage(false);

                            WorldManager.Instance.LocalPlayer.handler.AddWorldAction(WorldAction.OPENPANEL);

                            GameplayManager.Instance.gameAnimator.SetTrigger("Use");
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_ChatParts:
                    {
                        // At ChatParts_End the OPENCHAT action is removed and the local action
                        // reset. The state becomes None before default, so the message default
                        // shows is the last one Next can move past.
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_ChatParts_End)
                        {
                            WorldManager.Instance.LocalPlayer.handler.RemoveWorldAction(WorldAction.OPENCHAT);
                            InputMaster.Instance.localAction = EInputActions.NONE;

                            SetState(EClippyTutorialState.None);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_ClosePanel_MeetingChat:
                    {
                        // At ClosePanel_End the step switches to the Dummy state at ClosePanel1,
                        // and default then moves one past it.
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_ClosePanel_End)
                        {
                            SetState(EClippyTutorialState.GooseTutorial_ClosePanel_Dummy);
                            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_ClosePanel1);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_MiniMap:
                    {
                        // At Exclamation the index is set to MiniMap before the trigger, so
                        // default leaves it at MiniMap + 1.
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_MiniMap_Exclamation)
                        {
                            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_MiniMap);

                            GameplayManager.Instance.gameAnimator.SetTrigger("Use");
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_MiniMap_End)
                        {
                            NotificationManager.Instance.MoveToBubbleBegin(CST_ENDING_GOOSETUTORIAL_INDEX);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_MiniMap_Meeting:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_MiniMap_Meeting)
                        {
                            // The message closes and the minimap arrows are sent through
                            // CmdDisplayGameArrows instead of the local camera view.
                            CloseTutorialMessage(false);

                            ClippyTutorialArrows minimapArrow = new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, true, false, false, true);

                            GameplayManager.Instance.CmdDisplayGameArrows(minimapArrow);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_HelpPanel:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.GooseTutorial_HelpPanel_End)
                        {
                            // Reopens the HelpPanel script with the arrows moved right, without
                            // the hide callback.
                            StartScript(EClippyTutorialScript.GooseTutorial_HelpPanel, currentArrows.MoveRightSelection(), false);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.GooseTutorial_Completed:
                    {
                        // Closes with the hide callback and ends with break, so the index stays at
                        // GooseTutorial_Completed.
                        CloseTutorialMessage();

                        if (skipTutorial)
                            break;

                        TWAGManager.LogEvent("quickplay");

                        MenuManager.Instance.OpenMenu(EMenuType.MATCHMAKING);
                        break;
                    }

                #endregion

                #region DuckTutorial

                case EClippyTutorialState.DuckTutorial_Intro:
                    {
                        // At Intro_Established the matchmaking menu opens and quick play starts.
                        // SetIndexAndState with KillPlayer always counts as initial, so it sets
                        // that state and the DuckTutorial_Intro index; default then adds one and
                        // shows that message.
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_Intro_Established)
                        {
                            MenuManager.Instance.OpenMenu(EMenuType.MATCHMAKING);
                            MenuManager.Instance.QuickPlay(true);

                            SetState(EClippyTutorialState.None);

                            SetIndexAndState(CST_STARTING_DUCKTUTORIAL_INDEX, EClippyTutorialState.DuckTutorial_KillPlayer);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_KillPlayer:
                    {
                        // The kill button is fetched before the index checks because several
                        // branches below use it.
                        UICooldownButton use = GetLocalCooldownButton("kill");

                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_Kill_Decoy)
                        {
                            // At Kill_Decoy the kill button is switched off and set to KILLPLAYER,
                            // and the FIX1 task's arrows are contracted. The WorkTasks script then
                            // opens with interactables locked; falling through to default moves
                            // the index one past Kill_WorkTasks and replaces the typing
                            // StartScript began.
                            use.isOn = false;
                            use.SetState(UICooldownButton.EState.KILLPLAYER);

                            SetState(EClippyTutorialState.DuckTutorial_KillPlayer_Decoy);
                            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_Kill_WorkTasks);

                            GameTask task = MapConstructor.Instance.GetByType(MapConstructor.tasks, EInputActions.FIX1, GameplayManager.Instance.player);
                            task.taskUI.ContractAnimationAllArrows();

                            StartScript(EClippyTutorialScript.DuckTutorial_Kill_WorkTasks, new ClippyTutorialArrows(false, true, false, false, false, false, false, false, false, false, false, false, false, false), false);

                            DisableInteractables(true);
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_Kill_End)
                        {
                            // Kill_End lifts the interactable lock set at Kill_Decoy.
                            DisableInteractables(false);
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_Kill_IntroductionPlayer)
                        {
                            // IntroductionPlayer labels the local player "Duck" before moving the
                            // bubble.
                            WorldManager.Instance.LocalPlayer.contextualHandler.AddLabel("Duck");

                            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 1);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_KillPlayer_Decoy:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_Kill_WorkTasks)
                        {
                            UICooldownButton use = GetLocalCooldownButton("kill");

                            // The callback-button press sets state None, which stops Next, reopens
                            // WorkTasks with empty arrows, and switches the kill button back on.
                            InputMaster.Instance.cbPressAction.AddListener(() =>
                            {
                                SetState(EClippyTutorialState.None);
                                StartScript(EClippyTutorialScript.DuckTutorial_Kill_WorkTasks, new ClippyTutorialArrows(), false);

                                use.isOn = true;
                            }, true);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_SabotageAbilityIntro:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_SabotageAbility_End)
                        {
                            // At SabotageAbility_End the sabotage button is switched off, End2
                            // opens with the hide callback, and a click instruction appears 25
                            // units from the button.
                            UICooldownButton sabotage = GetLocalCooldownButton("sabotage");
                            sabotage.isOn = false;

                            StartScript(EClippyTutorialScript.DuckTutorial_SabotageAbility_End2, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, false, false, false));

                            NotificationManager.Instance.CreatePopUpInstruction(EInstructions.CLICK, sabotage.transform, new Vector2(25f, 25f));
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_SabotageAbility_End2)
                        {
                            // At End2 the sabotage button returns in CRITICAL state and the step
                            // moves to the Critical state at GoStart.
                            UICooldownButton sabotage = GetLocalCooldownButton("sabotage");
                            sabotage.isOn = true;

                            sabotage.SetState(UICooldownButton.EState.CRITICAL);

                            SetState(EClippyTutorialState.DuckTutorial_SabotageAbilityIntro_Critical);
                            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_SabotageAbility_GoStart);

                            StartScript(EClippyTutorialScript.DuckTutorial_SabotageAbility_GoStart, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, true, false, false, false, false));
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_SabotageAbilityIntro_Critical:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_SabotageAbility_GoStart)
                        {
                            UICooldownButton sabotage = GetLocalCooldownButton("sabotage");

                            InputMaster.Instance.cbPressAction.AddListener(() =>
                            {
                                // Assigned directly rather than through SetState; StartScript then
                                // keeps SabotagePanel because it restores the state it saw on
                                // entry.
                                currentState = EClippyTutorialState.DuckTutorial_SabotagePanel;
                                StartScript(EClippyTutorialScript.DuckTutorial_SabotageAbility_GoStart, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, false, false, false), false);

                                sabotage.isOn = false;
                            }, true);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_SabotagePanel:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_SabotagePanel_Animator)
                        {
                            // At SabotagePanel_Animator the gameplay manager is told the player is
                            // sabotaging.
                            GameplayManager.Instance.EventPlayerSabotaging();
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_SabotagePanel_GoSabotage)
                        {
                            // At GoSabotage the sabotage button is switched on and the state
                            // becomes GoSabotage, which has no case, so Next only advances. The
                            // SABOTAGE action restores the SabotagePanel state, and closing the
                            // panel reopens the SabotagePanel script.
                            UICooldownButton sabotage = GetLocalCooldownButton("sabotage");

                            sabotage.isOn = true;

                            SetState(EClippyTutorialState.DuckTutorial_SabotagePanel_GoSabotage);

                            InputMaster.Instance.localAction = EInputActions.NONE;

                            InputMaster.Instance.actionEvent.AddListener((action) =>
                            {
                                if (action == EInputActions.SABOTAGE)
                                {
                                    SetState(EClippyTutorialState.DuckTutorial_SabotagePanel);

                                    SabotagePanel sabotagePanel = MenuManager.Instance.GetMenu<SabotagePanel>(EMenuType.SABOTAGEPANEL);
                                    InputMaster.Instance.localAction = EInputActions.SABOTAGE;

                                    sabotagePanel.closePanelAction = () =>
                                    {
                                        StartScript(EClippyTutorialScript.DuckTutorial_SabotagePanel, currentArrows, false);
                                    };
                                }

                            }, true);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_SabotageSelected:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_SabotageSelected_Exclamation)
                        {
                            // Closes silently and sets the index before the trigger, so default
                            // leaves it at SabotageSelected + 1.
                            CloseTutorialMessage(false);

                            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_SabotageSelected);

                            GameplayManager.Instance.gameAnimator.SetTrigger("Use");
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_SabotageUnlocked:
                    {
                        UICooldownButton use = GetLocalCooldownButton("use");

                        // At Available the step moves to UnlockA1 at GoRight and opens the
                        // UnlockA1 script without the hide callback.
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_SabotageUnlocked_Available)
                        {
                            SetState(EClippyTutorialState.DuckTutorial_UnlockA1);
                            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_UnlockA1_GoRight);

                            StartScript(EClippyTutorialScript.DuckTutorial_UnlockA1, new ClippyTutorialArrows(false, false, false, true, false, false, false, false, false, false, false, false, false, false), false);
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_SabotageUnlocked_Completed)
                        {
                            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 2);
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_UnlockA1_Completed)
                        {
                            // UnlockA1_Completed is handled here while the state is still
                            // SabotageUnlocked: the "use" button is switched on and movement
                            // unlocked.
                            use.isOn = true;
                            DisableLocalMovement(false);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_UnlockA1:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_UnlockA1_PressInteract)
                        {
                            // PressInteract locks movement and allows only the cached O2 task, so
                            // duckTutorial_UnlockO2 must be set by targeting that task beforehand.
                            DisableLocalMovement(true);

                            WorldManager.Instance.LocalPlayer.handler.AddWorldAction(WorldAction.USETASK);

                            GameplayManager.Instance.AllowTask(duckTutorial_UnlockO2.taskId);

                            InputMaster.Instance.actionEvent.AddListener((action) =>
                            {
                                if (action == EInputActions.USE)
                                {
                                    WorldManager.Instance.LocalPlayer.handler.RemoveWorldAction(WorldAction.USETASK);

                                    TaskUI unlockO2 = MenuManager.Instance.GetTaskFlowUI(duckTutorial_UnlockO2.taskId);

                                    // Zeroing the panel's keyboard input timer and delay lets it
                                    // react to keys without waiting.
                                    unlockO2.keyboardInputTimer = 0f;
                                    unlockO2.keyboardInputDelay = 0f;

                                    unlockO2.closePanelAction = () =>
                                    {
                                        // Success returns to UnlockA1 at the Completed index and
                                        // shows it. Failure closes the panel with an error and
                                        // offers the task again, just like the water cooler step.
                                        if (unlockO2.taskIsComplete)
                                        {
                                            SetState(EClippyTutorialState.DuckTutorial_UnlockA1);
                                            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_UnlockA1_Completed);

                                            ShowTutorialMessage();
                                        }
                                        else
                                        {
                                            unlockO2.RefocusGameActionsEvents();

                                            MenuManager.Instance.CloseTaskFlowUI(true, true);

                                            NotificationManager.Instance.CreatePopUpError("Please move A1 into the A on floor to unlock O2");

                                            WorldManager.Instance.LocalPlayer.handler.AddWorldAction(WorldAction.USETASK);

                                            GameplayManager.Instance.AllowTask(duckTutorial_UnlockO2.taskId);
                                        }
                                    };
                                }
                            }, true);
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_UnlockA1_Completed)
                        {
                            UICooldownButton use = GetLocalCooldownButton("use");
                            // Switches the "use" button off again once the unlock is shown as
                            // complete.
                            use.isOn = false;
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_UnlockA1_Completed:
                    {
                        // This state closes silently and ends with break, so the index stays at
                        // UnlockA1_Animator when the trigger fires.
                        CloseTutorialMessage(false);

                        SetCurrentIndex(EClippyTutorialScript.DuckTutorial_UnlockA1_Animator);

                        GameplayManager.Instance.gameAnimator.SetTrigger("Use");

                        break;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_PressN:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_PressN_Panel)
                        {
                            // At PressN_Panel the bubble moves and the state becomes
                            // PressN_Completed; default still advances the index.
                            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 4);

                            SetState(EClippyTutorialState.DuckTutorial_PressN_Completed);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_PressN_Completed:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_PressN_End)
                        {
                            // At PressN_End the state becomes None, so the message default shows
                            // next cannot be moved past with Next.
                            SetState(EClippyTutorialState.None);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_CallSabotage:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_CallSabotage_Animator)
                        {
                            GetLocalCooldownButton("use").isOn = false; /// prevent entering tasks during kill

                            CloseTutorialMessage(false);

                            GameplayManager.Instance.gameAnimator.SetTrigger("Use");
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_CallSabotage_Critical1)
                        {
                            SetState(EClippyTutorialState.DuckTutorial_CallSabotage_Maze);

                            GameplayManager.Instance.EventPlayerSabotaging();
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_CallSabotage_Maze:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_CallSabotage_Maze)
                        {
                            // Switches the sabotage button off and opens the maze script without
                            // the hide callback.
                            UICooldownButton use = GetLocalCooldownButton("sabotage");
                            use.isOn = false;

                            StartScript(EClippyTutorialScript.DuckTutorial_CallSabotage_Maze, new ClippyTutorialArrows(true, false, true, false, false, false, false, false, false, false, false, false, false, false), false);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_CallSabotagePostKill:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_CallSabotagePostKill_Completed)
                        {
                            // Sets the sabotage panel's close callback: closing it moves to the
                            // PostKill_Completed state and shows the current message.
                            SabotagePanel sabotagePanel = MenuManager.Instance.GetMenu<SabotagePanel>(EMenuType.SABOTAGEPANEL);
                            InputMaster.Instance.localAction = EInputActions.SABOTAGE;

                            sabotagePanel.closePanelAction = () =>
                            {
                                SetState(EClippyTutorialState.DuckTutorial_CallSabotagePostKill_Completed);

                                ShowTutorialMessage();
                            };
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_VentReplacement:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentReplacement_Wires)
                        {
                            // At Wires the sabotage button is switched off and the local action
                            // reset. A click instruction is put on the panel's first button, so
                            // the panel must expose at least one button.
                            UICooldownButton close = GetLocalCooldownButton("sabotage");
                            close.isOn = false;

                            SabotagePanel panel = MenuManager.Instance.GetMenu<SabotagePanel>(EMenuType.SABOTAGEPANEL);
                            InputMaster.Instance.localAction = EInputActions.NONE;

                            NotificationManager.Instance.CreatePopUpInstruction(EInstructions.CLICK, panel.Buttons[0].transform, new Vector2(25f, 25f));
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentReplacement_GoVent)
                        {
                            // At GoVent the instruction popup is removed, the state moves on, and
                            // GoVent opens with the arrows moved down.
                            NotificationManager.Instance.RemovePopupInstruction();

                            SetState(EClippyTutorialState.DuckTutorial_VentReplacement_Completed);

                            StartScript(EClippyTutorialScript.DuckTutorial_VentReplacement_GoVent, currentArrows.MoveDownBox(), false);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_VentReplacement_Completed:
                    {
                        UICooldownButton vent = GetLocalCooldownButton("vent");
                        UICooldownButton sabotage = GetLocalCooldownButton("sabotage");

                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentReplacement_InVent)
                        {
                            // At InVent the state becomes CompletedReplacement and the server is
                            // asked to advance to the next area.
                            SetState(EClippyTutorialState.DuckTutorial_VentReplacement_CompletedReplacement);
                            GameplayManager.Instance.CmdEventNextArea();
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentReplacement_VentsClosed)
                        {
                            // At VentsClosed the vent and sabotage buttons are switched off and
                            // interactables unlocked. The script opens with only the A1 arrow set.
                            vent.isOn = false;
                            sabotage.isOn = false;

                            DisableInteractables(false);

                            ClippyTutorialArrows left = new ClippyTutorialArrows();
                            left.SetArrowState(ClippyTutorialArrows.ARROW_A1, true);

                            StartScript(EClippyTutorialScript.DuckTutorial_VentReplacement_VentsClosed, left, false);
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentReplacement_Ducks)
                        {
                            // At Ducks the step hands over to the VentTutorial state with both
                            // buttons switched off.
                            SetState(EClippyTutorialState.DuckTutorial_VentTutorial);

                            vent.isOn = false;
                            sabotage.isOn = false;
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_VentReplacement_CompletedReplacement:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentReplacement_Completed)
                        {
                            UICooldownButton vent = GetLocalCooldownButton("vent");
                            // At VentReplacement_Completed the vent button comes back on in
                            // CRITICAL state.
                            vent.SetState(UICooldownButton.EState.CRITICAL);

                            vent.isOn = true;
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_VentTutorial:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentTutorial_PressInteract)
                        {
                            UICooldownButton vent = GetLocalCooldownButton("vent");

                            // PressInteract locks movement and offers the VENT action. On USE the
                            // vent button is switched on, movement unlocked, the action removed,
                            // and the script reopened with the arrows moved up.
                            DisableLocalMovement(true);

                            WorldManager.Instance.LocalPlayer.handler.AddWorldAction(WorldAction.VENT);

                            InputMaster.Instance.actionEvent.AddListener((action) =>
                            {
                                if (action == EInputActions.USE)
                                {
                                    vent.isOn = true;

                                    DisableLocalMovement(false);

                                    WorldManager.Instance.LocalPlayer.handler.RemoveWorldAction(WorldAction.VENT);

                                    StartScript(EClippyTutorialScript.DuckTutorial_VentTutorial, currentArrows.MoveUpBox(), false);
                                }
                            }, true);
                        }
                        else if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentTutorial_InVent)
                        {
                            // At InVent the step moves to BeforeEnter at GoVent, unlocks movement
                            // and clicks the vent button through code. It then builds arrows from
                            // a flipped undo with only the second visibility flag, plus the
                            // exclamation and B1 arrows.
                            SetState(EClippyTutorialState.DuckTutorial_VentTutorial_BeforeEnter);
                            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_VentTutorial_GoVent);

                            UICooldownButton vent = GetLocalCooldownButton("vent");

                            DisableLocalMovement(false);

                            WorldManager.Instance.LocalPlayer.handler.RemoveWorldAction(WorldAction.VENT);
                            vent.OnClick.Invoke();

                            ClippyTutorialArrows box = currentArrows.FlipUndo().SetVisibility(false, true, false, false, false, false, false, false, false, false, false, false, false, false);

                            box.SetArrowState(ClippyTutorialArrows.ARROW_EXCLAM, true);
                            box.SetArrowState(ClippyTutorialArrows.ARROW_B1, true);

                            StartScript(EClippyTutorialScript.DuckTutorial_VentTutorial_GoVent, box, false);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_VentTutorial_BeforeEnter:
                    {
                        GetLocalCooldownButton("vent").isOn = false; /// prevent entering vent when not properly in vent

                        // Breaking instead of jumping to default leaves currentIndex unchanged, so
                        // Next presses in this state only switch the vent button off again.
                        break;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_VentTutorial_InVent:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentTutorial_GoVentTasks)
                        {
                            // At GoVentTasks the vent button switches to ENTERVENT and both the
                            // vent and sabotage buttons are switched on.
                            SetState(EClippyTutorialState.DuckTutorial_VentTutorial_TaskActions);

                            UICooldownButton vent = GetLocalCooldownButton("vent");
                            UICooldownButton sabotage = GetLocalCooldownButton("sabotage");

                            vent.SetState(UICooldownButton.EState.ENTERVENT);
                            vent.isOn = true;

                            sabotage.isOn = true;
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_VentTutorial_TaskActions:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentTutorial_Completed)
                        {
                            // At VentTutorial_Completed the "use" button is switched on and the
                            // vent button set to CRITICAL. The solo replacement task is allowed at
                            // the AI entity's last vent.
                            UICooldownButton use = GetLocalCooldownButton("use");
                            use.isOn = true;

                            UICooldownButton vent = GetLocalCooldownButton("vent");
                            vent.SetState(UICooldownButton.EState.CRITICAL);

                            GameplayManager.Instance.AllowSoloReplacementTask(WorldManager.Instance.LocalPlayer.contextualHandler.aiEntity.lastVentHandler);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_VentTutorial_InSabotage:
                    {
                        if (currentIndex == (int)EClippyTutorialScript.DuckTutorial_VentTutorial_Completed_Comment)
                        {
                            // The exclamation arrow is shown before the hand-over. With state
                            // None, SetIndexAndState takes its non-initial path and adds one to
                            // the index without applying the end marker, and default adds one
                            // more: two past Completed_Comment in total.
                            currentArrows.ShowExclam();

                            SetIndexAndState(CST_ENDING_DUCKTUTORIAL_INDEX, EClippyTutorialState.None);
                        }

                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.DuckTutorial_Completed:
                    {
                        // Closes with the hide callback and ends with break, so the index is not
                        // advanced.
                        CloseTutorialMessage();

                        break;
                    }

                #endregion

                #region ClawMachineTutorial

                case EClippyTutorialState.ClawMachineTutorial_Intro:
                    {
                        // The claw machine intro and peck-and-claw steps have no side effects of
                        // their own and only advance.
                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.ClawMachineTutorial_PeckAndClaw:
                    {
                        goto default;
                    }
                //------------------------------------------------------

                case EClippyTutorialState.ClawMachineTutorial_Completed:
                    {
                        CloseTutorialMessage();

                        break;
                    }

                #endregion

                default:
                    {
                        // Advances first, so messageIndex below refers to the new step.
                        ++currentIndex;

                        // A case that already closed the message leaves currentScript null, so
                        // here only the index moves and this close returns at once. Running past
                        // the last message also closes the panel.
                        if (currentScript == null || messageIndex >= currentScript.messages.Length)
                        {
                            CloseTutorialMessage();
                            break;
                        }

                        // Scripts with overrideTypable do not type at all: the bubble moves to the
                        // step's key and the panel closes.
                        if (currentScript.overrideTypable)
                        {
                            NotificationManager.Instance.MoveToBubbleBegin(currentScript.messages[messageIndex].Key);

                            CloseTutorialMessage();

                            break;
                        }

                        ShowTutorialMessage();

                        // Matched on the key's name, so any message whose key contains "Outro"
                        // also moves the bubble after being shown.
                        if (currentScript.messages[messageIndex].Key.ToString().Contains("Outro"))
                        {
                            NotificationManager.Instance.MoveToBubbleBegin(currentScript.messages[messageIndex].Key);
                        }

                        break;
                    }
            }
        }

        private void SetBlockerActive(bool active)
        {
            blockerImage.SetActive(active);
        }

        private void SetNextButtonActive(bool active)
        {
            nextButton.gameObject.SetActive(active);
        }

        /// <summary>
        /// Opens the first step of the chosen track. None, and any state without a case, does
        /// nothing beyond the early return or the movement unlock.
        /// </summary>
        public void StartTutorial(EClippyTutorialState overrideState = EClippyTutorialState.None)
        {
            if (overrideState == EClippyTutorialState.None)
                return;

            DisableLocalMovement(false); /// default just in case if lobby disabled local movement

            switch (overrideState)
            {
                case EClippyTutorialState.MenuTutorial_Intro:
                    {
                        // The menu, duck and claw intros set state and index by hand, open the
                        // script, open the matchmaking menu and remove any instruction popup.
                        currentState = EClippyTutorialState.MenuTutorial_Intro;
                        SetCurrentIndex(CST_STARTING_MENUTUTORIAL_INDEX);

                        StartScript(EClippyTutorialScript.MenuTutorial_Intro, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, true, false, true));

                        MenuManager.Instance.OpenMenu(EMenuType.MATCHMAKING);

                        NotificationManager.Instance.RemovePopupInstruction();

                        break;
                    }

                case EClippyTutorialState.GooseTutorial_Intro:
                    {
                        // Only the goose track resets the flags (setting TutorialStarted) and
                        // unlocks interactables before opening its script.
                        ClearTutorialFlags();

                        DisableInteractables(false);

                        NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_GOOSETUTORIAL_INDEX + 1);
                        // StartClippyScript casts the script enum to the state enum, so
                        // GooseTutorial_Intro needs the same numeric value in both.
                        StartClippyScript(EClippyTutorialScript.GooseTutorial_Intro);

                        break;
                    }

                case EClippyTutorialState.MenuTutorial_Quickplay:
                    {
                        currentState = EClippyTutorialState.MenuTutorial_Quickplay;
                        // Quickplay starts one entry past the menu start marker.
                        SetCurrentIndex(CST_STARTING_MENUTUTORIAL_INDEX + 1);

                        StartScript(EClippyTutorialScript.MenuTutorial_Quickplay, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, false, false, false));

                        MenuManager.Instance.OpenMenu(EMenuType.MATCHMAKING);

                        NotificationManager.Instance.RemovePopupInstruction();

                        break;
                    }

                case EClippyTutorialState.DuckTutorial_Intro:
                    {
                        currentState = EClippyTutorialState.DuckTutorial_Intro;
                        SetCurrentIndex(CST_STARTING_DUCKTUTORIAL_INDEX);

                        StartScript(EClippyTutorialScript.DuckTutorial_Intro, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, false, false, false));
                        
                        MenuManager.Instance.OpenMenu(EMenuType.MATCHMAKING);
                        
                        NotificationManager.Instance.RemovePopupInstruction();

                        break;
                    }

                case EClippyTutorialState.ClawMachineTutorial_Intro:
                    {
                        currentState = EClippyTutorialState.ClawMachineTutorial_Intro;
                        SetCurrentIndex(CST_STARTING_CLAWMACHINETUTORIAL_INDEX);

                        StartScript(EClippyTutorialScript.ClawMachineTutorial_Intro, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, false, false, false));

                        MenuManager.Instance.OpenMenu(EMenuType.MATCHMAKING);

                        NotificationManager.Instance.RemovePopupInstruction();

                        break;
                    }
            }
        }

        /// <summary>
        /// Called from outside to react to intro steps; only GooseTutorial_Intro is handled. Apart
        /// from Movement5, it does not change currentIndex, despite its name.
        /// </summary>
        public void IncreaseCurrentIndex()
        {
            if (currentState == EClippyTutorialState.GooseTutorial_Intro)
            {
                switch (currentIndex)
                {
                    case (int)EClippyTutorialScript.GooseTutorial_Intro:
                        {
                            // Intro and Intro_Start only move the bubble, to offsets 2 and 4 past
                            // the goose start marker.
                            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_GOOSETUTORIAL_INDEX + 2);

                            break;
                        }
                    case (int)EClippyTutorialScript.GooseTutorial_Intro_Start:
                        {
                            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_GOOSETUTORIAL_INDEX + 4);

                            break;
                        }
                    case (int)EClippyTutorialScript.GooseTutorial_Intro_Start + 1:
                        {
                            // One past Intro_Start unlocks movement and clears the occupant's
                            // selected spawn point.
                            DisableLocalMovement(false);

                            WorldManager.Instance.Occupant.spawnPointSelected = null;

                            break;
                        }
                    case (int)EClippyTutorialScript.GooseTutorial_Intro_Movement5:
                        {
                            // Movement5 skips straight to Movement7, then clears the arrows and
                            // pushes them for the new index.
                            currentIndex = (int)EClippyTutorialScript.GooseTutorial_Intro_Movement7;
                            NotificationManager.Instance.MoveToBubbleBegin(currentIndex);

                            currentArrows.ClearAll();
                            CinemachineView.SetTutorialArrowState(currentIndex, currentArrows);

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Opens a duck step either at once or by plain progression. scriptType and state are
        /// applied only when the state counts as initial or is DuckTutorial_Completed; otherwise
        /// only currentIndex is advanced.
        /// </summary>
        private void SetIndexAndState(EClippyTutorialScript scriptType, EClippyTutorialState state)
        {
            bool isInitial = false;

            // KillPlayer always counts as initial. The Critical and VentTutorial states count only
            // when the local AI is not in WAITON, and VentReplacement uses
            // LocalBothTeludIsAtVents.
            switch (state)
            {
                case EClippyTutorialState.DuckTutorial_KillPlayer:
                    {
                        isInitial = true;

                        break;
                    }
                case EClippyTutorialState.DuckTutorial_SabotageAbilityIntro_Critical:
                    {
                        isInitial = WorldManager.Instance.LocalPlayer.aiHandler.state != EAIState.WAITON;
                        break;
                    }
                case EClippyTutorialState.DuckTutorial_VentReplacement:
                    {
                        isInitial = WorldManager.Instance.LocalPlayer.contextualHandler.LocalBothTeludIsAtVents();
                        break;
                    }
                case EClippyTutorialState.DuckTutorial_VentTutorial:
                    {
                        isInitial = WorldManager.Instance.LocalPlayer.aiHandler.state != EAIState.WAITON;
                        break;
                    }
            }

            bool progressScript = false;

            // Completed is handled first, whatever isInitial says: state set, script opened, then
            // the index moved to Completed.
            if (state == EClippyTutorialState.DuckTutorial_Completed)
            {
                SetState(state);
                StartScript(EClippyTutorialScript.DuckTutorial_Completed, new ClippyTutorialArrows(), false);

                SetCurrentIndex(EClippyTutorialScript.DuckTutorial_Completed);
            }
            else if (isInitial)
            {
                SetState(state);

                SetCurrentIndex(scriptType);

                // StartScript runs before the index moves to SabotageAbility_Complete, so the
                // first arrow push uses the index still at scriptType. The animator's Sabotage
                // bool is then set.
                if (state == EClippyTutorialState.DuckTutorial_SabotageAbilityIntro_Critical)
                {
                    StartScript(EClippyTutorialScript.DuckTutorial_SabotageAbility_Complete, new ClippyTutorialArrows());

                    SetCurrentIndex(EClippyTutorialScript.DuckTutorial_SabotageAbility_Complete);

                    GameplayManager.Instance.gameAnimator.SetBool("Sabotage", true);
                }
                else if (state == EClippyTutorialState.DuckTutorial_VentReplacement)
                {
                    // VentReplacement opens Wires with arrows moved up, and VentTutorial opens its
                    // Intro with all arrows set to destroyed-unlocked, both without the hide
                    // callback.
                    StartScript(EClippyTutorialScript.DuckTutorial_VentReplacement_Wires, currentArrows.MoveUpSelection(), false);
                }
                else if (state == EClippyTutorialState.DuckTutorial_VentTutorial)
                {
                    StartScript(EClippyTutorialScript.DuckTutorial_VentTutorial_Intro, currentArrows.AllToDestroyedUnlocked(), false);
                }
            }
            else
            {
                progressScript = true;
            }

            if (progressScript)
            {
                // When the AI is following, escorting or doing a solo replacement task, the index
                // simply advances and the message shows.
                switch (WorldManager.Instance.LocalPlayer.aiHandler.state)
                {
                    case EAIState.PLAYER_FOLLOW1:
                    case EAIState.PLAYER_FOLLOW2:
                    case EAIState.PLAYER_ESCORT:
                    case EAIState.PLAYER_SOLOREPLACEMENTTASK:
                        {
                            ++currentIndex;

                            ShowTutorialMessage();
                            break;
                        }
                    default:
                        {
                            // For other AI states the Critical and VentTutorial steps only log and
                            // change nothing. Example: VentTutorial with the AI in WAITON fails
                            // the initial check and lands here, so nothing moves until the method
                            // is called again.
                            switch (state)
                            {
                                case EClippyTutorialState.DuckTutorial_SabotageAbilityIntro_Critical:
                                    {
                                        NetworkLogger.Log("(Unity) " + gameObject.name + ".SetIndexAndState() - Delaying sabotage ability due to in middle of AI instruction progression: currentState = " + currentState + "; currentIndex = " + currentIndex, EDebugType.TUTORIAL);
                                        break;
                                    }
                                case EClippyTutorialState.DuckTutorial_VentTutorial:
                                    {
                                        NetworkLogger.Log("(Unity) " + gameObject.name + ".SetIndexAndState() - Delaying vent due to in middle of AI instruction progression: currentState = " + currentState + "; currentIndex = " + currentIndex, EDebugType.TUTORIAL);
                                        break;
                                    }
                                default:
                                    {
                                        ++currentIndex;

                                        ShowTutorialMessage();
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }

            // The tutorial notification is shown on every call, whichever path was taken.
            PlayerNotification.DisplayNotification(EMenuNotificationType.TUTORIAL);
        }

        public void SetState(EClippyTutorialState state)
        {
            currentState = state;
        }

        /// <summary>
        /// Stores the enum's numeric value; ShowNextMessage's default branch later adds one to it.
        /// </summary>
        public void SetCurrentIndex(EClippyTutorialScript scriptType)
        {
            currentIndex = (int)scriptType;
        }

        private void StartClippyScript(EClippyTutorialScript scriptType)
        {
            // Uses the script value as the state too, so this only works for scripts whose state
            // enum has the same number, and takes the arrows defined for the script.
            currentState = (EClippyTutorialState)scriptType;
            currentIndex = (int)scriptType;

            StartScript(scriptType, scriptType.GetTutorialArrows());
        }

        private void ClearTutorialFlags()
        {
            // Marks the tutorial started and clears the goose and duck progress flags. The
            // sensor-ability, completed and claw flags are left as they are.
            TutorialStarted = true;
            gooseTutorial_MovePlayer = false;
            gooseTutorial_OpenTask = false;
            gooseTutorial_FoundTask = false;
            gooseTutorial_OpenChatPart1 = false;
            gooseTutorial_OpenChatPart2 = false;
            gooseTutorial_OpenMiniMap_Game = false;
            gooseTutorial_OpenMiniMap_Meeting = false;
            gooseTutorial_OpenHelpPanel = false;

            duckTutorial_KillPlayer = false;
            duckTutorial_OpenSabotagePanel = false;
            duckTutorial_TaskFound = false;
            duckTutorial_CloseUseTask = false;
            duckTutorial_VentFound = false;
            duckTutorial_InVentTutorial = false;
            duckTutorial_VentTutorialCompleted = false;
            duckTutorial_CallSabotage = false;
            duckTutorial_CallSabotageCompleted = false;
        }

        /// <summary>
        /// The StartClippyScript_ methods each open one step the same way: optionally move the
        /// bubble, set state and index, open the script with its arrows, then switch the HUD
        /// buttons the step needs.
        /// </summary>
        private void StartClippyScript_GooseTutorial_Intro()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_GOOSETUTORIAL_INDEX);

            SetState(EClippyTutorialState.GooseTutorial_Intro);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_Intro);

            StartScript(EClippyTutorialScript.GooseTutorial_Intro, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, false, true, false));

            MenuManager.Instance.OpenMenu(EMenuType.MATCHMAKING);
        }

        private void StartClippyScript_GooseTutorial_ActionsAndTask()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_GOOSETUTORIAL_INDEX + 8);

            SetState(EClippyTutorialState.GooseTutorial_ActionsAndTask);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_ActionsAndTask);

            StartScript(EClippyTutorialScript.GooseTutorial_ActionsAndTask, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, true, false, false, false, false));

            // The scan button is switched on only after the script opens, for the step that
            // teaches it.
            GetLocalCooldownButton("scan").isOn = true;
        }

        private void StartClippyScript_GooseTutorial_MiniMap()
        {
            SetState(EClippyTutorialState.GooseTutorial_MiniMap);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_MiniMap);

            StartScript(EClippyTutorialScript.GooseTutorial_MiniMap, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, true, false, false, false));
        }

        private void StartClippyScript_GooseTutorial_FoundTask()
        {
            SetState(EClippyTutorialState.GooseTutorial_FoundTask);
            // With a scan menu listing the step uses FoundTask_Task; without one it uses
            // FoundTask_Task2, adds an arrow and switches the scan button on.
            SetCurrentIndex(WorldManager.Instance.LocalPlayer.contextualHandler.HasScanMenuListing() ? EClippyTutorialScript.GooseTutorial_FoundTask_Task : EClippyTutorialScript.GooseTutorial_FoundTask_Task2);

            if (WorldManager.Instance.LocalPlayer.contextualHandler.HasScanMenuListing())
            {
                StartScript(EClippyTutorialScript.GooseTutorial_FoundTask_Task, new ClippyTutorialArrows(true, false, false, false, false, true, false, false, false, false, false, false, false, false));
            }
            else
            {
                StartScript(EClippyTutorialScript.GooseTutorial_FoundTask_Task2, new ClippyTutorialArrows(true, false, false, false, false, true, false, false, false, true, false, false, false, false));

                GetLocalCooldownButton("scan").isOn = true;
            }
        }

        private void StartClippyScript_GooseTutorial_WaterCoolerTask()
        {
            DisableInteractables(false);

            // Caches the water cooler task that the use-task step and OnLocalInteractableEntered
            // rely on, after unlocking interactables.
            gooseTutorial_WaterCooler = GameplayManager.Instance.gameTasks[CST_TASK_WATERCOOLER_REPAIR];

            SetState(EClippyTutorialState.GooseTutorial_WaterCoolerTask);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_WaterCooler_Selection);

            StartScript(EClippyTutorialScript.GooseTutorial_WaterCooler_Selection, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, false, false, false));
        }

        private void StartClippyScript_GooseTutorial_TaskProgress()
        {
            SetState(EClippyTutorialState.GooseTutorial_TaskProgress);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_TaskProgress);

            // Refreshes the cached task's interactable flag from gameTasks, stores the cached task
            // back under the same key, and drops the cache.
            if (gooseTutorial_WaterCooler != null)
            {
                gooseTutorial_WaterCooler.interactable = GameplayManager.Instance.gameTasks[CST_TASK_WATERCOOLER_REPAIR].interactable;

                GameplayManager.Instance.gameTasks[CST_TASK_WATERCOOLER_REPAIR] = gooseTutorial_WaterCooler;
                gooseTutorial_WaterCooler = null;
            }

            StartScript(EClippyTutorialScript.GooseTutorial_TaskProgress, new ClippyTutorialArrows(false, false, false, false, false, true, false, false, false, true, false, false, false, false));
        }

        private void StartClippyScript_GooseTutorial_AfterScan()
        {
            SetState(EClippyTutorialState.GooseTutorial_AfterScan);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_AfterScan);

            StartScript(EClippyTutorialScript.GooseTutorial_AfterScan, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, true, false, false, false));
        }

        private void StartClippyScript_GooseTutorial_ReportBody()
        {
            SetState(EClippyTutorialState.GooseTutorial_ReportBody);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_ReportBody);

            StartScript(EClippyTutorialScript.GooseTutorial_ReportBody, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, true, false, false, false, false));

            GetLocalCooldownButton("report").isOn = true;
        }

        private void StartClippyScript_GooseTutorial_MeetingOpening()
        {
            SetState(EClippyTutorialState.GooseTutorial_ClosePanel_MeetingChat3);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_ClosePanel_MeetingChat3);

            // The meeting step locks interactables before its script opens; OnRoundStart repeats
            // the lock on the first round.
            DisableInteractables(true);

            StartScript(EClippyTutorialScript.GooseTutorial_ClosePanel_MeetingChat3, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, true, false, false, false, false));
        }

        private void StartClippyScript_GooseTutorial_OpenMiniMap()
        {
            SetState(EClippyTutorialState.GooseTutorial_MiniMap_Meeting);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_MiniMap_Meeting);

            StartScript(EClippyTutorialScript.GooseTutorial_MiniMap_Meeting, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, true, false, false, false, false));
        }

        private void StartClippyScript_GooseTutorial_UseMiniMap()
        {
            // Switches the report button off, then switches "use" off and "minimap" on, so only
            // the minimap is offered.
            GetLocalCooldownButton("report").isOn = false;

            SetState(EClippyTutorialState.GooseTutorial_LightActions);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_LightActions);

            StartScript(EClippyTutorialScript.GooseTutorial_LightActions, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, true, false, false, true));

            GetLocalButton("use").isOn = false;
            GetLocalButton("minimap").isOn = true;
        }

        private void StartClippyScript_GooseTutorial_OpenHelpPanel()
        {
            SetState(EClippyTutorialState.GooseTutorial_HelpPanel);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_HelpPanel);

            StartScript(EClippyTutorialScript.GooseTutorial_HelpPanel, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, true, false, false, false));
        }

        private void StartClippyScript_GooseTutorial_UseHelpPanel()
        {
            SetState(EClippyTutorialState.GooseTutorial_UseHelpPanel);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_UseHelpPanel);

            StartScript(EClippyTutorialScript.GooseTutorial_UseHelpPanel, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, false, false, true));

            // The help panel button is switched on only after the script opens.
            GetLocalButton("helppanel").isOn = true;
        }

        private void StartClippyScript_GooseTutorial_TutorialCompleted()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_ENDING_GOOSETUTORIAL_INDEX);

            SetState(EClippyTutorialState.GooseTutorial_Completed);
            SetCurrentIndex(EClippyTutorialScript.GooseTutorial_Completed);

            StartScript(EClippyTutorialScript.GooseTutorial_Completed, new ClippyTutorialArrows());
        }

        private void StartClippyScript_MenuTutorial_Intro()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_MENUTUTORIAL_INDEX);

            SetState(EClippyTutorialState.MenuTutorial_Intro);
            SetCurrentIndex(EClippyTutorialScript.MenuTutorial_Intro);

            StartScript(EClippyTutorialScript.MenuTutorial_Intro, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, true, false, true));
        }

        private void StartClippyScript_MenuTutorial_Quickplay()
        {
            SetState(EClippyTutorialState.MenuTutorial_Quickplay);
            SetCurrentIndex(EClippyTutorialScript.MenuTutorial_Quickplay);

            StartScript(EClippyTutorialScript.MenuTutorial_Quickplay, new ClippyTutorialArrows());
        }

        private void StartClippyScript_DuckTutorial_Intro()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX);

            SetState(EClippyTutorialState.DuckTutorial_Intro);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_Intro);

            StartScript(EClippyTutorialScript.DuckTutorial_Intro, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, true, false, true));
        }

        private void StartClippyScript_DuckTutorial_KillPlayer()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 5);

            SetState(EClippyTutorialState.DuckTutorial_KillPlayer);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_Kill);

            // Opens the kill step with the kill button switched on; ShowNextMessage's KillPlayer
            // case takes over from here.
            StartScript(EClippyTutorialScript.DuckTutorial_Kill, new ClippyTutorialArrows(true, false, false, false, false, true, false, false, false, true, false, true, false, true));

            GetLocalCooldownButton("kill").isOn = true;
        }

        private void StartClippyScript_DuckTutorial_SabotageAbilityIntro()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 2);

            SetState(EClippyTutorialState.DuckTutorial_SabotageAbilityIntro);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_SabotageAbility);

            StartScript(EClippyTutorialScript.DuckTutorial_SabotageAbility, new ClippyTutorialArrows(true, false, false, false, false, true, false, false, false, true, false, true, false, true));
        }

        private void StartClippyScript_DuckTutorial_SabotagePanel()
        {
            SetState(EClippyTutorialState.DuckTutorial_SabotagePanel);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_SabotagePanel);

            currentArrows.exclamation = false;

            StartScript(EClippyTutorialScript.DuckTutorial_SabotagePanel, new ClippyTutorialArrows(false, false, false, true, false, false, false, false, false, false, false, true, false, true));

            GetLocalButton("sabotage").isOn = true;
        }

        private void StartClippyScript_DuckTutorial_SabotageSelected()
        {
            // Sets state and index without opening a script, so the message appears only when
            // something else shows it.
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 6);
            NotificationManager.Instance.RemovePopupInstruction();

            SetState(EClippyTutorialState.DuckTutorial_SabotageSelected);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_SabotageSelected);
        }

        private void StartClippyScript_DuckTutorial_SabotageUnlocked()
        {
            GetLocalButton("sabotage").isOn = false;

            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 10);

            // Turns peck-and-claw input off; OnSabotageStart turns it back on when the O2 sabotage
            // starts.
            PeckClawManager.Instance.ToggleInput(false);

            SetState(EClippyTutorialState.DuckTutorial_SabotageUnlocked);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_SabotageUnlocked);

            StartScript(EClippyTutorialScript.DuckTutorial_SabotageUnlocked, new ClippyTutorialArrows(false, false, false, true, false, false, false, false, false, false, false, false, false, false));
        }

        private void StartClippyScript_DuckTutorial_VentFound()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 12);

            SetState(EClippyTutorialState.DuckTutorial_VentReplacement);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_VentReplacement);

            // The vent-found step locks interactables and switches both the vent and sabotage
            // buttons on.
            DisableInteractables(true);

            StartScript(EClippyTutorialScript.DuckTutorial_VentReplacement, new ClippyTutorialArrows(true, false, false, false, false, true, false, false, false, false, false, true, false, true));

            GetLocalCooldownButton("vent").isOn = true;
            GetLocalCooldownButton("sabotage").isOn = true;
        }

        private void StartClippyScript_DuckTutorial_InVent()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 15);

            SetState(EClippyTutorialState.DuckTutorial_VentTutorial);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_VentTutorial);

            // Opens the vent tutorial with all arrows set to normal-locked and both vent and
            // sabotage buttons switched on.
            StartScript(EClippyTutorialScript.DuckTutorial_VentTutorial, new ClippyTutorialArrows().AllToNormalLocked());

            GetLocalCooldownButton("vent").isOn = true;
            GetLocalCooldownButton("sabotage").isOn = true;
        }

        private void StartClippyScript_DuckTutorial_CallSabotage()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_DUCKTUTORIAL_INDEX + 20);

            SetState(EClippyTutorialState.DuckTutorial_CallSabotage);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_CallSabotage);

            StartScript(EClippyTutorialScript.DuckTutorial_CallSabotage, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, true, false, true));

            GooseController gooseController = GameplayManager.Instance.gooseController;

            // Points the goose's AI retaliation at the client player and sets the goose host's
            // instance to READY.
            gooseController.gooseInteractable.contextHandler.aiEntity.retaliationTarget = NetworkManager.clientPlayer;
            gooseController.gooseInteractable.contextHandler.SetInstance(gooseController.host.name, EInput.READY);
        }

        private IEnumerator StartClippyScript_DuckTutorial_TutorialCompleted()
        {
            // Uses scaled time, unlike the typing: after 1 s the bubble moves and the state goes
            // to None, which blocks Next. After 2 s more, the Completed state and index are set
            // without opening a script.
            yield return new WaitForSeconds(1f);

            NotificationManager.Instance.MoveToBubbleBegin(CST_ENDING_DUCKTUTORIAL_INDEX);

            SetState(EClippyTutorialState.None);

            yield return new WaitForSeconds(2f);

            SetState(EClippyTutorialState.DuckTutorial_Completed);
            SetCurrentIndex(EClippyTutorialScript.DuckTutorial_Completed);

            yield return 0;
        }

        private void StartClippyScript_ClawMachineTutorial_Intro()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_CLAWMACHINETUTORIAL_INDEX);

            SetState(EClippyTutorialState.ClawMachineTutorial_Intro);
            SetCurrentIndex(EClippyTutorialScript.ClawMachineTutorial_Intro);

            StartScript(EClippyTutorialScript.ClawMachineTutorial_Intro, new ClippyTutorialArrows(false, false, false, false, false, false, false, false, false, false, false, true, false, true));
        }

        private void StartClippyScript_ClawMachineTutorial_PeckAndClaw()
        {
            // Like SabotageSelected, it sets state and index without opening a script.
            NotificationManager.Instance.MoveToBubbleBegin(CST_STARTING_CLAWMACHINETUTORIAL_INDEX + 3);

            SetState(EClippyTutorialState.ClawMachineTutorial_PeckAndClaw);
            SetCurrentIndex(EClippyTutorialScript.ClawMachineTutorial_PeckAndClaw);
        }

        private void StartClippyScript_ClawMachineTutorial_TutorialCompleted()
        {
            NotificationManager.Instance.MoveToBubbleBegin(CST_ENDING_CLAWMACHINETUTORIAL_INDEX);

            SetState(EClippyTutorialState.ClawMachineTutorial_Completed);
            SetCurrentIndex(EClippyTutorialScript.ClawMachineTutorial_Completed);

            StartScript(EClippyTutorialScript.ClawMachineTutorial_Completed, new ClippyTutorialArrows());
        }

        public void DisplayPopups()
        {
            NetworkLogger.Log("(Unity) " + gameObject.name + ".DisplayPopups()", EDebugType.TUTORIAL);

            // Shows the popup container, then each popup only if its per-account flag exists and
            // is still false.
            hasAlreadySeenPopup = true;

            startPopup.SetActive(true);

            if (ShouldShowStartTutorialPopup())
            {
                ShowTutorialPopup();
            }

            if (ShouldShowMovementPopup())
            {
                ShowMovementPopup();
            }
        }

        public bool AreStartPopupsActive()
        {
            // True while either the movement popup or the start tutorial button is showing.
            return movementPopup.activeSelf || startTutorialButton.activeSelf;
        }

        public void CloseAllPopups()
        {
            startPopup.SetActive(false);
            movementPopup.SetActive(false);

            startTutorialButton.SetActive(false);
        }

        public void ShowTutorialPopup()
        {
            NetworkLogger.Log("(Unity) " + gameObject.name + ".ShowTutorialPopup()", EDebugType.TUTORIAL);

            // Showing the start button also loads tutorialOptions from the saved data, which
            // ShowTutorialMessage and PlayerNeedsToCompleteTutorial read later.
            startTutorialButton.SetActive(true);

            OptionsSaveModel saveData = OptionsDataManager.Instance.OptionSaveData;
            tutorialOptions = OptionsDataManager.GetSavedTutorialOptions(saveData);

            if (!AccountManager.Instance.IsSignedIn())
            {
                // Only warns; the popup still shows for accounts that are not signed in.
                NotificationManager.Instance.CreatePopUpError("Not Signed In. Escort and Menu tutorials will not be unlocked.");
            }

            // Switches the help panel, settings, mouse and controller buttons off while the popup
            // is up; GetLocalButton returns null when there is no local player.
            GetLocalButton("helppanel").isOn = false;
            GetLocalButton("settings").isOn = false;
            GetLocalCooldownButton("mouse").isOn = false;
            GetLocalCooldownButton("controller").isOn = false;
        }

        private bool ShouldShowStartTutorialPopup()
        {
            string prefsKey = GetTutorialPopupPrefsKey();

            // A missing key counts as not to show: the flag must exist and be false.
            // ClearStartTutorialPopupPref sets it true for good.
            return PlayerPrefsContainer.Instance.HasKey(prefsKey) && !PlayerPrefsContainer.Instance.GetBool(prefsKey);
        }

        public void ClearStartTutorialPopupPref()
        {
            string prefsKey = GetTutorialPopupPrefsKey();

            PlayerPrefsContainer.Instance.SetBool(prefsKey, true);
        }

        public void SkipTutorialClicked()
        {
            NetworkLogger.Log("(Unity) " + gameObject.name + ".SkipTutorialClicked()", EDebugType.TUTORIAL);

            // Skipping sets the same flag as starting, so the popup does not return for this
            // account.
            ClearStartTutorialPopupPref();

            startTutorialButton.SetActive(false);
        }

        public void StartTutorialClicked()
        {
            NetworkLogger.Log("(Unity) " + gameObject.name + ".StartTutorialClicked() - " + currentScript + "; " + startTutorialButton.activeInHierarchy, EDebugType.TUTORIAL);

            ClearStartTutorialPopupPref();

            // With the start button visible the goose track starts and the button hides.
            // Otherwise, if no message is open, the matchmaking menu opens and loads when the HUD
            // hides.
            if (startTutorialButton.activeInHierarchy)
            {
                StartTutorial(EClippyTutorialState.GooseTutorial_Intro);

                startTutorialButton.SetActive(false);
            }
            else if (currentScript == null)
            {
                MenuManager.Instance.OpenMenuAndLoadWhenHidden(EMenuType.MATCHMAKING, EModalSprites.HUD);
            }
        }

        private bool IsUnderMaxTutorialLevel()
        {
            string popupKey = ClippyTutorialManager.TUTORIAL_POPUP_KEY;
            bool hasKey = PlayerPrefsContainer.Instance.HasKey(popupKey);
            int tutorialLevel = hasKey ? PlayerPrefsContainer.Instance.GetInt(popupKey) : 0;

            return tutorialLevel < 7;
        }

        private string GetTutorialPopupPrefsKey()
        {
            // Example: username "player1" gives "Tutorial Popup_player1", so each account keeps
            // its own flag.
            return ClippyTutorialManager.TUTORIAL_POPUP_KEY + "_" + AccountManager.Instance.GetUsername();
        }

        private bool ShouldShowMovementPopup()
        {
            string prefsKey = GetMovementPopupPrefsKey();

            // Same rule as the start popup: shown only when the per-account key exists and is
            // false.
            return PlayerPrefsContainer.Instance.HasKey(prefsKey) && !PlayerPrefsContainer.Instance.GetBool(prefsKey);
        }

        private void ShowMovementPopup()
        {
            NetworkLogger.Log("(Unity) " + gameObject.name + ".ShowMovementPopup()", EDebugType.TUTORIAL);

            movementPopup.SetActive(true);

            // Without a controller toggle, index 1 is the default choice.
            if (controllerToggle.activeSelf == false)
                toggleIndex = 1;

            bool hasDefaultToggle = false;

            // Leaves exactly one toggle interactable and on, the one at toggleIndex, and records
            // it as defaultToggle.
            for (int i = 0; i < movementToggles.Length; i++)
            {
                movementToggles[i].interactable = i == toggleIndex;
                movementToggles[i].isOn = i == toggleIndex;

                if (movementToggles[i].isOn == true)
                {
                    defaultToggle = movementToggles[i];
                    hasDefaultToggle = true;
                }
            }

            // When toggleIndex is outside the array no toggle matched, so after logging, element 1
            // is turned on as the default.
            if (!hasDefaultToggle)
            {
                NetworkLogger.LogError("Something went wrong! Could not assign current toggle | Index: " + toggleIndex + " | total toggles available: " + movementToggles.Length + " | Controller active: " + controllerToggle.activeSelf, EDebugType.TUTORIAL);
                NetworkLogger.LogError("Activating mouse toggle by default, may be required in override. Current toggle assigns set to: " + (movementToggles[1] == null ? "NULL" : "NOT NULL"), EDebugType.TUTORIAL);

                toggleIndex = 1;
                
                movementToggles[toggleIndex].interactable = true;
                movementToggles[toggleIndex].isOn = true;

                defaultToggle = movementToggles[toggleIndex];
            }
        }

        public void CloseAndSetMovement()
        {
            bool isKeyboard = InputManager.Instance.IsUsingKeyboard;
            // The mouse choice is detected by the active toggle's name, "Movement Precise", so
            // renaming that toggle changes the outcome.
            bool isMouse = movementToggleGroup.ActiveToggles().FirstOrDefault().name == "Movement Precise";
            bool cameraIsInverted = OptionsDataManager.Instance.OptionSaveData.Gameplay.invertCamera;

            NetworkLogger.Log("(Unity) CloseAndSetMovement()" +
                "\nMouse Toggle: " + movementToggleGroup.ActiveToggles().FirstOrDefault().name +
                "\nMovement Precise: " + movementToggles[1].isOn +
                "\nisKeyboard " + isKeyboard +
                "\nisMouse " + isMouse, EDebugType.TUTORIAL);

            // Not keyboard with the mouse toggle sets sensitivity 50; the chain below then falls
            // to the else branch and writes -1 under the bare movement key.
            if (!isKeyboard && isMouse) // Mouse
            {
                InputManager.Instance.UpdateSensitivty(50f);
            }

            // Keyboard with inverted camera uses 45 and turns inversion off. A controller (neither
            // keyboard nor mouse) without inversion uses 30 and turns inversion on.
            if (isKeyboard && cameraIsInverted) // Keyboard
            {
                InputManager.Instance.UpdateSensitivty(45f);
                OptionsDataManager.Instance.OptionSaveData.Gameplay.invertCamera = false;
            }
            else if (!isKeyboard && !isMouse && !cameraIsInverted) // Controller
            {
                InputManager.Instance.UpdateSensitivty(30f);
                OptionsDataManager.Instance.OptionSaveData.Gameplay.invertCamera = true;
            }
            else
            {
                PlayerPrefsContainer.Instance.SetInt(ClippyTutorialManager.MOVEMENT_POPUP_KEY, -1);
            }

            // Settings are saved and players polled again before the popup hides, so the new
            // sensitivity and inversion take effect at once.
            OptionsDataManager.Instance.SaveSettings();
            InputManager.Instance.PollPlayers();

            ClippyTutorialPopup.HidePopup();
        }

        public void SetMovementType(int index)
        {
            toggleIndex = index;
            // Stores the choice under the bare key, not the per-account key
            // ShouldShowMovementPopup reads.
            PlayerPrefsContainer.Instance.SetInt(ClippyTutorialManager.MOVEMENT_POPUP_KEY, index);
        }

        private string GetMovementPopupPrefsKey()
        {
            return ClippyTutorialManager.MOVEMENT_POPUP_KEY + "_" + AccountManager.Instance.GetUsername();
        }

        public void ClearMovementPopupPref()
        {
            string prefsKey = GetMovementPopupPrefsKey();

            PlayerPrefsContainer.Instance.SetBool(prefsKey, true);
        }

        public void UpdateTutorialOptions(GGDTutorialOptions options)
        {
            tutorialOptions = options;
        }

        public EClippyTutorialState GetTutorialState()
        {
            return currentState;
        }

        public bool PlayerNeedsToCompleteTutorial()
        {
            // True until an Outro message has marked the loaded options as completed.
            return !tutorialOptions.tutorialCompleted;
        }

        private UICooldownButton GetLocalCooldownButton(string key)
        {
            // Returns null when there is no local player, so the callers' isOn assignments need
            // one to exist.
            if (WorldManager.Instance.LocalPlayer == null)
                return null;

            UIButton uiButton = WorldManager.Instance.LocalPlayer.uiButtons[key];

            // Returns the button only when NetworkLogger.Validate reports true for the non-null
            // check. The as cast also gives null for a button that is not a UICooldownButton.
            return NetworkLogger.Validate(uiButton != null, "(Unity) " + gameObject.name + ".GetLocalCooldownButton() - '" + key + "' : is null."
                , EDebugType.COMPONENTS)
                ? uiButton as UICooldownButton : null;
        }

        private UIButton GetLocalButton(string key)
        {
            if (WorldManager.Instance.LocalPlayer == null)
                return null;

            UIButton uiButton = WorldManager.Instance.LocalPlayer.uiButtons[key];

            return NetworkLogger.Validate(uiButton != null, "(Unity) " + gameObject.name + ".GetLocalButton() - '" + key + "' : is null."
                , EDebugType.COMPONENTS)
                ? uiButton : null;
        }

        /// <summary>
        /// Returns without changing anything when there is no movement controller.
        /// </summary>
        private void DisableLocalMovement(bool disable)
        {
            if (!InputMaster.Instance.MovementController)
                return;

            WorldManager.Instance.LocalPlayer.canMove = !disable;

            // The controller's enabled flag follows the player's inactive state, not the disable
            // argument, which works through canMove.
            InputMaster.Instance.MovementController.enabled = !WorldManager.Instance.LocalPlayer.playerIsInactive;

            // The UI is told movement is allowed only when it is not disabled and the interactor's
            // use focus is not active.
            bool canMove = !(disable || WorldManager.Instance.LocalPlayer.gameEntity.interactor.useFocus.IsFocused());
            GameplayManager.Instance.SendLocalMovementToUI(canMove);
        }

        private void DisableInteractables(bool disable)
        {
            // Locks or unlocks every interactable through the local player's contextual handler.
            WorldManager.Instance.LocalPlayer.contextualHandler.LockInteractables(disable);
        }

        public void TrackAIPlayer(string id)
        {
            // Looks up the tracked AI player by id and logs an error with the interactable and id
            // when it is missing; the tracking log line is written either way.
            GameObject ghostPlayer = WorldManager.Instance.GetHandlerGameObject(id);

            if (ghostPlayer == null)
            {
                TWAGManager.LogError("Goose Controller error: Tracking AI player is null", new KeyValuePair<string, string>("Interactable", GameplayManager.Instance.gooseController.gooseInteractable.contextHandler.cookingStationData.cookingstationtaskdata.id), new KeyValuePair<string, string>("Clipboard:objectId", id), new KeyValuePair<string, string>("Scene", "Cookout"));
            }

            NetworkLogger.Log("(Unity) " + gameObject.name + ".TrackAIPlayer() - Tracking AI player: " + ghostPlayer, EDebugType.TUTORIAL);
        }

        public void SetDuckTutorialUseButton(bool active)
        {
            // Lets other code switch the duck tutorial's "use" button on or off directly.
            GetLocalButton("use").isOn = active;
        }

        private void ClearCoroutine(Coroutine coroutine)
        {
            coroutine = null;
        }
        #endregion
    }
}
