/*
 * Runs a carnival rollercoaster: an Animator plays the ride, and a looping coroutine moves the
 * cart between the north and south platforms. FixedUpdate kills entities the cart touches and
 * steers the Cinemachine camera, and LateUpdate shapes the loop sound by the local player's
 * distance and facing. The isNorth and isCartMoving fields are the shared state: the coroutine
 * flips isNorth after each ride, and both update methods do nothing while isCartMoving is false.
 * Boarding reparents the local player to a seat and swaps its visuals, shaders and collisions, and
 * leaving or unbinding undoes each of those changes.
 */
using System.Collections;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Cinemachine;
using APIs.DragAndDrop;
using Managers.GameManagers;
using Assets.Scripts.Managers.GameManagers.Maps;
using Handlers.GameHandlers;
using Photon.Pun;
using UnityEngine.U2D;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    public partial class RollercoasterMapFeature : MapFeature
    {
        //------ ANIMATOR BOOLEANS -----//
        private const string IS_CART_MOVING_BOOL = "isCartMoving";
        /// <summary>
        /// These names, with IS_CART_MOVING_BOOL above, must match parameters in the controller on
        /// rollercoasterAnimator; an unknown name leaves the parameter unchanged.
        /// </summary>
        private const string IS_NORTH_BOOL = "isNorth";
        private const string IS_SABOTAGED_BOOL = "isSabotaged";
        private const string SPEED_MULTIPLIER_FLOAT = "speedMultiplier";

        /// <summary>
        /// State names that TriggerIdle passes to Animator.Play to jump straight to a platform's
        /// idle pose; SOUND_IDLE_STATE is the one played for the south side.
        /// </summary>
        private const string NORTH_IDLE_STATE = "NorthRollercoasterIdle";
        private const string SOUND_IDLE_STATE = "SouthRollercoasterIdle";

        //------ CAMERA FOLLOWING ------//
        [Header("Camera Following")]
        [SerializeField] private Transform[] cameraPositions;
        /// <summary>
        /// ActiveVirtualCamera is cast to CinemachineVirtualCamera in SetCameraPosition,
        /// FixedUpdate and ResetCamera, so any other camera type makes the cast null there.
        /// </summary>
        [SerializeField] private CinemachineBrain cinemachineBrain;
        /// <summary>
        /// ResetCamera makes this the virtual camera's Follow target; FixedUpdate moves it and
        /// compares its height with the corpse heights to switch blockerCollider.
        /// </summary>
        [SerializeField] private Transform cameraTarget;
        [SerializeField] private float transitionSpeed;

        /// <summary>
        /// Index into cameraPositions; FixedUpdate's switch has settings for 0, 1 and 2 and uses
        /// the index 0 settings for any other value.
        /// </summary>
        private int currentCameraPositionIndex = 0;
        private Transform currentCameraTarget;
        
        /// <summary>
        /// Compared with currentCameraPositionIndex in FixedUpdate: while the camera is at the
        /// start index for the current side, blockerCollider stays disabled.
        /// </summary>
        private const byte CAMERA_NORTH_START_INDEX = 0;
        private const byte CAMERA_SOUTH_START_INDEX = 5;

        //------ ROLLERCOASTER PROPERTIES ------//
        [Header("Rollercoaster Properties")]
        [SerializeField] private GameObject cartObject;
        /// <summary>
        /// SetAllCartLayers touches entries 0 to 3, so at least four are needed; the bind and
        /// unbind paths take colliders from entry 0 on the north side and entry 1 on the south
        /// side.
        /// </summary>
        [SerializeField] private CartComponents[] carts;
        [SerializeField] private GameObject[] miscellaneousCartObjects;
        /// <summary>
        /// Indexed by seat number; BindToCart stores the chosen index in player.seat, and each seat
        /// needs an Animator child for the rebinds in the reset paths.
        /// </summary>
        [SerializeField] private GameObject[] playerSeatObjects;

        [SerializeField] private Animator rollercoasterAnimator;
        /// <summary>
        /// Pause in seconds before the first ride and between rides in LocalRollercoasterRoutine.
        /// </summary>
        [SerializeField] private float waitSecondsForRide;

        /// <summary>
        /// killCollider is tested against every playable entity's hit box in FixedUpdate;
        /// blockerCollider is switched there by the camera target's height.
        /// </summary>
        [SerializeField] private Collider2D killCollider;
        [SerializeField] private Collider2D blockerCollider;

        /// <summary>
        /// Side the cart rests at or leaves from; the ride routine flips it after each ride, and it
        /// picks the cart entry, exits and animator states elsewhere.
        /// </summary>
        [System.NonSerialized] private bool isNorth = false;
        /// <summary>
        /// Gate for FixedUpdate and LateUpdate: camera follow, kill checks and loop audio run only
        /// while this is true.
        /// </summary>
        [System.NonSerialized] private bool isCartMoving = false;
        
        private const byte EXPLORE_MODE_SEAT_INDEX = 0;
        
        private const string NORTH_ROOM = "North Rollercoaster";
        private const string SOUTH_ROOM = "South Rollercoaster";
        private const float ROLLERCOASTER_DELAY = 15f;
        
        /// <summary>
        /// Divisors in LocalRollercoasterRoutine: its constant 15.75 divided by each base gives the
        /// factor that shortens that side's waits, about 1.156 for north and 1.459 for south.
        /// </summary>
        private const float ROLLERCOASTER_NORTH_TIME_BASE = 13.625f;
        private const float ROLLERCOASTER_SOUTH_TIME_BASE = 10.792f;
        
        /// <summary>
        /// Heights for the side checks. FixedUpdate uses them for the blocker, and
        /// CheckToKillPlayer adds a 0.5 margin, so on the north side only entities at y -27.3 or
        /// above are handled and on the south side only those below -2.22.
        /// </summary>
        public const float NORTH_CORPSE_HEIGHT_Y = -26.8f;
        public const float SOUTH_CORPSE_HEIGHT_Y = -2.72f;
        private const float ROLLERCOASTER_DEFAULT_SPEED = 1f;
        /// <summary>
        /// Orthographic size at camera index 0 and the base for indices 1 and 2; BindToCart also
        /// gives it to the controller's forcedJumpCam while the player is seated.
        /// </summary>
        public const float ROLLERCOASTER_ORTHOGRAPHIC_SIZE = 7.5f;

        /// <summary>
        /// Layer numbers that SetCartLayerToMask and SetCartLayerToDeathStinger apply to every cart
        /// and mask object.
        /// </summary>
        private const byte MASK_LAYER = 10;
        private const byte DEATHSTINGER_LAYER = 22;
        
        /// <summary>
        /// Both objects in a pair must carry a GeeseVisibilityHandler, because the layer setters
        /// retag that handler's renderer objects.
        /// </summary>
        [System.Serializable]
        private struct CartComponents
        {
            public GameObject cart;
            public GameObject cartMask;
        }

        //------ PLATFORM PROPERTIES ------//
        [Header("Platform Properties")] 
        [SerializeField] private Interactable northPlatformInteractable;
        [SerializeField] private Interactable southPlatformInteractable;
        /// <summary>
        /// ResetToPlatform and RemovePlayerFromRollercoaster read these arrays at index 0 and index
        /// 1, so each needs two entries.
        /// </summary>
        [SerializeField] private Transform[] northExitingPositions;
        [SerializeField] private Transform[] southExitingPositions;
        /// <summary>
        /// SwitchActivePlatformBasedOnSide enables the exposed track on the side being left and
        /// disables the other one.
        /// </summary>
        [SerializeField] private Collider2D northPlatformExposedTrack;
        [SerializeField] private Collider2D southPlatformExposedTrack;

        //------ PLAYER PROPERTIES ------//
        [Separator("Player Properties", true)] 
        [SerializeField] private SpriteRenderer[] fakeGeeseBodies;
        
        /// <summary>
        /// Seat the local player occupies; the stop, disable and remove paths rebind only this
        /// seat's animator, and the stop and disable paths then clear it.
        /// </summary>
        [HideInInspector] private GameObject assignedSeat;

        [SerializeField] private GameObject effectAnimPrefab;

        /// <summary>
        /// isBound keeps BindToCart from binding twice and makes RemovePlayerFromRollercoaster
        /// ignore a local player who is not seated; isPoofing blocks further effects once
        /// CreateEffectAnim has run.
        /// </summary>
        private bool isBound = false;
        private bool isPoofing = false;
        
        //------ AUDIO PROPERTIES ------//
        [Separator("Audio", true)]
        [SerializeField] private Transform soundGenerationPosition;
        [SerializeField] private AudioSource audioSource;
        /// <summary>
        /// Base hearing range, and the rates multiplied by Time.deltaTime in LateUpdate's Lerp
        /// calls for volume and pan.
        /// </summary>
        private const float AUDIO_PLAYER_SOUND_RANGE = 7f;
        private const float AUDIO_VOLUME_ADJUSTMENT_SPEED = 5f;
        private const float AUDIO_PAN_ADJUSTMENT_SPEED = 5f;

        /// <summary>
        /// FadeInAudio and FadeOutAudio set these fields; LateUpdate reads them to advance the fade
        /// and clears isInFadingTransition when the fade ends.
        /// </summary>
        private float targetVolume;
        private float targetPan;
        private bool isInFadingTransition;
        private bool fadeDirection;
        private float fadeDuration;
        private float fadeStartTime;
        private float startVolume;

        public void SetIsAtNorthPlatform(bool north) => isNorth = north;
        public void SetCartIsMoving(bool moving) => isCartMoving = moving;
        public bool GetCartIsMoving() => isCartMoving;

        /// <summary>
        /// Retags all four cart entries; DEATHSTINGER_LAYER is applied last, so it is the layer
        /// they keep.
        /// </summary>
        private void OnDestroy()
        {
            SetCartLayerToMask();
            SetCartLayerToDeathStinger();
        }

        /// <summary>
        /// Resets the ride at the stored side, and only during a game warps the camera target and
        /// picks the opening view.
        /// </summary>
        public override void OnFeatureEnable()
        {
            previousParticipantWonTheGame = false;
            previousOptionalObjectiveStatus = true;
            
            TriggerIdle(isNorth);
            // The explore flag is !IsInGame(), so the platform interactables are only reset
            // during an active game.
            ResetRollercoaster(!GameManager.Instance.IsInGame(), isNorth);
            
            // The ride kills touched entities from enable onward; the blocker starts off until
            // FixedUpdate turns it on by height.
            killCollider.enabled = true;
            blockerCollider.enabled = false;

            // ResetRollercoaster's SwitchCameraPosition has just set the index to 1; this puts it
            // back to 0, so outside a game the camera keeps the start case.
            currentCameraPositionIndex = 0;

            if (!GameManager.Instance.IsInGame())
                return;

            ResetCamera();

            // When roundsLoseable is 1 the camera stays at the start position; otherwise it moves
            // to index 1, the case with the largest orthographic size.
            if (GameHandler.Instance.roundsLoseable == 1)
                return;

            SetCameraPosition(1);
        }

        /// <summary>
        /// Stops the ride routine and undoes per-ride state: it hides the effect children, resets
        /// the seated animator, hides the fake bodies and restores the local player through
        /// UnbindFromCart, which runs whether or not a player was seated.
        /// </summary>
        public override void OnFeatureDisable()
        {
            StopAllCoroutines();

            currentCameraPositionIndex = 0;
            
            SilenceAudio();
            SetCartIsMoving(false);

            if (effectAnimPrefab != null && effectAnimPrefab.transform.childCount > 0)
            {
                foreach (Transform t in effectAnimPrefab.transform)
                    t.gameObject.SetActive(false);
            }
            
            if (assignedSeat != null && playerSeatObjects != null)
            {
                foreach (GameObject g in playerSeatObjects)
                {
                    if (g == null || assignedSeat != g)
                        continue;

                    // Rebind followed by Update(0) snaps the seat animator to its default pose in
                    // this frame instead of at the next animator tick.
                    Animator animator = g.GetComponentInChildren<Animator>();
                    animator.Rebind();
                    animator.Update(0f);
                }
            }
            
            if (fakeGeeseBodies != null)
            {
                foreach (SpriteRenderer sr in fakeGeeseBodies)
                    sr.enabled = false;
            }

            assignedSeat = null;
        
            isBound = false;
            UnbindFromCart();
            SetCartLayerToDeathStinger();
        }

        public override void OnMeetingStart()
        {
            currentCameraPositionIndex = 0;
        }

        public override void OnRoundStart()
        {
            SetCameraPosition(1);
        }

        /// <summary>
        /// Does the same cleanup as OnFeatureDisable, but also sets the speed multiplier to 0 so
        /// the ride freezes in place, and leaves the audio level alone.
        /// </summary>
        public void OnMapStop()
        {
            StopAllCoroutines();
            currentCameraPositionIndex = 0;

            SetSpeed(0f);
            SetCartLayerToDeathStinger();
            SetCartIsMoving(false);

            if (effectAnimPrefab != null && effectAnimPrefab.transform.childCount > 0)
            {
                foreach (Transform t in effectAnimPrefab.transform)
                    t.gameObject.SetActive(false);
            }

            if (assignedSeat != null && playerSeatObjects != null)
            {
                foreach (GameObject g in playerSeatObjects)
                {
                    if (g == null || assignedSeat != g)
                        continue;

                    Animator animator = g.GetComponentInChildren<Animator>();
                    animator.Rebind();
                    animator.Update(0f);
                }
            }

            if (fakeGeeseBodies != null)
            {
                foreach (SpriteRenderer sr in fakeGeeseBodies)
                    sr.enabled = false;
            }

            assignedSeat = null;
        
            isBound = false;
            UnbindFromCart();
        }

        /// <summary>
        /// Puts the ride at rest on the given side: volume at half, pan centred, loop restarted,
        /// idle animation, default speed, and carts placed by ResetToPlatform. Only a south reset
        /// starts LocalRollercoasterRoutine; a north reset starts no routine. When explore is true,
        /// the platform interactables are left untouched.
        /// </summary>
        public void ResetRollercoaster(bool explore, bool _isNorth)
        {
            targetVolume = 0f;
            targetPan = 0f;
            audioSource.volume = 0.5f;
            audioSource.panStereo = 0f;

            SetCartLayerToDeathStinger();
            
            TriggerIdle(_isNorth);
            AudioManager.Instance.PlaySoundOnAudioSource(MusicAndSoundFXAudioMixerController.carnivalSFX, MusicAndSoundFXAudioMixerController.ROLLERCOASTER_LOOP, audioSource);
            
            if (effectAnimPrefab != null && effectAnimPrefab.transform.childCount > 0)
            {
                foreach (Transform t in effectAnimPrefab.transform)
                    t.gameObject.SetActive(false);
            }

            SetSpeed(ROLLERCOASTER_DEFAULT_SPEED);
            SetIsAtNorthPlatform(_isNorth);
            SetCartIsMoving(false);

            if (_isNorth == false)
                StartCoroutine(LocalRollercoasterRoutine());
        
            ResetToPlatform(_isNorth);
        
            if (!explore)
                ResetRollercoasterInteractable(isNorth, !isNorth);
        }

        /// <summary>
        /// Joins a ride that is already moving: it restarts the routine with the cart moving from
        /// _isNorth at _speed and both platforms disabled. The routine still opens with its camera
        /// switch and a waitSecondsForRide pause, and FixedUpdate and LateUpdate run during that
        /// pause because isCartMoving is already true.
        /// </summary>
        public void SyncRollercoaster(bool _isNorth, float _speed)
        {
            StopAllCoroutines();
            SilenceAudio();
            SetCartIsMoving(false);
            
            TriggerMove(_isNorth);
            AudioManager.Instance.PlaySoundOnAudioSource(MusicAndSoundFXAudioMixerController.carnivalSFX, MusicAndSoundFXAudioMixerController.ROLLERCOASTER_LOOP, audioSource);
            
            SetSpeed(_speed);
            SetIsAtNorthPlatform(_isNorth);
            SetCartIsMoving(true);
            
            ResetRollercoasterInteractable(false, false);
            
            StartCoroutine(LocalRollercoasterRoutine());
        }

        /// <summary>
        /// Places every cart at a platform exit. North puts the carts at exit 0 and hides them,
        /// south puts them at exit 1 and shows them, and each GeeseVisibilityHandler gets the
        /// matching direction flags.
        /// </summary>
        private void ResetToPlatform(bool _isNorth)
        {
            Transform east = _isNorth ? northExitingPositions[1] : southExitingPositions[1];
            Transform west = _isNorth ? northExitingPositions[0] : southExitingPositions[0];

            for (int i = 0; i < carts.Length; i++)
            {
                CartComponents _cart = carts[i];
                _cart.cart.transform.localPosition = east.localPosition;

                _cart.cart.SetActive(!_isNorth);
                _cart.cart.transform.position = _isNorth ? west.position : east.position;

                GeeseVisibilityHandler geeseVis = _cart.cart.GetComponent<GeeseVisibilityHandler>();
                geeseVis.goesWest = _isNorth;
                geeseVis.READONLY_isActivated = !_isNorth;
            }

            SwitchCameraPosition();
        }

        /// <summary>
        /// Passes each flag to ForceSetInteractable, skipping a null interactable.
        /// </summary>
        public void ResetRollercoasterInteractable(bool isNorthInteractableActive, bool isSouthInteractableActive)
        {
            if (northPlatformInteractable != null)
                northPlatformInteractable.ForceSetInteractable(isNorthInteractableActive);

            if (southPlatformInteractable != null)
                southPlatformInteractable.ForceSetInteractable(isSouthInteractableActive);
        }

        /// <summary>
        /// Always targets index 1 after a UI dropdown sound; ResetToPlatform and the start of the
        /// ride routine both take this step.
        /// </summary>
        public void SwitchCameraPosition()
        {
            AudioManager.Instance.PlaySoundFXClipOneShot(MusicAndSoundFXAudioMixerController.carnivalSFX, MusicAndSoundFXAudioMixerController.UI_DROPDOWN);
            SetCameraPosition(1);
        }

        /// <summary>
        /// Moves the active virtual camera to cameraPositions[index] and keeps its rotation; the z
        /// written is the stored z minus the camera's current z. index must lie within
        /// cameraPositions, and the stored index selects FixedUpdate's camera case.
        /// </summary>
        private void SetCameraPosition(int index)
        {
            Vector3 newPosition = cameraPositions[index].position;

            CinemachineVirtualCamera virtualCamera = cinemachineBrain.ActiveVirtualCamera as CinemachineVirtualCamera;

            virtualCamera.transform.SetPositionAndRotation(newPosition - new Vector3(0f, 0f, virtualCamera.transform.position.z),
                virtualCamera.transform.rotation);
            
            currentCameraPositionIndex = index;
        }

        /// <summary>
        /// On each physics step while the cart moves, it switches the blocker by height, checks
        /// kills for entities touching killCollider, then applies the camera case for the current
        /// index.
        /// </summary>
        private void FixedUpdate()
        {
            if (isCartMoving == false)
                return;

            if ((isNorth && currentCameraPositionIndex != CAMERA_NORTH_START_INDEX) || 
                (isNorth == false && currentCameraPositionIndex != CAMERA_SOUTH_START_INDEX))
            {
                // Example: on the north side at index 1, a camera target at y -30 is below -26.8,
                // so the blocker is enabled; at y -20 it is disabled.
                blockerCollider.enabled = isNorth ? (cameraTarget.position.y < NORTH_CORPSE_HEIGHT_Y) : (cameraTarget.position.y >= SOUTH_CORPSE_HEIGHT_Y);
            }
            else
                blockerCollider.enabled = false;

            CinemachineVirtualCamera cinemachineVirtualCamera = cinemachineBrain.ActiveVirtualCamera as CinemachineVirtualCamera;
            
            // Walks the shared playable list by its countPlayable field, so only the first
            // countPlayable entries are checked.
            int len = global::APIs.DragAndDrop.Extensions.countPlayable;
            for (int i = 0; i < len; ++i)
            {
                PlayableEntity entity = global::APIs.DragAndDrop.Extensions.playable[i];
                
                if (killCollider.IsTouching(entity.entityHitBox))
                    CheckToKillPlayer(entity);
            }

            float orthographicToSetSize;
            float followOffset;
            bool followPosX;
            bool followPosY;

            // Index 0 sets size 7.5 and follows the Follow target's y 20 units lower, with x
            // fixed. Index 1 sets 13.125 and leaves the target in place. Index 2 sets 10.6 and
            // follows both x and y, 5 units lower.
            switch (currentCameraPositionIndex) 
            {
                case 0:
                    orthographicToSetSize = ROLLERCOASTER_ORTHOGRAPHIC_SIZE;
                    followOffset = 20f;
                    followPosX = false;
                    followPosY = true;
                    break;
                
                case 1:
                    orthographicToSetSize = ROLLERCOASTER_ORTHOGRAPHIC_SIZE + 5.625f;
                    followOffset = 0f;
                    followPosX = false;
                    followPosY = false;
                    break;
            
                case 2:
                    orthographicToSetSize = ROLLERCOASTER_ORTHOGRAPHIC_SIZE + 3.1f;
                    followOffset = 5f;
                    followPosX = true;
                    followPosY = true;
                    break;

                default:
                    Debug.Log("currentCameraPositionIndex is somehow out of range. Defaulting to start position!");
                    orthographicToSetSize = ROLLERCOASTER_ORTHOGRAPHIC_SIZE;
                    followOffset = 20f;
                    followPosX = false;
                    followPosY = true;
                    break;
            }
    
            cinemachineVirtualCamera.m_Lens.OrthographicSize = orthographicToSetSize;
            
            // Follow must be set; ResetCamera assigns cameraTarget to it.
            Vector3 followPosition = cinemachineVirtualCamera.Follow.position;

            cameraTarget.position = new Vector3(followPosX ? followPosition.x : cameraTarget.position.x,
                followPosY ? (followPosition.y - followOffset) : cameraTarget.position.y,
                cameraTarget.position.z);
        }

        /// <summary>
        /// Handles an entity touching the kill collider according to its state; states other than
        /// the four listed are ignored.
        /// </summary>
        private void CheckToKillPlayer(PlayableEntity entity)
        {
            if (isNorth ? (entity.transform.position.y < NORTH_CORPSE_HEIGHT_Y - 0.5f) :
                 (entity.transform.position.y >= SOUTH_CORPSE_HEIGHT_Y + 0.5f))
                return;

            switch (entity.entityState.state)
            {
                case EntityState.Player.PLAY:
                case EntityState.Player.EXPLORE:
                    // The PLAY and EXPLORE states are assumed to belong to PlayerController instances;
                    // any other type makes the cast null.
                    PlayerController localPlayer = entity as PlayerController;

                    localPlayer.DieOnCart();
                    break;
                
                // An AI kill stops the cart: with isCartMoving false, kill checks and audio
                // updates stop until the routine's next ride sets it true again.
                case EntityState.Player.MONITOR_AI:
                    AIEntity aiEntity = entity as AIEntity;

                    if (aiEntity.jammerModule.jammerIsActive)
                        return;

                    aiEntity.OnDeath();
                    // Both effect calls pass effectAnimPrefab's own transform as the container, so
                    // the clone becomes a child of the prefab object; the second call, at the
                    // display AI, returns at the isPoofing check.
                    CreateEffectAnim(aiEntity.transform.position, effectAnimPrefab.transform);

                    if (aiEntity.displayHideAndSeekAI != null)
                    {
                        aiEntity.displayHideAndSeekAI.SetActive(true);
                        CreateEffectAnim(aiEntity.displayHideAndSeekAI.transform.position, effectAnimPrefab.transform);
                    }
                    
                    SetCartLayerToDeathStinger();
                    
                    SilenceAudio();
                    SetCartIsMoving(false);
                    break;

                case EntityState.Player.VISION_AI:
                    AIEntity aiVision = entity as AIEntity;
                    
                    // Movement is stopped and alpha set to 0 before the kill decision, so even an
                    // invincible or sabotaged vision AI is frozen and hidden. It is then despawned
                    // unless jammed, invincible or guarding an egg.
                    aiVision.aiMovementBehaviour.skipMovementUpdate = false;
                    aiVision.aiMovementBehaviour.enabled = false;
                    
                    aiVision.fadeReducer.Skip();
                    aiVision.fadeReducer.SetAlpha(0f);

                    if (!aiVision.invincible && !aiVision.IsSabotaged())
                    {
                        aiVision.OnDeath();
                        CreateEffectAnim(aiVision.transform.position, effectAnimPrefab.transform);

                        if (aiVision.displayHideAndSeekAI != null)
                        {
                            aiVision.displayHideAndSeekAI.SetActive(true);
                            CreateEffectAnim(aiVision.displayHideAndSeekAI.transform.position, effectAnimPrefab.transform);
                        }

                        SetCartLayerToDeathStinger();
                        
                        SilenceAudio();
                        SetCartIsMoving(false);
                    }

                    if (aiVision.jammerModule.jammerIsActive || aiVision.invincible == true || aiVision.eggSpawn != null)
                        return;

                    aiVision.Despawn();
                    break;
            }

        }

        /// <summary>
        /// Pops an egg off the ride only when the local player could see it. Nothing happens if the
        /// player has no vision sources, or if the guarding AI is flagged out of view and its
        /// vision object is invisible. Otherwise the orb indicator is cleared and the egg spawn is
        /// confirmed at the guard's position.
        /// </summary>
        private void CheckToSmashEgg(EggSpawn eggSpawn)
        {
            PlayerController localPlayer = PlayerHandler.GetCurrentPlayer(PlayerHandler.FETCH_STATE.READONLY);
            AIEntity aiEntity = eggSpawn.guardingAI;

            AIVisionObject aiVisionObject = aiEntity.handlers.vision.visionObject;

            bool noVisionOn = localPlayer.visionSources.Count == 0;
                
            bool noVisionWithEgg = (aiEntity.handlers.vision.HasVisionFlags(VisionHandler.VisionFlags.VISION_OUT_OF_VIEW) &&
                                    aiVisionObject.IsVisible() == false);

            bool isUnseen = noVisionOn || noVisionWithEgg;
                    
            if (isUnseen)
                return;

            AIOrb aiOrb = eggSpawn.gameObject.GetComponent<AIOrb>();
                    
            aiOrb.ClearIndicator();

            eggSpawn.PopFromRollercoaster();
            eggSpawn.EggSpawnConfirm(aiEntity.transform.position);
        }
        
        /// <summary>
        /// On each frame while the cart moves, it sets the loop's volume and pan from the local
        /// player. During a fade, volume follows the fade alone and pan eases back toward 0;
        /// otherwise volume falls off linearly with distance and pan follows facing.
        /// </summary>
        private void LateUpdate()
        {
            if (isCartMoving == false)
                return;

            AudioManager.Instance.PlaySoundOnAudioSource(MusicAndSoundFXAudioMixerController.carnivalSFX, MusicAndSoundFXAudioMixerController.ROLLERCOASTER_LOOP, audioSource);
            
            float distanceToUse = AUDIO_PLAYER_SOUND_RANGE;
            float volumeToUse = 0.5f;
            float panToUse = 0f;
        
            PlayerController localPlayer = PlayerHandler.GetCurrentPlayer(PlayerHandler.FETCH_STATE.READONLY);
            
            // Spectators hear from three times as far: distanceToUse becomes 21, while
            // volumeToUse, 0.5 times (0.5 + 0.5), stays 0.5.
            if (localPlayer.entityState.state == EntityState.Player.SPECTATE)
            {
                distanceToUse *= 3f;
                volumeToUse *= volumeToUse + 0.5f;
            }

            const float maximumVolumeHearable = 1.5f;
            
            // With volumeToUse at 0.5, which equals 1.5 / 3, this picks 1.5, the factor that
            // scales distance below.
            float clampedVolume = volumeToUse >= (maximumVolumeHearable / 3) ? maximumVolumeHearable : (maximumVolumeHearable / 3);

            if (isInFadingTransition)
            {
                // Example: with a 2 second fade, 0.5 seconds in gives t = 0.25, a quarter of the
                // way from startVolume. Lerp clamps t, and once t reaches 1 the fade ends,
                // silencing the source if the target was 0.
                float elapsed = Time.time - fadeStartTime;
                float t = elapsed / fadeDuration;

                audioSource.volume = Mathf.Lerp(startVolume, targetVolume, t);

                if (t >= 1f)
                {
                    audioSource.volume = targetVolume;
                    isInFadingTransition = false;

                    if (audioSource.volume <= 0f)
                        SilenceAudio();
                }
            }
            else
            {
                const float normal = 0.125f;
                const float wearsOff = 0.2f;

                // Traced for range 7: nearness 0.125 / 0.2 = 0.625, distance factor 1 / 8 * 0.2 =
                // 0.025, corrected 0.005, range 3.5. So targetVolume = (3.5 - d) * 0.008 / 1.1 *
                // 65, about 0.473 per unit of d left in range.
                float estimateNearnessFactor = normal / wearsOff;

                const float minimumVolumeHearable = 0.2f;
                
                float nonReadOnlyDistanceFactor = 1 / (distanceToUse + 1) * minimumVolumeHearable;
                
                float soundRangeAtVolume = distanceToUse * volumeToUse;
                
                // The distance is multiplied by clampedVolume and divided by the screen-inch
                // constant, so d is not in world units.
                float distance = Vector2.Distance(localPlayer.transform.position, soundGenerationPosition.position) *
                                 clampedVolume / Managers.ApplicationManagers.GraphicsManager.SCREEN_INCH_2D;

                float nonReadOnlyDistanceFactorCorrected = nonReadOnlyDistanceFactor * minimumVolumeHearable;
                
                targetVolume = (soundRangeAtVolume - distance) * (nonReadOnlyDistanceFactorCorrected / estimateNearnessFactor);
                
                targetVolume /= 1.1f;
            
                targetVolume *= 65;

                // Example: d = 1 gives 2.5 * 0.473, about 1.18; d = 4 gives a negative value that
                // clamps to 0, so the ride is silent beyond d = 3.5. For spectators the slope is
                // about 0.172, so d = 0 gives 10.5 * 0.172, about 1.8, clamped to 1.75.
                targetVolume = Mathf.Clamp(targetVolume, volumeToUse >= 1.75f ? -1.7f : 0f, 1.75f);

                // Eases toward the target by 5 * deltaTime of the gap each frame and skips gaps
                // under 0.001.
                if (Mathf.Abs(audioSource.volume - targetVolume) > 0.001f)
                    audioSource.volume = Mathf.Lerp(audioSource.volume, targetVolume, AUDIO_VOLUME_ADJUSTMENT_SPEED * Time.deltaTime);

                Vector3 relativeToListener = soundGenerationPosition.position - localPlayer.transform.position;

                // Both vectors are normalized, so the dot product is the cosine of the angle
                // between the player's right and the direction to the sound.
                float alignment = Vector3.Dot(localPlayer.bindable.GetTransform().right.normalized, relativeToListener.normalized);

                // The dot product is the pan in [-1, 1]. A source along the player's right gives
                // 1, along the left gives -1, and straight ahead or behind gives 0.
                panToUse = alignment;
            }

            targetPan = panToUse;
            
            if (Mathf.Abs(audioSource.panStereo - targetPan) > 0.001f)
                audioSource.panStereo = Mathf.Lerp(audioSource.panStereo, targetPan, AUDIO_PAN_ADJUSTMENT_SPEED * Time.deltaTime);
        }

        /// <summary>
        /// Tutorial mode does nothing, and mobile input shows a message instead. The loop calls
        /// BindToCart for each active seat, but isBound makes every call after the first return, so
        /// the player takes the lowest-index active seat. Example: seat 0 inactive and seats 1 and
        /// 2 active gives seat 1.
        /// </summary>
        public void AttemptToBoardRollercoaster()
        {
            if (MapManager.CURRENT_MODE == MapManager.GameMode.TUTORIAL)
                return;

            if (InputManager.IsMobile())
            {
                MobileLogRoutine("Use your mouse to board the Rollercoaster");
                return;
            }

            int count = playerSeatObjects.Length;
            for (int j = 0; j < count; j++)
            {
                if (playerSeatObjects[j].activeInHierarchy)
                    BindToCart(j);
            }
        }

        /// <summary>
        /// True only when a GameHandler exists and the current player's ImpartState is PLAY; the
        /// null check short-circuits before PlayerHandler is queried.
        /// </summary>
        public static bool CanPlayerGetInSeat()
        {
            if (GameHandler.Instance == null || PlayerHandler.GetCurrentPlayer().ImpartState() != EntityState.Player.PLAY)
                return false;

            return true;
        }

        /// <summary>
        /// Seats the local player: the seat becomes its bindable and parent, and its hit box and
        /// non-IMPORTANT children are turned off. A server sprite and the matching fake bodies
        /// stand in for it. Collisions with the side's cart colliders, the cart trigger and every
        /// available orb's click collider are ignored, and RemovePlayerFromRollercoaster or
        /// UnbindFromCart undo each of these changes.
        /// </summary>
        public void BindToCart(int seatIndex)
        {
            if (isBound)
                return;

            isBound = true;

            PlayerController player = PlayerHandler.GetCurrentPlayer(PlayerHandler.FETCH_STATE.READONLY);
            ThirdPersonPlayerController controller = player.GetComponent<ThirdPersonPlayerController>();
            
            GameObject playerGameObject = player.gameObject;

            player.GetComponent<BindableSprite>().bindable = playerSeatObjects[seatIndex];
            controller.forcedJumpCam = RollercoasterMapFeature.ROLLERCOASTER_ORTHOGRAPHIC_SIZE;
            
            // The local position is set before parenting with worldPositionStays false, which
            // keeps those values, so the player sits at (0, 0, -0.1) relative to the seat.
            playerGameObject.transform.localPosition = new Vector3(0f, 0f, -0.1f);
            playerGameObject.transform.SetParent(playerSeatObjects[seatIndex].transform, false);

            assignedSeat = playerSeatObjects[seatIndex];
            player.seat = seatIndex;

            player.entityHitBox.enabled = false;
            
            if (GameHandler.Instance.objective.state == Objective.State.COMPLETE && controller.groundCheck)
                player.entityState.Set(EntityState.Player.GAME_END);

            Renderer[] meshRenderers = playerGameObject.GetComponentsInChildren<MeshRenderer>();

            foreach (Renderer renderer in meshRenderers)
            {
                // renderer.materials gives per-renderer instances, so the shader swap leaves the
                // shared material assets unchanged; the loop count comes from sharedMaterials,
                // which has the same length.
                for (int j = 0; j < renderer.sharedMaterials.Length; j++)
                {
                    Material outlineMaterial = renderer.materials[j];
                    outlineMaterial.shader = ShaderManager.standardShader;
                }                
            }

            foreach (Transform t in playerGameObject.transform)
            {
                // Only children whose names contain IMPORTANT stay active. ServerSprite must exist
                // as a direct child, since its gameObject is read without a null check, unlike
                // Edit Geese Customization below.
                if (t.name.Contains("IMPORTANT") == false)
                    t.gameObject.SetActive(false);
            }

            GameObject serverSprite = playerGameObject.transform.Find("ServerSprite").gameObject;
            serverSprite.SetActive(true);
            serverSprite.transform.localPosition = new Vector3(0f, 3.25f, -0.2f);

            GameObject editGeeseOptions = playerGameObject.transform.Find("Edit Geese Customization")?.gameObject;
            if (editGeeseOptions != null)
                editGeeseOptions.SetActive(false);        

            SpriteRenderer[] foundFakeGeeseBodySprites = playerGameObject.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer foundFakeGeese in fakeGeeseBodies)
            {
                foreach (SpriteRenderer s in foundFakeGeeseBodySprites)
                {
                    if (s.sprite == foundFakeGeese.sprite)
                    {
                        s.enabled = false;
                        continue;
                    }
                }
                foundFakeGeese.enabled = true;
            }

            Collider2D _cartTriggerCollider = cartObject.GetComponent<Collider2D>(); ;

            player.bindClones.Add(new PlayerController.SpriteClone()
            {
                source = player.GetComponent<SpriteRenderer>(),
                target = serverSprite.GetComponent<SpriteRenderer>()
            });
            
            player.MoveTo(player.GetPosition(), cartObject);

            player.entityState.Set(EntityState.Player.PLAY);
            player.GetComponent<ThirdPersonPlayerController>().SetIsController(false);
            
            // Ignores collisions only against carts[0] on the north side or carts[1] on the south;
            // the unbind paths choose the entry by isNorth at the time they run.
            foreach (Collider2D _playerCollider in player.playerHitBoxes)
            {
                foreach (Collider2D _cartCollider in carts[isNorth ? 0 : 1].cart.GetComponent<GeeseVisibilityHandler>().colliders)
                {
                    Physics2D.IgnoreCollision(_playerCollider, _cartCollider);
                }

                Physics2D.IgnoreCollision(_playerCollider, _cartTriggerCollider);
            }

            foreach (AIOrb _orb in AIOrb.availableOrbs)
            {
                Physics2D.IgnoreCollision(_orb.clickCollider, _cartTriggerCollider);                
            }
            
            Renderer[] seatSpriteRenderers = playerSeatObjects[seatIndex].GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in seatSpriteRenderers)
            {
                renderer.sortingLayerName = LevelController.PROP_SORT;
            }
        }

        /// <summary>
        /// Places another entity in a seat, keeping world position, then steps the seat Animator by
        /// deltaTime once for each whole second of the current state's length, rounded up; a 2.5
        /// second state gives three updates.
        /// </summary>
        public void AssignSeating(PlayableEntity targetPlayer, int seatId)
        {
            Transform target = targetPlayer.transform;

            target.position = playerSeatObjects[seatId].transform.position;
            target.SetParent(playerSeatObjects[seatId].transform, true);
            
            Animator animator = playerSeatObjects[seatId].GetComponentInChildren<Animator>();

            for (int j = 0; j < animator.GetCurrentAnimatorStateInfo(0).length; j++)
                animator.Update(Time.deltaTime);
        }

        /// <summary>
        /// Mobile input shows a message instead. A player in SPECTATE_REVIVE stays seated, and a
        /// player in any other state is removed from the seat stored in player.seat.
        /// </summary>
        public void AttemptToLeaveRollercoaster()
        {
            if (InputManager.IsMobile())
            {
                MobileLogRoutine("Only use E/mouse to unbind from the Rollercoaster");
                return;
            }

            PlayerController player = PlayerHandler.GetCurrentPlayer(PlayerHandler.FETCH_STATE.READONLY);
            if (player.entityState.state != EntityState.Player.SPECTATE_REVIVE)
                RemovePlayerFromRollercoaster(player, player.seat);
        }

        /// <summary>
        /// Unseats an entity and restores what BindToCart changed. The method reads fields of
        /// player, the PlayerController cast, so it expects a PlayerController. movePlayer = false leaves the
        /// player where the seat was.
        /// </summary>
        public void RemovePlayerFromRollercoaster(PlayableEntity targetPlayer, int seatId, bool movePlayer = true)
        {
            PlayerController player = targetPlayer as PlayerController;
            bool isLocalPlayer = player != null;

            if (isLocalPlayer && isBound == false)
                return;

            // Reparents to the object that holds the seats, keeping world position.
            targetPlayer.transform.SetParent(playerSeatObjects[seatId].transform.parent);

            if (assignedSeat != null && playerSeatObjects != null)
            {
                foreach (GameObject g in playerSeatObjects)
                {
                    if (g == null || assignedSeat != g)
                        continue;

                    Animator animator = g.GetComponentInChildren<Animator>();
                    animator.Rebind();
                    animator.Update(0f);
                }
            }

            bool isControlling = false;
            bool playerCanControl = false;

            // For the local player the bound state is cleared; in EXPLORE a dialogue starts and
            // playerCanControl skips UnbindFromCart below. For other targets, any playable entity
            // in EXPLORE sets isControlling, which also skips UnbindFromCart and leaves the
            // controller off at the end.
            if (isLocalPlayer)
            {
                isBound = false;
                assignedSeat = null;

                if (player.ImpartState() == EntityState.Player.EXPLORE)
                {
                    DialogueManager.StartInteraction("bye_bye_oh_not_at_the_rollercoaster");
                    playerCanControl = true;
                }
            }
            else
            {
                int len = global::APIs.DragAndDrop.Extensions.countPlayable;
                for (int i = 0; i < len; ++i)
                {
                    PlayableEntity entity = global::APIs.DragAndDrop.Extensions.playable[i];

                    if (entity.entityState.state == EntityState.Player.EXPLORE)
                    {
                        isControlling = true;
                        break;
                    }
                }
            }

            // Restores the player's saved originalScale if the seated scale differs from it.
            if (targetPlayer.transform.localScale != player.originalScale)
                targetPlayer.transform.localScale = player.originalScale;

            if (!isControlling && playerCanControl == false)
                UnbindFromCart();

            Collider2D _cartTriggerCollider = cartObject.GetComponent<Collider2D>(); ;

            player.entityHitBox.enabled = true;

            foreach (Collider2D _playerCollider in player.playerHitBoxes)
            {
                foreach (Collider2D _cartCollider in carts[isNorth ? 0 : 1].cart.GetComponent<GeeseVisibilityHandler>().colliders)
                {
                    Physics2D.IgnoreCollision(_playerCollider, _cartCollider, false);
                }

                Physics2D.IgnoreCollision(_playerCollider, _cartTriggerCollider, false);
            }

            foreach (AIOrb _orb in AIOrb.availableOrbs)
            {
                Physics2D.IgnoreCollision(_orb.clickCollider, _cartTriggerCollider, false);
            }

            // Re-activates every direct child, including any that were inactive before boarding;
            // ServerSprite is turned off again straight after.
            foreach (Transform t in targetPlayer.gameObject.transform)
                t.gameObject.SetActive(true);

            GameObject serverSprite = player.gameObject.transform.Find("ServerSprite").gameObject;
            serverSprite.SetActive(false);
            
            SpriteRenderer[] foundFakeGeeseBodySprites = player.gameObject.GetComponentsInChildren<SpriteRenderer>();
            
            // Reverses BindToCart's swap: player sprites that match a fake body are re-enabled and
            // the fake bodies are hidden.
            foreach (SpriteRenderer foundFakeGeese in fakeGeeseBodies)
            {
                foreach (SpriteRenderer s in foundFakeGeeseBodySprites)
                {
                    if (s.sprite == foundFakeGeese.sprite)
                    {
                        s.enabled = true;
                        continue;
                    }
                }

                foundFakeGeese.enabled = false;
            }

            // This Find has no null guard, so the child must exist.
            GameObject editGeeseOptions = targetPlayer.gameObject.transform.Find("Edit Geese Customization").gameObject;
            editGeeseOptions.SetActive(true);
            
            // Cosmetics are reapplied from the controller's clothes, tie and hat colours once the
            // sprites are visible again.
            PlayerHandler.ApplyCosmetic(CosmeticType.COSMETIC_CLOTHES, player.controller.clothes.color);
            PlayerHandler.ApplyCosmetic(CosmeticType.COSMETIC_TIE, player.controller.tie.color);

            PlayerHandler.ApplyCosmetic(CosmeticType.COSMETIC_HAT, player.controller.hat.color);

            serverSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
            
            Renderer[] meshRenderers = player.gameObject.GetComponentsInChildren<MeshRenderer>();
            
            foreach (Renderer renderer  in meshRenderers)
            {
                for (int j = 0; j < renderer.sharedMaterials.Length; j++)
                {
                    Material outlineMaterial = renderer.materials[j];
                    // Puts fringeShader on every mesh material instance in place of the
                    // standardShader set while seated.
                    outlineMaterial.shader = ShaderManager.fringeShader;
                }
            }

            if (movePlayer)
            {
                // Unless FallenRollerGameState is TAKE_IT_FURTHER the north exits are used,
                // otherwise the south ones; either way, index 0 is used when isNorth is true and
                // index 1 when it is false.
                Vector3 targetPosition = GetState<FallenRollerGameState>() != FallenRollerGameState.TAKE_IT_FURTHER ?
                    (isNorth ? northExitingPositions[0].position : northExitingPositions[1].position) :
                    (isNorth ? southExitingPositions[0].position : southExitingPositions[1].position);
                
                player.MoveTo(targetPosition, cartObject);
            }

            player.GetComponent<BindableSprite>().bindable = player.gameObject;
            player.GetComponentInChildren<ThirdPersonPlayerController>().forcedJumpCam = 0f;

            // The state goes back to PLAY unless the player is exploring or the game has ended.
            if (targetPlayer.entityState.state != EntityState.Player.EXPLORE &&
                targetPlayer.entityState.state != EntityState.Player.GAME_END)
                player.entityState.Set(EntityState.Player.PLAY);

            if (isControlling == false)
                player.GetComponent<ThirdPersonPlayerController>().SetIsController(true);
        }
        
        public void RemoveAllPlayersFromRollercoaster()
        {
        }

        /// <summary>
        /// Restores the current non-AI player's bindable, hit box, collisions, children, sprites,
        /// cosmetics and shaders as RemovePlayerFromRollercoaster does, but leaves parent,
        /// position, state and controller as they are. The stop and disable paths call it whether
        /// or not the player was seated, so each step must also hold for an unseated player.
        /// </summary>
        private void UnbindFromCart()
        {
            PlayerController player = PlayerHandler.GetCurrentPlayer(PlayerHandler.FETCH_STATE.READONLY_IGNORE_AI);

            player.gameObject.GetComponent<BindableSprite>().bindable = player.gameObject;

            Collider2D _cartTriggerCollider = cartObject.GetComponent<Collider2D>(); ;
            player.entityHitBox.enabled = true;

            foreach (Collider2D _playerCollider in player.playerHitBoxes)
            {
                foreach (Collider2D _cartCollider in carts[isNorth ? 0 : 1].cart.GetComponent<GeeseVisibilityHandler>().colliders)
                {
                    Physics2D.IgnoreCollision(_playerCollider, _cartCollider, false);
                }

                Physics2D.IgnoreCollision(_playerCollider, _cartTriggerCollider, false);
            }

            foreach (AIOrb _orb in AIOrb.availableOrbs)
            {
                Physics2D.IgnoreCollision(_orb.clickCollider, _cartTriggerCollider, false);
            }

            foreach (Transform t in player.gameObject.transform)
                t.gameObject.SetActive(true);

            GameObject serverSprite = player.gameObject.transform.Find("ServerSprite").gameObject;
            serverSprite.SetActive(false);

            SpriteRenderer[] foundFakeGeeseBodySprites = player.gameObject.GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer foundFakeGeese in fakeGeeseBodies)
            {
                foreach (SpriteRenderer s in foundFakeGeeseBodySprites)
                {
                    if (s.sprite == foundFakeGeese.sprite)
                    {
                        s.enabled = true;
                        continue;
                    }
                }

                foundFakeGeese.enabled = false;
            }

            GameObject editGeeseOptions = player.gameObject.transform.Find("Edit Geese Customization").gameObject;
            editGeeseOptions.SetActive(true);

            PlayerHandler.ApplyCosmetic(CosmeticType.COSMETIC_CLOTHES, player.controller.clothes.color);
            PlayerHandler.ApplyCosmetic(CosmeticType.COSMETIC_TIE, player.controller.tie.color);

            PlayerHandler.ApplyCosmetic(CosmeticType.COSMETIC_HAT, player.controller.hat.color);

            serverSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
            
            Renderer[] meshRenderers = player.gameObject.GetComponentsInChildren<MeshRenderer>();

            foreach (Renderer renderer in meshRenderers)
            {
                for (int j = 0; j < renderer.sharedMaterials.Length; j++)
                {
                    Material outlineMaterial = renderer.materials[j];
                    outlineMaterial.shader = ShaderManager.fringeShader;
                }
            }
        }

        /// <summary>
        /// Sets the parameters and calls Play, so the animator jumps to the side's idle state at
        /// once instead of waiting for a transition.
        /// </summary>
        public void TriggerIdle(bool _isNorth)
        {
            rollercoasterAnimator.SetBool(IS_CART_MOVING_BOOL, false);
            rollercoasterAnimator.SetBool(IS_NORTH_BOOL, _isNorth);

            rollercoasterAnimator.Play(_isNorth ? NORTH_IDLE_STATE : SOUND_IDLE_STATE);
        }

        /// <summary>
        /// Sets only the parameters; the controller's transitions take the cart out of idle.
        /// </summary>
        public void TriggerMove(bool _isNorth)
        {
            rollercoasterAnimator.SetBool(IS_CART_MOVING_BOOL, true);
            rollercoasterAnimator.SetBool(IS_NORTH_BOOL, _isNorth);
        }

        /// <summary>
        /// Scales animation playback through the speed multiplier: OnMapStop passes 0 to freeze the
        /// ride, and resets pass 1.
        /// </summary>
        public void SetSpeed(float speed)
        {
            rollercoasterAnimator.SetFloat(SPEED_MULTIPLIER_FLOAT, speed);
        }

        /// <summary>
        /// Sends the carts to local x 10000, hides the extra objects and swaps the platform
        /// interactables and tracks. It then stops the ride routine and only afterwards flips
        /// isNorth, so the swap reads the side being left. Example: from north, the north
        /// interactable is disabled with its track on, the south one is enabled, and isNorth
        /// becomes false.
        /// </summary>
        public void ClickedOnPlatformInteractable()
        {
            if (InputManager.IsMobile())
            {
                MobileLogRoutine("Only use mouse to leave the Rollercoaster (Hold it or any key once before activating.)");
                return;
            }
            
            for (int i = carts.Length; --i >= 0;)
            {
                CartComponents component = carts[i];
                component.cart.transform.localPosition = new Vector3(10000f, 0f, 0f);
            }

            foreach (GameObject _object in miscellaneousCartObjects)
            {
                _object.SetActive(false);
            }

            SwitchActivePlatformBasedOnSide();

            // This also ends LocalRollercoasterRoutine, so no further ride runs until a reset or
            // sync starts it again.
            StopAllCoroutines();

            SetIsAtNorthPlatform(!isNorth);
        }

        private void SwitchActivePlatformBasedOnSide()
        {
            if (isNorth)
            {
                northPlatformInteractable.ForceSetInteractable(false);
                northPlatformExposedTrack.enabled = true;

                southPlatformInteractable.ForceSetInteractable(true);
                southPlatformExposedTrack.enabled = false;
                return;
            }

            northPlatformInteractable.ForceSetInteractable(true);
            northPlatformExposedTrack.enabled = false;

            southPlatformInteractable.ForceSetInteractable(false);
            southPlatformExposedTrack.enabled = true;
        }

        /// <summary>
        /// Shows only the north interactable object and resets on that side; outside a game the
        /// reset counts as explore and leaves the interactables alone. ActivateSouthPlatform
        /// mirrors this, and its reset is the one that starts a ride routine.
        /// </summary>
        private void ActivateNorthPlatform()
        {
            northPlatformInteractable.gameObject.SetActive(true);
            southPlatformInteractable.gameObject.SetActive(false);

            SetIsAtNorthPlatform(true);
            ResetRollercoaster(!GameManager.Instance.IsInGame(), true);
        }

        private void ActivateSouthPlatform()
        {
            northPlatformInteractable.gameObject.SetActive(false);
            southPlatformInteractable.gameObject.SetActive(true);

            SetIsAtNorthPlatform(false);
            ResetRollercoaster(!GameManager.Instance.IsInGame(), false);
        }

        /// <summary>
        /// Moves the current player to cameraTarget's old position, sends the target to
        /// cameraPositions[0] and makes it the virtual camera's Follow, then reports a warp of that
        /// target to Cinemachine.
        /// </summary>
        private void ResetCamera()
        {
            PlayerHandler.GetCurrentPlayer().transform.position = cameraTarget.transform.position;

            cameraTarget.transform.position = cameraPositions[0].position;

            CinemachineVirtualCamera cinemachineVirtualCamera = cinemachineBrain.ActiveVirtualCamera as CinemachineVirtualCamera;
            cinemachineVirtualCamera.Follow = cameraTarget;

            cinemachineVirtualCamera.OnTargetObjectWarped(cameraTarget, cameraPositions[0].position - cameraTarget.position);
        }
        
        public void SetCartLayerToDeathStinger() => SetAllCartLayers(DEATHSTINGER_LAYER);
        public void SetCartLayerToMask() => SetAllCartLayers(MASK_LAYER);

        /// <summary>
        /// Applies the layer to entries 0 to 3: each cart and mask object, plus the body,
        /// player-part, front and back renderer objects of their handlers.
        /// </summary>
        private void SetAllCartLayers(int layer)
        {
            SetCart0Layer(layer);
            SetCart1Layer(layer);
            SetCart2Layer(layer);
            SetCart3Layer(layer);
        }

        private void SetCart0Layer(int layer)
        {
            carts[0].cart.layer = layer;
            carts[0].cart.GetComponent<GeeseVisibilityHandler>().bodyRenderer.gameObject.layer = layer;
            carts[0].cart.GetComponent<GeeseVisibilityHandler>().playerPartRenderer.gameObject.layer = layer;
            carts[0].cart.GetComponent<GeeseVisibilityHandler>().frontLayer.gameObject.layer = layer;
            carts[0].cart.GetComponent<GeeseVisibilityHandler>().backLayer.gameObject.layer = layer;
            
            carts[0].cartMask.layer = layer;
            carts[0].cartMask.GetComponent<GeeseVisibilityHandler>().bodyRenderer.gameObject.layer = layer;
            carts[0].cartMask.GetComponent<GeeseVisibilityHandler>().playerPartRenderer.gameObject.layer = layer;
            carts[0].cartMask.GetComponent<GeeseVisibilityHandler>().frontLayer.gameObject.layer = layer;
            carts[0].cartMask.GetComponent<GeeseVisibilityHandler>().backLayer.gameObject.layer = layer;
        }

        private void SetCart1Layer(int layer)
        {
            carts[1].cart.layer = layer;
            carts[1].cart.GetComponent<GeeseVisibilityHandler>().bodyRenderer.gameObject.layer = layer;
            carts[1].cart.GetComponent<GeeseVisibilityHandler>().playerPartRenderer.gameObject.layer = layer;
            carts[1].cart.GetComponent<GeeseVisibilityHandler>().frontLayer.gameObject.layer = layer;
            carts[1].cart.GetComponent<GeeseVisibilityHandler>().backLayer.gameObject.layer = layer;

            carts[1].cartMask.layer = layer;
            carts[1].cartMask.GetComponent<GeeseVisibilityHandler>().bodyRenderer.gameObject.layer = layer;
            carts[1].cartMask.GetComponent<GeeseVisibilityHandler>().playerPartRenderer.gameObject.layer = layer;
            carts[1].cartMask.GetComponent<GeeseVisibilityHandler>().frontLayer.gameObject.layer = layer;
            carts[1].cartMask.GetComponent<GeeseVisibilityHandler>().backLayer.gameObject.layer = layer;
        }

        private void SetCart2Layer(int layer)
        {
            carts[2].cart.layer = layer;
            carts[2].cart.GetComponent<GeeseVisibilityHandler>().bodyRenderer.gameObject.layer = layer;
            carts[2].cart.GetComponent<GeeseVisibilityHandler>().playerPartRenderer.gameObject.layer = layer;
            carts[2].cart.GetComponent<GeeseVisibilityHandler>().frontLayer.gameObject.layer = layer;
            carts[2].cart.GetComponent<GeeseVisibilityHandler>().backLayer.gameObject.layer = layer;

            carts[2].cartMask.layer = layer;
            carts[2].cartMask.GetComponent<GeeseVisibilityHandler>().bodyRenderer.gameObject.layer = layer;
            carts[2].cartMask.GetComponent<GeeseVisibilityHandler>().playerPartRenderer.gameObject.layer = layer;
            carts[2].cartMask.GetComponent<GeeseVisibilityHandler>().frontLayer.gameObject.layer = layer;
            carts[2].cartMask.GetComponent<GeeseVisibilityHandler>().backLayer.gameObject.layer = layer;
        }
        
        private void SetCart3Layer(int layer)
        {
            carts[3].cart.layer = layer;
            carts[3].cart.GetComponent<GeeseVisibilityHandler>().bodyRenderer.gameObject.layer = layer;
            carts[3].cart.GetComponent<GeeseVisibilityHandler>().playerPartRenderer.gameObject.layer = layer;
            carts[3].cart.GetComponent<GeeseVisibilityHandler>().frontLayer.gameObject.layer = layer;
            carts[3].cart.GetComponent<GeeseVisibilityHandler>().backLayer.gameObject.layer = layer;

            carts[3].cartMask.layer = layer;
            carts[3].cartMask.GetComponent<GeeseVisibilityHandler>().bodyRenderer.gameObject.layer = layer;
            carts[3].cartMask.GetComponent<GeeseVisibilityHandler>().playerPartRenderer.gameObject.layer = layer;
            carts[3].cartMask.GetComponent<GeeseVisibilityHandler>().frontLayer.gameObject.layer = layer;
            carts[3].cartMask.GetComponent<GeeseVisibilityHandler>().backLayer.gameObject.layer = layer;
        }

        /// <summary>
        /// Starts a fade from the current volume to 1 over fadeDuration seconds of scaled time.
        /// LateUpdate advances it only while the cart moves, because it returns early otherwise.
        /// </summary>
        public void FadeInAudio(float fadeDuration)
        {
            targetVolume = 1f;
            this.fadeDuration = fadeDuration;
            fadeDirection = true;
            fadeStartTime = Time.time;
            startVolume = audioSource.volume;
            isInFadingTransition = true;
        }

        /// <summary>
        /// Fades toward 0; when the fade completes, LateUpdate calls SilenceAudio.
        /// </summary>
        public void FadeOutAudio(float fadeDuration)
        {
            targetVolume = 0f;
            this.fadeDuration = fadeDuration;
            fadeDirection = false;
            fadeStartTime = Time.time;
            startVolume = audioSource.volume;
            isInFadingTransition = true;
        }

        /// <summary>
        /// Zeroes the source volume and both targets without stopping the clip; LateUpdate raises
        /// the volume again on the next frame the cart moves with no fade active.
        /// </summary>
        public void SilenceAudio()
        {
            audioSource.volume = 0f;
            targetVolume = 0f;
            targetPan = 0f;
        }

        /// <summary>
        /// Deactivates the existing children of effectContainer, clones effectAnimPrefab into it at
        /// position and plays the poof sound; once isPoofing is set, later calls return before any
        /// of this.
        /// </summary>
        public void CreateEffectAnim(Vector2 position, Transform effectContainer)
        {
            if (isPoofing)
                return;

            if (effectContainer.childCount > 0)
            {
                foreach (Transform t in effectContainer)
                    t.gameObject.SetActive(false);
            }

            GameObject poof = Instantiate(effectAnimPrefab, effectContainer);
            poof.SetActive(true);
            poof.transform.position = position;
            isPoofing = true;

            AudioManager.Instance.PlaySoundFXClipOneShot(MusicAndSoundFXAudioMixerController.carnivalSFX, MusicAndSoundFXAudioMixerController.GEESE_POOF);
        }

        public bool IsNorth()
        {
            return isNorth;
        }

        /// <summary>
        /// OnSabotage sets the isSabotaged parameter and OnSabotageTrigger clears it; the animator
        /// controller defines what the flag drives.
        /// </summary>
        public void OnSabotage()
        {
            rollercoasterAnimator.SetBool(IS_SABOTAGED_BOOL, true);
        }
        public void OnSabotageTrigger()
        {
            rollercoasterAnimator.SetBool(IS_SABOTAGED_BOOL, false);
        }
    
        public Vector3 GetSeatPosition(int seatIndex)
        {
            return playerSeatObjects[seatIndex].transform.position;
        }

        /// <summary>
        /// Runs until stopped: it switches the camera and waits waitSecondsForRide, then repeats
        /// each ride. Each ride silences and restarts the loop, sets the cart moving, starts the
        /// move animation, waits, disables both platforms and waits for the rest of the ride. It
        /// then flips isNorth, stops the cart, applies the mask layer, enables the arrival platform
        /// and waits again.
        /// </summary>
        private IEnumerator LocalRollercoasterRoutine()
        {
            const float n = 15.75f;

            SwitchCameraPosition();

            yield return new WaitForSeconds(waitSecondsForRide);

            while (true)
            {
                SilenceAudio();
                SetCartIsMoving(true);

                AudioManager.Instance.PlaySoundOnAudioSource(MusicAndSoundFXAudioMixerController.carnivalSFX, MusicAndSoundFXAudioMixerController.ROLLERCOASTER_LOOP, audioSource);

                TriggerMove(isNorth);

                // Carts take DEATHSTINGER_LAYER while riding and MASK_LAYER while parked.
                SetCartLayerToDeathStinger();

                // Both waits divide by max(1, 15.75 / side base). North gives about 1.156, so 3.66
                // s becomes about 3.17 s and 10.791 s about 9.34 s; south gives about 1.459, so
                // 1.28 s becomes about 0.88 s and 8.942 s about 6.13 s.
                yield return new WaitForSeconds((isNorth ? 3.66f : 1.28f) / Mathf.Max(1, n / (isNorth ? ROLLERCOASTER_NORTH_TIME_BASE : ROLLERCOASTER_SOUTH_TIME_BASE)));
                ResetRollercoasterInteractable(false, false);

                yield return new WaitForSeconds((isNorth ? 10.791f : 8.942f) / Mathf.Max(1, n / (isNorth ? ROLLERCOASTER_NORTH_TIME_BASE : ROLLERCOASTER_SOUTH_TIME_BASE)));

                SetSpeed(ROLLERCOASTER_DEFAULT_SPEED);
                // The side flips before the interactable call, so only the platform where the cart
                // just arrived is enabled: after a north ride isNorth is false and only the south
                // one turns on.
                SetIsAtNorthPlatform(!isNorth);
                SetCartIsMoving(false);

                SetCartLayerToMask();

                ResetRollercoasterInteractable(isNorth, !isNorth);

                yield return new WaitForSeconds(waitSecondsForRide);
            }
        }
    }
}
