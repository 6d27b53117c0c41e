/*
 * Drives an in-game minimap: it turns world positions into minimap positions to place the player's
 * blip, blood moon markers and task markers, shows the nearest room's name, and keeps a safe-zone
 * overlay updated. Awake caches the animators of the target markers, sets up the sandbox teleport
 * widgets and places the blood moon images. Init then picks the task indicator style, handles
 * blood moon positions according to network role and closes the map panel. OnGameStart subscribes
 * input and tutorial handlers, and OnDestroy removes those and the others attached here. Update
 * only does work while the map panel's object is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using Firebase;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.PrefabAttachedHandlers;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Handlers.GameHandlers.SpecialBehaviour{ 
    public partial class MiniMapHandler : MonoBehaviour
    {
        private UIMapHandler uiMapHandler;
        
        [SerializeField] private SerializableDictionary<EMapDimension, RoomMiniMapLayer> miniLayers;
       
        [SerializeField] private RoomMiniMapLayer currentLayer;

        /// <summary>
        /// myLocation is recomputed every Update from myTargetLocation through
        /// WorldPositionToMinimapPosition and is used to find the nearest room; myTargetLocation is
        /// the local position the blip image eases toward.
        /// </summary>
        private Vector2 myLocation;
        private Vector2 myTargetLocation;
        
        [NonSerialized] 
        public Vector2 myLastKnownLocation;
        
        [NonSerialized] 
        public Vector2 sabotageLocation;
        
        [NonSerialized] 
        public bool showSabotageLocation;
        
        [SerializeField] private Animator uiAnimator;
        [SerializeField] private Image mapImage;
        [SerializeField] private Image meetingIconImage;
        [SerializeField] private Image blipImage;
        [SerializeField] private Image sabotageImage;
        [SerializeField] private Image taskTargetFocus;
        [SerializeField] private Image safeZoneOverlay;
        [SerializeField] private Image[] targetImages;
        /// <summary>
        /// Parallel to targetImages by index and filled in Awake; an entry stays null when its
        /// image is null or has no Animator, so readers must null-check it.
        /// </summary>
        private Animator[] targetImagesAnimators;
        [SerializeField] private TextMeshProUGUI targetTaskText;
        
        [SerializeField] private Image[] bloodMoonImages;
        [SerializeField] private GameObject bloodMoonParent;
        
        [SerializeField] private Image esperImage;

        public bool showBloodMoon;
        private bool showSafeZone;
        public bool showTrackerDots;
        
        public enum SpecialBlips : byte
        {
            None,
            basicBilp
        }
        
        /// <summary>
        /// Pairs a blip type with two images, one for each minimap view, and is stored in
        /// specialBlips under a string key.
        /// </summary>
        private struct SpecialBlip
        {
            public SpecialBlips blipType;
            public Image miniMapBlip;
            public Image UIminiMapBlip;
            
            public SpecialBlip(SpecialBlips _blipType, Image _miniMapBlip, Image _UIminiMapBlip)
            {
                blipType = _blipType;
                miniMapBlip = _miniMapBlip;
                UIminiMapBlip = _UIminiMapBlip;
            }
        }
        
        [Serializable]
        public partial struct BaseMiniMapLayer
        {
            public float xFactor;
            public float yFactor;
            public float xOffset;
            public float yOffset;
            public Sprite miniMapSprite;
            public bool showMeetingIcon;
        }
        
        [Serializable]
        public struct RoomMiniMapLayer
        {
            public BaseMiniMapLayer baseLayer;
            public GameObject roomNameObject;
        }
        
        [SerializeField] private RectTransform specialBlipParent;
        /// <summary>
        /// Special blips keyed by string; duplicate keys are not possible in a Dictionary, so one
        /// key maps to at most one blip.
        /// </summary>
        private Dictionary<string, SpecialBlip> specialBlips;
        
        [SerializeField] private Image basicBlipPrefab;

        public Vector2[] bloodMoonPositions;
        
        private int randMin;
        private int randMax;
        
        public float startSabotageTime;
        public float onDuration; //time for visual effects
        public bool isEsper;
        public bool isTracker; //flag for tracker
        
        public bool isSafeZoneRingVisible;
        public float safeZoneRadius;
        public float safeZoneNewRadius;
        public Vector2 safeZonePosition;
        public Vector2 safeZoneNewPosition;
        
        private Material safeZoneMaterial;
        
        private Coroutine trackerDotsCoroutine;
        
        [Header("Sandbox")] 
        [SerializeField] private RectTransform sandboxToolParent;
        [SerializeField] private Image teleportButton;
        [SerializeField] private Image teleportCrosshair;
        [SerializeField] private TextMeshProUGUI teleportCrosshairHintText;
        
        [Header("Gamepad")] 
        [SerializeField] private ControllerUITaskManager controllerUI;
        
        
        public UIMapHandler UIMapHandler
        {
            get => uiMapHandler;
            set => uiMapHandler = value;
        }
        
        
        private bool canClosePanel;
        
        /// <summary>
        /// The getter returns false whatever is assigned, and the setter discards the value without
        /// touching canClosePanel.
        /// </summary>
        public bool CanClosePanel
        {
            get => false;
            set => _ = value;
        }

        private Action onMiniMapOpened;
        
        /// <summary>
        /// Add only combines a handler that is not already in the invocation list, so subscribing
        /// the same method on the same target twice registers it once. Remove only acts when the
        /// handler is present, so removing an absent handler leaves the list unchanged.
        /// </summary>
        public event Action OnMiniMapOpened
        {
            add
            {
                if (onMiniMapOpened == null || !onMiniMapOpened.GetInvocationList().Contains(value))
                    onMiniMapOpened = (Action) Delegate.Combine(onMiniMapOpened, value);
            }
            remove
            {
                if (onMiniMapOpened != null && onMiniMapOpened.GetInvocationList().Contains(value))
                    onMiniMapOpened = (Action) Delegate.Remove(onMiniMapOpened, value);
            }
        }

        private Action onMiniMapClosed;
        /// <summary>
        /// Same duplicate-guarded add and remove as OnMiniMapOpened, applied to the closed
        /// notification.
        /// </summary>
        public event Action OnMiniMapClosed
        {
            add
            {
                if (onMiniMapClosed == null || !onMiniMapClosed.GetInvocationList().Contains(value)) 
                    onMiniMapClosed = (Action)Delegate.Combine(onMiniMapClosed, value);
            }
            remove
            {
                if (onMiniMapClosed != null && onMiniMapClosed.GetInvocationList().Contains(value)) 
                    onMiniMapClosed = (Action)Delegate.Remove(onMiniMapClosed, value);
            }
        }

        private void Awake()
        {
            // The map panel is the minimap's own (under it, closed at first).
            uiMapHandler ??= GetComponentInChildren<UIMapHandler>(true);
            // The animator array is sized to match targetImages so that Update can look up an
            // image's animator by the same index.
            targetImagesAnimators = new Animator[targetImages.Length];
            for (var i = 0; i < targetImages.Length; i++)
            {
                var targetImage = targetImages[i];
                if (targetImage == null)
                    continue;
                targetImagesAnimators[i] = targetImage.GetComponent<Animator>();
            }
            
            // Awake guards against a missing GameConfigHandler. In sandbox games the teleport
            // button starts visible, its crosshair and hint start hidden, and the teleport state
            // is reset; in every other game type all three are hidden.
            if (GameConfigHandler.Instance != null && GameConfigHandler.Instance.GameType == GameType.Sandbox)
            {
                teleportButton.IfNotNull(x => x.gameObject.SetActive(true));
                teleportCrosshair.IfNotNull(x => x.gameObject.SetActive(false));
                teleportCrosshairHintText.IfNotNull(x => x.gameObject.SetActive(false));
                
                Sandbox_ResetTeleport();
            }
            else
            {
                teleportButton.IfNotNull(x => x.gameObject.SetActive(false));
                teleportCrosshair.IfNotNull(x => x.gameObject.SetActive(false));
                teleportCrosshairHintText.IfNotNull(x => x.gameObject.SetActive(false));
            }
            
            // The loop runs over bloodMoonPositions but indexes bloodMoonImages, so
            // bloodMoonImages needs at least as many entries. These are the starting positions
            // before Init can randomise them or network updates arrive.
            for (var i = 0; i < bloodMoonPositions.Length; i++)
            {
                bloodMoonImages[i].transform.position = WorldPositionToMinimapPosition(bloodMoonPositions[i]);
            }
            
            // Subscribed here rather than in OnGameStart, so dimension changes are handled from
            // Awake onward; OnDestroy removes the handler.
            GameEvents.onMapDimensionChanged += MapDimensionChange;
        }

        public void Init()
        {
            // Unlike Awake, Init reads GameConfigHandler.Instance without a null check, so the
            // config must exist before Init is called.
            if (GameConfigHandler.Instance.MapConfig.TaskProgressIndicatorType == TaskProgressIndicatorType.Legacy)
                targetTaskText.IfNotNull(x => x.gameObject.SetActive(true));
            else
                targetTaskText.IfNotNull(x => x.gameObject.SetActive(false));
            
            // The host randomises the blood moon positions itself. A networked non-host listens
            // for the positions sent by the host. An offline non-host does neither and keeps the
            // positions set in Awake.
            if(CNetworkManager.IsHost)
                RandomiseBloodMoonPos();
            else if(!CNetworkManager.IsOffline)
                GameEvents.OnBloodMoonRandPos.AddListener(UpdateBloodMoonImagesFromNetwork);
            
            // The panel starts closed and the move animation flag starts cleared.
            uiMapHandler.ClosePanel();
            uiAnimator.IfNotNull(x=>  x.SetBool(AnimationVariables.Moving, false));
        }

        private void Start()
        {
            // Copies the overlay's material so that later safe-zone changes affect only this
            // overlay instance and not the shared material asset.
            safeZoneMaterial = safeZoneOverlay.material.IfNotNull(x => new Material(x));
            safeZoneOverlay.material = safeZoneMaterial;
            
            safeZoneOverlay.gameObject.SetActive(showSafeZone);
            UpdateSafeZone();
        }

        private void OnDestroy()
        {
            if(!CNetworkManager.IsOffline)
                GameEvents.OnBloodMoonRandPos.RemoveListener(UpdateBloodMoonImagesFromNetwork);
            
            GameEvents.onMapDimensionChanged -= MapDimensionChange;
            UserInputManager.OnToggleMap -= TogglePanel;
            UserInputManager.OnCancel -= ClosePanel;
            
            UserInputManager.OnNavigation -= OnNavigateMinimap;
            
            GameEvents.onUpdateSandboxHUD -= Sandbox_CheckToToggleHUDVisibility;
            
            TutorialEvents.onTutorial_OpenMinimap -= OpenPanel;
            TutorialEvents.onTutorial_CloseMinimap -= ClosePanel;
        }

        private void Update()
        {
            // Returns early while the map panel is missing or inactive, so the blip, room name,
            // task markers, blood moon visibility, dots and safe zone are only refreshed while the
            // map is shown.
            if (uiMapHandler.IfNull() || uiMapHandler.gameObject.activeSelf == false)
                return;
            
            if (playableEntity != null && playableEntity.OwnerPlayer != null && playableEntity.OwnerPlayer.CurrentRoom != null)
            {
                // Linear scan for the room whose minimap position is closest to myLocation.
                // Because the comparison is a strict less-than, the first room wins a tie: with
                // distances 5, 3, 3, index ends at 1.
                int index = 0;
                for (int i = 0; i < uiMapHandler.roomTexts.Count; i++)
                {
                    var room = uiMapHandler.roomTexts[i];
                    if (Vector2.Distance(WorldPositionToMinimapPosition(room.Item2), myLocation) <
                        Vector2.Distance(WorldPositionToMinimapPosition(uiMapHandler.roomTexts[index].Item2), myLocation))
                    {
                        index = i;
                    }
                }
                // While the player's current room is the one currently sabotaged, the room label
                // shows the unknown-location key instead of the room name.
                if (playableEntity.OwnerPlayer.CurrentRoom != playableEntity.OwnerPlayer.CurrentSabotage)
                    uiMapHandler.SetRoomText(uiMapHandler.roomTexts[index].Item1);
                else
                    uiMapHandler.SetRoomText("!unknown_location");
            }
            
            // Vector2.Lerp clamps its factor to 1. At 60 fps the factor is about 0.33, so the blip
            // covers a third of the remaining gap each frame. Below 20 fps the factor reaches 1
            // and the blip snaps straight to the target.
            blipImage.transform.localPosition = Vector2.Lerp(blipImage.transform.localPosition, myTargetLocation,
                Time.deltaTime * 20f);

            myLocation = WorldPositionToMinimapPosition(myTargetLocation);
                
            #region Tasks
            if (GameConfigHandler.Instance.MapConfig.TaskProgressIndicatorType == TaskProgressIndicatorType.Legacy)
            {
                // Shows the count of marked tasks with an "x" suffix, for example 3 marked tasks
                // gives "3x".
                if (targetTaskText != null)
                    targetTaskText.text = playableEntity.IfNotNull(x =>
                        x.myTasks.IfNotNull(y => y.currentTasksMarked.IfNotNull(t => t.Count))) + "x";
                
                for (var i = 0; i < targetImages.Length; i++)
                {
                    var targetImage = targetImages[i];
                    if (targetImage == null)
                        continue;
                    // Markers are hidden while the controller UI shows an alert; the
                    // isActiveAndEnabled check below then skips the hidden ones.
                    targetImage.gameObject.SetActive(controllerUI.IfNull() || !controllerUI.isShowingAlert);
                    
                    if (!targetImage.isActiveAndEnabled)
                        continue;
                    
                    var targetImageAnimator = targetImagesAnimators[i];
                    // Markers animate to visible only while at least one task is marked.
                    if (targetImageAnimator != null)
                        targetImageAnimator.SetBool(AnimationVariables.Visible,
                            playableEntity.IfNotNull(x =>
                                x.myTasks.IfNotNull(y => y.currentTasksMarked.IfNotNull(t => t.Count))) > 0);
                }
            }
            else
            {
                // In the non-legacy mode every marker is hidden first, and then only those
                // referenced by a task waypoint are re-enabled, so markers without a waypoint stay
                // hidden.
                targetTaskText.IfNotNull(x => x.SetText(string.Empty));
                
                for (var i = 0; i < targetImages.Length; i++)
                {
                    var targetImage = targetImages[i];
                    if (targetImage == null)
                        continue;
                    
                    targetImage.gameObject.SetActive(false);
                }
                    
                // Both arrays fall back to empty when the entity or its task data is missing,
                // which skips the loop below.
                var taskWaypoints = playableEntity.IfNotNull(x => x.myTasks.IfNotNull(y => y.waypoints, Array.Empty<TaskWaypoint>()), Array.Empty<TaskWaypoint>());
                var taskDetails = playableEntity.IfNotNull(x => x.myTasks.IfNotNull(y => y.details, Array.Empty<TaskDetails>()), Array.Empty<TaskDetails>());

                // Waypoints and details are paired by index, so they are only used when both
                // arrays have the same non-zero length.
                if (taskWaypoints.Length > 0 && taskWaypoints.Length == taskDetails.Length)
                {
                    for (var j = 0; j < taskWaypoints.Length; j++)
                    {
                        var markerIndex = taskWaypoints[j].markerIndex;
                        // Waypoints whose marker index has no matching marker are ignored.
                        if (markerIndex >= targetImages.Length)
                            continue;
                        
                        var overlayImage = targetImages[markerIndex];
                        if (overlayImage == null)
                            continue;
                        
                        // Icon index is clamped into 0 to 3, for example 5 becomes 3 and -1
                        // becomes 0. An index of 0 leaves the marker animated as not visible.
                        var taskIconIndex = taskDetails[j].iconIndex.Clamp(0, 3);
                        
                        overlayImage.gameObject.SetActive(true);
                        // If taskAlertIcons is null, or the index lookup fails, the sprite is set
                        // to null.
                        overlayImage.sprite = taskAlertIcons.IfNotNull(x=> x[taskIconIndex], errorReturnValue: null);
                        
                        var targetImageAnimator = targetImagesAnimators[markerIndex];
                        if (targetImageAnimator != null)
                            targetImageAnimator.SetBool(AnimationVariables.Visible, taskIconIndex > 0);
                    }
                }
            }
            
            #endregion
            
            // Blood moon visibility follows showBloodMoon every frame, so toggling the flag takes
            // effect on the next update while the map is open.
            for (int i = 0; i < bloodMoonPositions.Length; i++)
            {
                bloodMoonImages[i].gameObject.SetActive(showBloodMoon);
            }
            
            UpdateDots();
            UpdateSafeZone();
        }

        /// <summary>
        /// Each handler is removed before it is added, so calling OnGameStart more than once still
        /// leaves a single subscription per event.
        /// </summary>
        public virtual void OnGameStart()
        {
            UserInputManager.OnToggleMap -= TogglePanel;
            UserInputManager.OnToggleMap += TogglePanel;
            
            UserInputManager.OnCancel -= ClosePanel;
            UserInputManager.OnCancel += ClosePanel;
            
            UserInputManager.OnNavigation -= OnNavigateMinimap;
            UserInputManager.OnNavigation += OnNavigateMinimap;
            
            TutorialEvents.onTutorial_OpenMinimap -= OpenPanel;
            TutorialEvents.onTutorial_OpenMinimap += OpenPanel;
            
            TutorialEvents.onTutorial_CloseMinimap -= ClosePanel;
            TutorialEvents.onTutorial_CloseMinimap += ClosePanel;
            
            // The sandbox HUD handler is removed in every case and added back only in sandbox
            // games, so it never stays attached outside sandbox.
            GameEvents.onUpdateSandboxHUD -= Sandbox_CheckToToggleHUDVisibility;
            
            if (GameConfigHandler.Instance != null && GameConfigHandler.Instance.GameType == GameType.Sandbox)
            {
                GameEvents.onUpdateSandboxHUD += Sandbox_CheckToToggleHUDVisibility;
                
                // ToggleBorderRing is called only while isSafeZoneRingVisible is false.
                if(!isSafeZoneRingVisible)
                    ToggleBorderRing();
                
                if (showTrackerDots)
                {
                    var getTrackerPositions = new Func<Vector2[]>(GetPlayerPositionForTracker);
                    // Any running tracker coroutine is stopped first, so only one position-update
                    // loop runs. The new loop receives GetPlayerPositionForTracker as the delegate
                    // it uses to read the player positions.
                    if(trackerDotsCoroutine != null)
                        StopCoroutine(trackerDotsCoroutine);
                    trackerDotsCoroutine = StartCoroutine(RealtimePlayerPositionUpdate(getTrackerPositions));
                }
            }
        }
    }
}
