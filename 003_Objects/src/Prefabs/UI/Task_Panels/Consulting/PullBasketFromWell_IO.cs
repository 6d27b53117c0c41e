using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;

namespace Prefabs.UI.Task_Panels.Consulting
{
    /// <summary>
    /// Drag-to-pull minigame: holding Use or the pointer moves the well background with the
    /// vertical pointer delta while the basket moves the opposite way by the same amount, and every
    /// enable or disable picks a new random path.
    /// </summary>
    public class PullBasketFromWell_IO : TaskPanel, IGamepadCursor
    {
        #region Variables

        protected Canvas canvas = null;                                             // Reference to canvas
        [SerializeField] protected RectTransform mainFrame = null;                  // Reference to main frame rect transform
        [SerializeField] protected GamepadCursor gamepadCursor = null;    // Reference to the gamepad cursor controller

        [Header("Task")]
        [SerializeField] private WellPath[] wellPaths = null;   // Array of well paths the player can pull alongside
        [SerializeField] private RectTransform wellBackground = null;   // Rect transform reference to well background
        [SerializeField] private RectTransform basket = null;    // Rect transform reference to the basket

        [SerializeField] private GameObject basketHighlight = null;   // Highlight around the basket

        [SerializeField] private float scrollDuration = 1.0f;    // Amount of time the background should take to transition between points
        [SerializeField] private float moveSensitivity = 1.0f;   // Multiplier on how fast / far we move between points

        [Space]
        [SerializeField] private AudioSource sfxSoundSource = null;                // Sound source that plays collision sounds
        [SerializeField] private AudioClip[] collisionAudioClips = null;          // Sounds to play when the basket collides

        [SerializeField] private AudioSource loopSoundSource = null;                // Sound source that plays the looping sound
        [SerializeField] private AudioClip[] loopAudioClips = null;          // Sounds to loop

        private bool isPulling = false;

        // Current distance of the background
        private float backgroundDistance = 0.0f;

        // The input start position
        private Vector3 inputStartPosition = Vector3.zero;

        // The basket's start position
        private Vector3 basketStartPosition = Vector3.zero;

        // The new basket position
        private Vector3 newBasketPosition = Vector3.zero;

        // Object used to control the background coroutine
        private Coroutine scrollBackgroundCoroutine = null;

        // Collider of the basket
        private Collider2D basketCollider = null;

        // Colliders of the walls the player can collide with
        private Collider2D[] wallColliders = null;

        // Contact filter
        private ContactFilter2D contactFilter;

        // Input action that starts the game
        private InputAction useInputAction = null;

        // The animator attached to this object
        private Animator basketAnimator = null;

        // A cached hash for the finish the game transition
        private int finishAnimationHash = 0;
        

        /// <summary>
        /// One selectable route down the well; only the chosen path's objects are active, and its
        /// start point sets where the background begins.
        /// </summary>
        [Serializable]
        public class WellPath
        {
            public GameObject[] paths = null;   // Object to set as active when transitioning between points
            public RectTransform startPoint = null; // The start point for this path

            /// <summary>
            /// Disables every path in our path array
            /// </summary>
            public void DisableAll()
            {
                // Throws if paths was left unassigned, since a serialized array here is not
                // checked for null.
                foreach (var path in paths)
                {
                    path.SetActive(false);
                }
            }
        }
        #endregion

        #region Initialization

        /// <summary>
        /// Runs once on object initialization
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Cache animator
            basketAnimator = basket.GetComponent<Animator>();

            // Cache hashes for the animation(s)
            finishAnimationHash = Animator.StringToHash("Finish");

            // Initialize contact filter
            contactFilter = new ContactFilter2D();
            // Triggers are included so overlap checks against the wall colliders also report
            // trigger shapes.
            contactFilter.useTriggers = true;
        }
        #endregion

        #region Updating

        // Runs once every frame of Unity's update loop
        private void Update()
        {
            // If we're pulling the basket, calculate the new position
            if (isPulling)
            { 
                // Get the difference between the current input position
                // and start position
                Vector3 difference = ((Vector3)Mouse.current.position.ReadValue() - inputStartPosition) * moveSensitivity;

                // Get the new background distance
                float newDistance = backgroundDistance + difference.y;

                // Lerp between our current wellbackground position
                // and the current distance
                wellBackground.anchoredPosition = 
                    Vector3.Lerp(
                        wellBackground.anchoredPosition, 
                        new Vector3(wellBackground.anchoredPosition.x, newDistance, 0), 
                        Time.deltaTime * 15.0f);

                // Get the distance to move the basket
                float basketDistance = basketStartPosition.y - difference.y;

                // Set the new basket position
                newBasketPosition = new Vector3(basket.anchoredPosition.x, basketDistance, 0);
                // The basket is set directly while the background is eased, so the basket follows
                // the pointer exactly and the background trails behind it.
                basket.anchoredPosition = newBasketPosition;

                // The basket knocks on a wall of its path (a collider it overlaps, its own shapes
                // left out): the knock is heard and the pull stops.
                basketCollider.OverlapCollider(contactFilter, basketHits);
                if (basketHits.Exists(hit => Array.IndexOf(wallColliders, hit) < 0))
                {
                    PlayCollisionSound();
                    Pull(false);
                }
                // Pulled up to the top (the well back at its rest), the basket is out: it plays its
                // finish and the task is done.
                else if (wellBackground.anchoredPosition.y <= 0f)
                {
                    isPulling = false;
                    basketAnimator.SetTrigger(finishAnimationHash);
                    complete = true;
                    CompleteTask();
                }
            } 
        }

        // The colliders the basket overlaps, found each pulled frame
        private readonly List<Collider2D> basketHits = new List<Collider2D>();

        /// <summary>
        /// Called every time this object is enabled.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            // Reset the task on reset
            ResetTask();

            // Get a reference to colliders
            basketCollider = basket.GetComponent<Collider2D>();
            // Wall colliders are looked up only on the first enable and then reused; they are
            // every Collider2D on the Rigidbody2D that the basket collider belongs to, so the
            // basket's own collider is among them.
            if (wallColliders == null)
                wallColliders = basketCollider.GetRequiredComponent<Rigidbody2D>().GetComponents<Collider2D>();

            // Set basket highlight default
            basketHighlight.SetActive(true);

            // Cleared so a pull can't start from a pointer position left over from a previous
            // opening; Pull or Use always records a fresh one before movement resumes.
            inputStartPosition = Vector3.zero;
            basketStartPosition = Vector3.zero;

            // Subscribe to gamepad state events
            gamepadCursor.GamepadConnectEvent += OnGamepadConnected;
            // The Use action is looked up again on every enable, and OnDisable looks it up again
            // before unsubscribing, so both must resolve to the same action for the handlers to be
            // removed.
            useInputAction = PlayerInputManager.Instance.FindAction(PInput.GameplayActions.Use);

            if (useInputAction != null)
            {
                useInputAction.performed += OnGamepadUseDown;
                useInputAction.canceled += OnGamepadUseUp;
            }

            // Sets up gamepad state right away when a pad was already connected before the panel
            // opened, because the connect event will not fire for it.
            if(Gamepad.current != null)
                OnGamepadConnected();
        }

        /// <summary>
        /// Called when this object is disabled.
        /// </summary>
        private void OnDisable()
        {
            // Reset the task
            ResetTask();

            useInputAction = PlayerInputManager.Instance.FindAction(PInput.GameplayActions.Use);

            // Unsubscribe to gamepad state events
            gamepadCursor.GamepadConnectEvent -= OnGamepadConnected;
            // Only the connect handler is added in OnEnable, so removing the disconnect handler
            // here removes nothing unless something else added it.
            gamepadCursor.GamepadDisconnectEvent -= OnGamepadDisconnected;

            if (useInputAction != null)
            {
                useInputAction.performed -= OnGamepadUseDown;
                useInputAction.canceled -= OnGamepadUseUp;
            }
        }

        /// <summary>
        /// Pulls the well forward or back
        /// </summary>
        public void Pull(bool status)
        {
            // If we're finished, return
            if (complete)
                return;

            // Start and release both reset the anchors below, so each new drag is measured from
            // where the last one left the basket and background.
            isPulling = status;

            // Both mouse and gamepad Use read the mouse position, so the drag is always measured
            // in screen pixels of the mouse.
            inputStartPosition = Mouse.current.position.ReadValue();
            basketStartPosition = basket.anchoredPosition3D;
            backgroundDistance = wellBackground.anchoredPosition.y;
        }

        /// <summary>
        /// Invoked by the gamepad connection event
        /// on our gamepad action
        /// </summary>
        public void OnGamepadConnected()
        {
            // The basket is marked as what the use button pulls.
            if (basketHighlight != null)
                basketHighlight.SetActive(true);
        }

        /// <summary>
        /// Invoked by the gamepad connection event
        /// on our gamepad action.
        /// </summary>
        public void OnGamepadDisconnected(bool closingPanel)
        {
            if (basketHighlight != null)
                basketHighlight.SetActive(false);
        }
        #endregion

        #region Conditional Logic
        /// <summary>
        /// Resets the task form start
        /// </summary>
        private void ResetTask()
        {
            // Disable all tasks
            foreach(var path in wellPaths)
            {
                path.DisableAll();
            }

            // Select a random task in our paths
            var taskNumber = UnityEngine.Random.Range(0, wellPaths.Length);

            // Range with integer bounds excludes the maximum, so taskNumber is always a valid
            // index; an empty wellPaths throws here.
            wellBackground.anchoredPosition = wellPaths[taskNumber].startPoint.anchoredPosition;

            // Enable the task
            for (int i = 0; i < wellPaths[taskNumber].paths.Length; i++)
            {
                wellPaths[taskNumber].paths[i].SetActive(true);
            }

            // Get the game state handler, and call for the game to progress
            // (found on an inactive panel too: OnDisable runs once the panel is hidden)
            var gameState = GetComponentInParent<SystemGameStates>(true);
            // Each reset reports to the parent SystemGameStates, and that object must exist or
            // this throws, because OnEnable and OnDisable both call ResetTask.
            gameState.DoorCode();

            // Cleared last so a won task becomes playable again after reopening.
            complete = false;
        }

        /// <summary>
        /// Generates a new well path
        /// </summary>
        private void GenerateWellPath()
        {
            // Another of the well's paths, drawn at random, takes the place of the one shown.
            foreach (var path in wellPaths)
                path.DisableAll();
            var pathNumber = UnityEngine.Random.Range(0, wellPaths.Length);
            foreach (var path in wellPaths[pathNumber].paths)
                path.SetActive(true);
        }
        #endregion

        #region Input Callbacks
        private void OnGamepadUseDown(InputAction.CallbackContext callbackContext)
        {
            // Ignores Use while the panel is closed, because the action stays subscribed to a
            // global input action.
            if (!IsActive)
                return;

            if (complete)
                return;

            isPulling = true;

            inputStartPosition = Mouse.current.position.ReadValue();
            basketStartPosition = basket.anchoredPosition3D;
            backgroundDistance = wellBackground.anchoredPosition.y;
        }

        /// <summary>
        /// Release goes through Pull so the complete check and anchor reset stay in one place.
        /// </summary>
        private void OnGamepadUseUp(InputAction.CallbackContext callbackContext){
            Pull(false);
        }
        #endregion

        #region Task Ending
        /// <summary>
        /// Handles the background movement transtion
        /// </summary>
        /// <returns>The returning coroutine</returns>
        IEnumerator ScrollBackgroundCoroutine(float duration)
        {
            // Waits for the configured duration before a new path is generated.
            yield return new WaitForSeconds(duration);

            // Generate a new well path
            GenerateWellPath();
        }
        #endregion

        #region Sound Logic

        private void PlayCollisionSound()
        {
            if (!sfxSoundSource)
                return;

            if (!sfxSoundSource.gameObject.activeInHierarchy)
                return;

            if (collisionAudioClips == null || collisionAudioClips.Length == 0)
                return;

            // The pitch is varied between 0.85 and 1.15 so repeated hits don't sound identical.
            AudioClip clipToPlay = collisionAudioClips[UnityEngine.Random.Range(0, collisionAudioClips.Length)];

            // Change our pitch and volume
            sfxSoundSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
            sfxSoundSource.volume = 0.75f;
            sfxSoundSource.PlayOneShot(clipToPlay);
        }
        
        private void PlayLoopSound()
        {
            if (!loopSoundSource)
                return;

            // Returns early while the loop is playing, so calling this every frame doesn't restart
            // or reselect the clip.
            if (loopSoundSource.isPlaying)
                return;

            if (loopAudioClips == null || loopAudioClips.Length == 0)
                return;

            AudioClip clipToPlay = loopAudioClips[UnityEngine.Random.Range(0, loopAudioClips.Length)];

            // Change our pitch and volume
            loopSoundSource.clip = clipToPlay;
            loopSoundSource.pitch = 1.0f;
            loopSoundSource.volume = 1.0f;
            loopSoundSource.loop = true;
            loopSoundSource.Play();
        }

        private void StopLoopSound()
        {
            if (!loopSoundSource)
                return;

            // Volume is zeroed as well as the sound stopped; PlayLoopSound sets it back to 1.
            loopSoundSource.volume = 0.0f;
            loopSoundSource.loop = false;
            loopSoundSource.Stop();
        }

        #endregion
    }
}
