using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using static GamepadCursor;

namespace Prefabs.UI.Task_Panels.Consulting
{
    /// <summary>
    /// Wheel-swap minigame: spin the broken wheel through totalRotationNeeded degrees, after which
    /// it slides away and the new wheel takes its place; an armed exit timer that expires while on
    /// the new wheel counts a mistake and restarts the task.
    /// </summary>
    public class ReplaceWheel : TaskPanel, IGamepadCursor, IGamepadCursorUpdate
    {
        #region Variables
        /// <summary>
        /// Only its position is used, as the pivot for the angle math; the rotation itself is
        /// applied to currentWheel.
        /// </summary>
        [SerializeField] private RectTransform rotateObject = null;     //This is ment to be set to an invisible object that is only used as the center to rotate the wheel
        [SerializeField] private RectTransform brokenWheel = null;      //The broken wheel, set by the inspector
        [SerializeField] private RectTransform newWheel = null;         //The new wheel, set by the inspector
        private RectTransform currentWheel;             //The current wheel the player is inspecting, this is a private variable

        [SerializeField] private GameObject[] rotateArrows = null;      //The arrows indicating the wheel can be rotated, set the objects to play in the inspector

        //Game state variables
        private bool wheelGrabbed = false;              //Is the mouse/player holding the wheel down
        private bool isOnBrokenWheel = false;           //Is the player inspecting the broken wheel
        private bool switchingWheels = false;           //Are the player switching wheels
        /// <summary>
        /// This hides any win field in TaskPanel, so base-class code sees a separate flag.
        /// </summary>
        private bool win = false;                       //Has the player won the game

        //Variables for a smoother rotation of the wheel
        private Vector3[] localWheelPositions = { new Vector3(-400, 0, 0), new Vector3(0, 0, 0), new Vector3(400, 0, 0) };  //The local wheel positions of the wheel, to be moved towards when switching wheels
        /// <summary>
        /// Despite the name, this is the lerp parameter from 0 to 1 and advances by 0.005 each
        /// frame, so the slide takes about 200 frames.
        /// </summary>
        private float transitionFrames = 0;     //Amount of frames before transitioning
        [SerializeField] private Vector3[] movementDirection = null;   //The direction the wheel is moving, to be assigned in the inspector

        private float lastRotationZ = 0.0f;           //Keep track of the previous angle
        private float totalRotation = 0.0f;           //The total rotation of the wheel

        [SerializeField] private float maxRotationSpeed = 10; //Maxspeed of rotation, assigned in the inspector
        /// <summary>
        /// 1800 degrees is five turns; only forward steps of at least 1 degree count, each capped
        /// at maxRotationSpeed.
        /// </summary>
        [SerializeField] private float totalRotationNeeded = 1800.0f; //5 full circles

        private Quaternion desiredRotation = Quaternion.identity; //An identity quaternion variable for easier smooth rotation of the wheel

        [SerializeField] private float exitTimerDuration = 2.0f;        //The time the player has to finish the game after turning back to the broken wheel
        private float exitTimer = 0.0f;                 //The exit timer
        private bool exitTimerActive = false;           //Is the exit timer active and counting down

        //Controller
        [Space(10)]
        [Header("Controller")]
        [SerializeField] private RectTransform mainFrame = null;                  // Reference to main frame rect transform
        [SerializeField] private GamepadCursor gamepadCursor = null;    // Reference to the gamepad cursor controller

        //Sound
        [Header("Sound")]
        [SerializeField] private AudioSource wheelSoundSource = null;   //The object to attach the wheel sound to
        [SerializeField] private AudioClip[] wheelSfxList = null;       //The sound to play when the user turns the wheel
        #endregion

        #region Initialization

        /// <summary>
        /// One time initialization
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
        }
        #endregion

        #region Updating
        /// <summary>
        /// Called every time this object is enabled
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            //Reset initial values
            win = false;
            switchingWheels = false;
            isOnBrokenWheel = true;

            //Reset wheel position and rotation
            currentWheel = brokenWheel;
            currentWheel.anchoredPosition = localWheelPositions[0];
            currentWheel.rotation = Quaternion.identity;

            //Reset the fix wheel game state
            var gameState = GetComponentInParent<SystemGameStates>();
            gameState.FixWheel(false);

            //Reset exit timer
            exitTimer = exitTimerDuration;
            exitTimerActive = false;

            //Set wheel stuffs
            totalRotation = 0.0f;
            // This is a quaternion component, not an angle in degrees, and it is zero here because
            // the rotation was just reset to identity.
            lastRotationZ = currentWheel.rotation.z;
            
            //Enable the arrows that indicate the wheel can be rotated
            foreach (var arrow in rotateArrows)
            {
                arrow.SetActive(true);
            }

            // Subscribe to gamepad state events
            gamepadCursor.GamepadConnectEvent += OnGamepadConnected;
            gamepadCursor.GamepadDisconnectEvent += OnGamepadDisconnected;
            gamepadCursor.GamepadUpdateEvent += OnGamepadUpdate;

            // A pad that was already connected will not raise the connect event, so its setup runs
            // here.
            if(PlayerInputManager.Instance.Gamepad != null)
                OnGamepadConnected();
        }

        private void OnDisable()
        {
            //Reset the fix wheel game state
            var gameState = GetComponentInParent<SystemGameStates>();
            // Also cleared on disable so the parent state never keeps a fixed wheel after the
            // panel closes.
            gameState.FixWheel(false);

            // Unsubscribe to gamepad state events
            gamepadCursor.GamepadConnectEvent -= OnGamepadConnected;
            gamepadCursor.GamepadDisconnectEvent -= OnGamepadDisconnected;
            gamepadCursor.GamepadUpdateEvent -= OnGamepadUpdate;
        }

        /// <summary>
        /// Called ever 0.02 seconds
        /// </summary>
        private void FixedUpdate()
        {
            if (win == true)
                return;

            //Check if player is in a position to turn the broken wheel
            if (!switchingWheels && isOnBrokenWheel)
            {
                //Check if the player is holding the wheel object
                if (wheelGrabbed)
                {
                    //Make sure there aren't any angles that break the logic
                    if (transform.rotation.z < 1.0f && transform.rotation.z > -0.5f)
                    {
                        // With a gamepad, rotation counts only while its cursor is inside
                        // mainFrame; with a mouse there is no such bounds check.
                        if (gamepadCursor.IsActive())
                        {
                            if (PointInRect(gamepadCursor.GetPosition(), mainFrame, false))
                            {
                                //Get the angle between the mouse and the center of the wheel object
                                float angle = CalculateAngleBetweenMouseOrGamepad(rotateObject);

                                // Angles under 1 degree, which includes all negative ones, are
                                // ignored, so the wheel turns one way only and small jitter adds
                                // no progress.
                                if (angle >= 1f)
                                {
                                    //Clamp the angle to max rotation speed
                                    angle = Mathf.Clamp(angle, 0, maxRotationSpeed);
                                    //Rotate the wheel
                                    currentWheel.Rotate(new Vector3(0, 0, angle), Space.Self);
                                    // Progress adds the clamped step: a 40 degree offset with
                                    // maxRotationSpeed 10 adds only 10 per physics tick.
                                    totalRotation += Mathf.Abs(angle);
                                }

                                //Keep track of the last rotation for the gamepad
                                lastRotationZ = transform.rotation.z;
                            }
                        }
                        else
                        {
                            //Get the angle between the mouse and the center of the wheel object
                            float angle = CalculateAngleBetweenMouseOrGamepad(rotateObject);

                            if (angle >= 1f)
                            {
                                //Clamp the angle to max rotation speed
                                angle = Mathf.Clamp(angle, 0, maxRotationSpeed);
                                //Rotate the wheel
                                currentWheel.Rotate(new Vector3(0, 0, angle), Space.Self);
                                totalRotation += Mathf.Abs(angle);
                            }
                        }
                    }

                    PlayTurnWheelSound();
                }
                else
                {
                    StopTurnWheelSound();
                }

                // This check runs again each tick, but switchingWheels blocks further turning
                // until the coroutine ends, so only one swap starts.
                if (totalRotation >= totalRotationNeeded)
                {
                    transitionFrames = 0;   //Reset the transition frames so we don't break the smooth wheel transition

                    //Reset variables
                    totalRotation = 0.0f;

                    //Start the wheel switch coroutine and start the exit time for the user
                    StartCoroutine(PlayChangeWheelAnimation());
                }

            }
        }

        /// <summary>
        /// This is called once every frame
        /// </summary>
        private void Update()
        {
            //Only run if we aren't switching wheels and we aren't playing the winning animation
            if (!switchingWheels && !win)
            {
                // The cursor image follows the mouse even when a gamepad is active, except during
                // a swap or after a win.
                gamepadCursor.SetImagePosition(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            }

            //If the exit timer is active, count it down
            if (exitTimerActive && !win)
            {
                //Rotate to the failure state if we're on the right wheel while the exit timer runs out
                if (!isOnBrokenWheel && exitTimer <= 0.0f)
                {
                    // Throws unless a MiniGameController is among this object's parents.
                    var bar = GetComponentInParent<MiniGameController>();

                    bar.IterateMistakes();

                    //Reset task
                    OnDisable();
                    // The task is restarted by calling the handlers directly; OnDisable runs first
                    // so the event subscriptions are not doubled.
                    OnEnable();
                }
                else
                {
                    // Counts down in real frame time; nothing stops it at zero while on the broken
                    // wheel.
                    exitTimer -= Time.deltaTime;
                }
            }
        }
        #endregion

        #region Conditional Logic
        /// <summary>
        /// Called to grab the wheel
        /// </summary>
        /// <param name="grabbed"></param>
        public void GrabWheel(bool grabbed)
        {
            wheelGrabbed = grabbed;
        }

        /// <summary>
        /// The timer only counts down while active; PlayChangeWheelAnimation switches it off and
        /// refills it.
        /// </summary>
        public void ChangeExitTimer(bool active)
        {
            exitTimerActive = active;
        }
        #endregion

        #region  Mathematical Calculations

        /// <summary>
        /// This function calculates the angle between the objects mouse position and the inputted transforms center
        /// </summary>
        /// <param name="transform"> The target transform</param>
        /// <returns>The angle between the mouse and center of transform</returns>
        private float CalculateAngleBetweenMouseOrGamepad(RectTransform transform)
        {
            // Get the angle between the center of the wheel and the cursor object for gamepad.
            if (gamepadCursor.IsActive())
            {
                Vector3 dir = gamepadCursor.GetPosition() - (Vector2)rotateObject.position;
                // Subtracting 90 makes 0 degrees point straight up from the pivot instead of to
                // the right.
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;

                return angle;
            }
            else
            {
                // Calculate the angle between the mouse position and the center of the wheel for mouse and keyboard
                Vector2 screenPos = new Vector2(Screen.width / 2, Screen.height / 2);
                Vector2 objScreenPos = (Vector2)rotateObject.position;
                Vector2 mousePos = UnityEngine.InputSystem.Mouse.current.position.ReadValue();

                Vector2 objToMouse = mousePos - objScreenPos;
                Vector2 objToScreenCenter = screenPos - objScreenPos;

                return Vector2.SignedAngle(objToScreenCenter, objToMouse);
            }
        }

        #endregion

        #region  Input Callbacks
        public void OnGamepadConnected()
        {
            // The cursor shows again (a disconnect hid it) and loops unless the wheels are switching.
            gamepadCursor.SetCursorVisibility(true);
            OnGamepadUpdate();
        }

        public void OnGamepadDisconnected(bool closingPanel)
        {
            gamepadCursor.SetCursorVisibility(false);
            gamepadCursor.SetLooping(false);
        }

        // Called every time the gamepad cursor updates
        public void OnGamepadUpdate()
        {
            if (switchingWheels)
                gamepadCursor.SetLooping(false);
            else
                gamepadCursor.SetLooping(true);
        }
        #endregion

        #region  Helpers
        /// <summary>
        /// Helper function that checks to see if a point happens to be inside the rectangle
        /// </summary>
        /// <param name="point"></param>
        /// <param name="rect"></param>
        /// <param name="local"></param>
        /// <returns></returns>
        bool PointInRect(Vector2 point, RectTransform rect, bool local = false)
        {
            var offset = Vector3.zero;

            if(local == false)
            {
                var check = rect.transform.position;

                if(rect.transform.parent != null)
                    offset = rect.transform.parent.InverseTransformPoint(check);
                else
                    offset = rect.transform.InverseTransformPoint(check);
            }

            // Shifting by pivot times size makes the rect's bottom-left corner zero, so the point
            // is inside when both axes lie between 0 and the size.
            offset.x += (rect.pivot.x * rect.sizeDelta.x);
            offset.y += (rect.pivot.y * rect.sizeDelta.y);

            return offset.x >= 0 && 
                offset.y >= 0 && 
                offset.x <= rect.sizeDelta.x && 
                offset.y <= rect.sizeDelta.y;
        }
        #endregion     

        #region Sound Logic
        /// <summary>
        /// Plays the turn wheel sound
        /// </summary>
        private void PlayTurnWheelSound()
        {
            //Does the object exist
            if (!wheelSoundSource)
                return;

            //Is the object active
            if (!wheelSoundSource.gameObject.activeInHierarchy)
                return;

            //Do we have objects to play from
            if (wheelSfxList == null || wheelSfxList.Length == 0)
                return;

            wheelSoundSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
            wheelSoundSource.volume = 0.7f;
            wheelSoundSource.loop = true;

            // Always plays the second clip, so wheelSfxList needs at least two entries even though
            // the guard above allows just one.
            wheelSoundSource.clip = wheelSfxList[1];

            // Properties are set each tick but Play is only called when not already playing, so
            // the loop isn't restarted every frame.
            if (!wheelSoundSource.isPlaying)
                wheelSoundSource.Play();
        }

        /// <summary>
        /// Stops the turn wheel sound
        /// </summary>
        private void StopTurnWheelSound()
        {
            //Does the object exist
            if (!wheelSoundSource)
                return;

            //Is the object active
            if (!wheelSoundSource.gameObject.activeInHierarchy)
                return;

            wheelSoundSource.pitch = UnityEngine.Random.Range(0.85f, 1.15f);
            wheelSoundSource.volume = 0.0f;
            wheelSoundSource.loop = false;

            // StopTurnWheelSound is called every physics tick while the wheel is not held, so Stop
            // is issued repeatedly.
            wheelSoundSource.Stop();
        }
        #endregion
        #region  Coroutines
        //Simulates a wheel change animation
        IEnumerator PlayChangeWheelAnimation()
        {
            switchingWheels = true; //We are switching wheels
            isOnBrokenWheel = false; //We are not on the broken wheel

            //Disable the exit timer
            exitTimerActive = false;
            exitTimer = exitTimerDuration;

            //Use travelspeed to make sure the wait transition lasts the same for mobile and PC
            float travelSpeed = 160f / 185f;
            yield return new WaitForSeconds(travelSpeed);

            //Create a brief animation where the wheel transitions to the new one
            do
            {
                // The loop runs for i 0 and 1 and each pass overwrites the position, so only the
                // last, lerping from the left slot to the centre, takes effect.
                for (int i = 0; i < localWheelPositions.Length - 1; i++)
                {
                    currentWheel.anchoredPosition = Vector3.Lerp(localWheelPositions[1 - i], localWheelPositions[2 - i], transitionFrames);
                }
                transitionFrames += 0.005f;

                rotateArrows[0].SetActive(true);
                rotateArrows[1].SetActive(true);

                yield return null;
            } while (transitionFrames <= 1);

            switchingWheels = false; //We are done switching
            // From here the new wheel is the one being moved and rotated; isOnBrokenWheel stays
            // false, so turning stays disabled.
            currentWheel = newWheel; //Let the controller know the new wheel is on the board

            rotateArrows[0].SetActive(false);
            rotateArrows[1].SetActive(false);
        }
        #endregion

       
    }
}
