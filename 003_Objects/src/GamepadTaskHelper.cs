/*
 * Drives gamepad control of a UI task: it binds the scene PlayerInput's DPad, Nav, Use,
 * RotateRigth and Close actions, moves a highlight through lists of GamepadHelper components
 * grouped into tabs, and turns stick motion into rotation, slider and pick-and-drop input for
 * those helpers. Handlers are subscribed only when the current control scheme differs from the one
 * saved in PlayerPrefs; otherwise CheckAndNavigate's per-frame polling detects stick or Use
 * activity and fires the connect and disconnect callbacks. Other scripts configure it through the
 * Set methods, at least SetNavigation(true) and the helper lists, before Update does any work. All
 * handlers share currentTab and currentIndex, which pick the active collection and helper, and
 * HandleTimers counts cooldowns down at the start of each Update before input is polled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public partial class GamepadTaskHelper : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Upper bound, in degrees, that CalculateRotationDelta clamps a stick's per-frame angle change
    /// to before its tolerance test.
    /// </summary>
    public const float RotationMaxDegreesPerFrame = 3f; // Max amount of degrees per frame -- smaller value = more smoothing
    /// <summary>
    /// Half-width of the band CalculateRotationDelta tests the clamped delta against; a clamped
    /// value strictly between -5 and 5 is swapped back for the raw delta.
    /// </summary>
    public const float RotationToleranceGamepad = 5f; // How close to the value it should be before snapping (prevents from going in circles)
    public const float RotationDirectToleranceMouse = 10f; // Distance from center to allow direct rotation when using mouse
    public const float RotationDirectToleranceGamepad = 15f; // Distance from center to allow direct rotation when using gamepad
    public const float RotationSpeedGamepad = 15f; // The speed at which the joystick should rotate to point in the direction your joystick is facing

    [Header("Properties")]
    [SerializeField] private int columnLength = int.MaxValue;
    [SerializeField] public Color unhighlightedColor;
    [SerializeField] public Color highlightedColor;

    [Header("Helpers")]
    [SerializeField] private List<GamepadHelper> gamepadHelpers;
    /// <summary>
    /// One collection per tab, indexed by currentTab; DetermineNavigation walks it to move between
    /// tabs and wraps at either end.
    /// </summary>
    [SerializeField] private List<GamepadHelperCollection> gamepadHelperCollection;
    /// <summary>
    /// Joystick helpers whose EventTriggers are retargeted by SetLeftJoystickHelper and
    /// SetRightJoystickHelper; TurnOn points the right one at the chosen drop target.
    /// </summary>
    [SerializeField] private JoystickHelper leftJoystickHelpers;
    [SerializeField] private JoystickHelper rightJoystickHelpers;

    [Header("Use Options")]
    [SerializeField] private bool needsUseButton = false;
    /// <summary>
    /// When set, UseClicked rejects presses while lastUseTime is still above zero.
    /// </summary>
    [SerializeField] private bool needsUseCooldown = true;
    /// <summary>
    /// Makes Use click the current helper and its secondary counterpart; selectAndDropTask takes
    /// precedence when both are set.
    /// </summary>
    [SerializeField] private bool clickTask = false;
    /// <summary>
    /// Makes Use run the pick-up and drop callbacks from SetSelectAndDropActions instead of
    /// clicking.
    /// </summary>
    [SerializeField] private bool selectAndDropTask = false;

    /// <summary>
    /// Items that receive a GamepadHelper component in SetSelectAndDropActions.
    /// </summary>
    [SerializeField] private List<Transform> startingPoints;
    /// <summary>
    /// Drop targets that receive a JoystickHelper with an event trigger in SetSelectAndDropActions.
    /// </summary>
    [SerializeField] private List<Transform> endingPoints;
    /// <summary>
    /// Drop-target helpers indexed by currentDropTab and currentSelectIndex; an entry that is both
    /// inactive in the hierarchy and marked ignore is passed over when stepping to the next drop
    /// position.
    /// </summary>
    [SerializeField] private List<JoystickHelper> endPointHelpers;
    /// <summary>
    /// Source of drop-point rects that GetCurrentMovePos bounds movement against.
    /// </summary>
    [SerializeField] private JoystickDropHelperCollection dropHelpers;
    /// <summary>
    /// True while the next Use is a pick-up: UseClicked reports it with indices -1, -1 and clears
    /// the flag, so later presses are drops.
    /// </summary>
    [SerializeField] private bool autoSelectLeft;

    [Header("D-Pad or Rotation")]
    [SerializeField] private bool needsDPad = false;
    /// <summary>
    /// Selects which stick's push starts a zoom rotation; CheckAndNavigate checks the right stick
    /// first, so the left flag only takes effect when the right one is off.
    /// </summary>
    [SerializeField] private bool needsRJoyStickRotation = false;
    [SerializeField] private bool needsLJoyStickRotation = false;
    /// <summary>
    /// Second helper list kept in step with gamepadHelpers: wherever it is non-empty it is read at
    /// currentIndex as well, and several navigation checks read it instead of the primary list.
    /// </summary>
    [SerializeField] private List<GamepadHelper> secondaryGamepadHelpers;
    
    [Header("Navigation")]
    [SerializeField] private bool automaticNavigation;
    /// <summary>
    /// Axis flags: with only one set, presses along the other axis are ignored and
    /// GetCurrentMovePos takes one coordinate from the object; the manual search needs isHorizontal
    /// for RIGHT and LEFT and isVertical for UP and DOWN.
    /// </summary>
    [SerializeField] private bool isVertical;
    [SerializeField] private bool isHorizontal;
    /// <summary>
    /// When set, buttons whose IsInteractable is false are passed over by navigation, and Navigate
    /// does nothing while one is current.
    /// </summary>
    [SerializeField] private bool ignoreNonInteractableButtons;

    [Header("Slider")]
    [SerializeField] private List<JoystickSliderHelper> sliderHelpers;
    /// <summary>
    /// Whether LStickSlider and RStickSlider may claim the left or right stick for sliders.
    /// </summary>
    [SerializeField] private bool needsLJoyStickSlider;
    [SerializeField] private bool needsRJoyStickSlider;
    [SerializeField] private bool sliderVertical;
    [SerializeField] private bool sliderHorizontal;
    [SerializeField] private float minValue = 0f;
    [SerializeField] private float maxValue = 1.0f;
    [SerializeField] private float increasedValue = .1f;

    /// <summary>
    /// Last angle read per stick by GetGamepadRotationDelta; the paired Init flag is false after
    /// ResetRotationTracking, making the next read only record a baseline and return 0.
    /// </summary>
    private float _lAnglePrev;
    private float _rAnglePrev;
    private bool _lAnglePrevInit;
    private bool _rAnglePrevInit;

    //Navigation
    private int currentIndex = 0;
    /// <summary>
    /// Index of the active tab in gamepadHelperCollection; changes only through navigation or
    /// SwitchModes with a non-negative tab.
    /// </summary>
    private int currentTab = 0;
    /// <summary>
    /// Master switch: Update and every input handler except CloseClicked do nothing while it is
    /// false.
    /// </summary>
    private bool canNavigate = false;
    /// <summary>
    /// Set by each D-pad, stick or rotation input that passes its guards; it gates Use only when
    /// needsUseButton is set.
    /// </summary>
    private bool canClick = false;
    /// <summary>
    /// While true, Update reads this stick's angle change each frame; the stick rotation handler
    /// starts a new rotation only while it is false.
    /// </summary>
    private bool canRotateR = false;
    private bool canRotateL = false;
    /// <summary>
    /// Scale from stick deflection to movement in GetCurrentMovePos: full deflection shifts the
    /// point 0.4 units per call, half deflection 0.2.
    /// </summary>
    private float minMoveValue = 0.4f;
    /// <summary>
    /// Extra distance added beyond the highlight's half size when computing the far movement bound.
    /// </summary>
    private float padding = 0.0f;
    /// <summary>
    /// Lets slider polling start; once a slider is moving, polling continues even after this is
    /// cleared.
    /// </summary>
    private bool canSlide = false;
    /// <summary>
    /// Index of the current drop target in endPointHelpers; advanced by DetermineNextDropPosition
    /// and wrapped to 0 by TurnOn when it runs past the end.
    /// </summary>
    private int currentDropTab;
    /// <summary>
    /// Index and tab that were current when a joystick helper was last assigned; UseClicked
    /// compares currentIndex with it to tell a put-back from a move, and GetCurrentMovePos branches
    /// on its sign.
    /// </summary>
    private int currentSelectIndex;
    private int currentSelectTab;

    // Timers
    private float minNavValue = 0.5f;
    private float navCooldown = 0.14f;
    /// <summary>
    /// Navigation cooldown in seconds: D-pad and stick navigation are ignored while it is above
    /// zero.
    /// </summary>
    private float lastNavTime;
    /// <summary>
    /// Timer flag: HandleTimers only counts the timer down while it is true and sets it back to
    /// true once the timer reaches zero; each timer below uses the same pairing.
    /// </summary>
    private bool startNavCount = true;

    /// <summary>
    /// Seconds UseClicked waits before accepting another press; copied into lastUseTime after each
    /// accepted Use.
    /// </summary>
    private float useCooldown = 0.5f;
    private float lastUseTime;
    private bool startUseCount = true;

    private float sliderLeftCooldown = 0.07f;
    private float sliderLeftTime;
    private bool startSliderLeftCount = true;

    private float sliderRightCooldown = 0.07f;
    private float sliderRightTime;
    private bool startSliderRightCount = true;

    private float rotateCooldown = 0.13f;
    private float lastLRotateTime;
    private bool startLRotateCount = true;

    private float lastRRotateTime;
    private bool startRRotateCount = true;

    /// <summary>
    /// Most recent per-frame angle change of each stick, stored by Update while rotation is enabled
    /// and read back through GetLastRRotation and GetLastLRotation.
    /// </summary>
    private float lastRRotation;
    private float lastLRotation;
    /// <summary>
    /// Set when a stick push starts a rotation on the current helper; while set, Update
    /// auto-rotates whenever the delta exceeds 0.2 degrees. Cleared by Use, Close or releasing the
    /// stick.
    /// </summary>
    private bool isRRotating;
    private bool isLRotating;

    /// <summary>
    /// One-shot flags handed to the current JoystickHelper by TurnOn and then cleared; Use and
    /// Close also clear them.
    /// </summary>
    private bool didRRotationSwitch;
    private bool didLRotationSwitch;

    /// <summary>
    /// False until the first navigation input, which only clicks the current helper; later inputs
    /// move the selection.
    /// </summary>
    private bool isSelected = false;

    /// <summary>
    /// Set by SetCanvasAndFrame; GetCurrentMovePos converts positions into mainFrame's local space
    /// and scales sizes by the canvas, so all three are needed before it runs.
    /// </summary>
    private RectTransform mainFrame;
    private Canvas canvas;
    private RectTransform dragItemRct;

    /// <summary>
    /// Stored slider value per helper index; SetSliderValue and GetCurrentSliderValue ignore
    /// out-of-range indices.
    /// </summary>
    private List<float> currentSliderValue;
    /// <summary>
    /// Direction index chosen by CanUseSlider: 0 for a stick pushed to positive x, 1 for negative
    /// x. CheckAndNavigate resets it to 0 on every poll before the sliders are checked again.
    /// </summary>
    private int isSliding = 0;
    /// <summary>
    /// Last value reported for each stick's slider through SetSlider, SetLeftSlider or
    /// SetRightSlider.
    /// </summary>
    private float leftSlider = 0;
    private float rightSlider = 0;
    /// <summary>
    /// True while the matching stick holds a slider past minNavValue; SetSlider writes to the left
    /// value first when both are moving.
    /// </summary>
    private bool leftSliderMoving = false;
    private bool rightSliderMoving = false;

    //Inputs
    private PlayerInput playerInput;
    /// <summary>
    /// Resolved action references, refreshed by OnEnable, AddInputActions and RemoveInputActions;
    /// CheckAndNavigate, the slider pollers and the angle readers poll them directly.
    /// </summary>
    private InputAction dpad;
    private InputAction lStick;
    private InputAction use;

    private InputAction rStick;
    private InputAction close;
    /// <summary>
    /// Set true only alongside the handler subscriptions; while false, CheckAndNavigate undoes a
    /// gamepadDetected it has just set on its next poll and fires onDisconnect.
    /// </summary>
    private bool gamepadBeingUsed = false;
    /// <summary>
    /// Whether gamepad input is currently treated as active; CheckAndNavigate only drives
    /// navigation, sliders and rotation while it is true.
    /// </summary>
    private bool gamepadDetected = false;

    /// <summary>
    /// PlayerPrefs key storing the last control scheme name.
    /// </summary>
    private const string CONTROLS_SCHEME_KEY = "controls scheme";

    // Tasks
    private Action<GameObject, int, int> onSelect; // type, selectedIndex, droppedIndex
    /// <summary>
    /// Receives true when the Use lands on the same index as currentSelectIndex, false otherwise.
    /// </summary>
    private Action<bool> onDrop;
    /// <summary>
    /// Fired when gamepad input is first detected, and from OnEnable or AddInputActions when
    /// handlers are subscribed and it is already set.
    /// </summary>
    private Action onConnect;
    /// <summary>
    /// Fired when CheckAndNavigate drops a detected gamepad.
    /// </summary>
    private Action onDisconnect;
    private Action<int, GamepadHelper> onSelected; // selectedIndex, item

    #endregion

    /// <summary>
    /// Finds the scene's PlayerInput, keeps the saved scheme name current through
    /// onControlsChanged, and subscribes the five action handlers only if the active scheme differs
    /// from the saved one. Because the change handler writes the new scheme, a later enable with
    /// that same scheme takes the mouse-and-keyboard branch.
    /// </summary>
    void OnEnable()
    {
        playerInput = FindObjectOfType<PlayerInput>();
        playerInput.onControlsChanged += (input) => {
            if (input.currentControlScheme != null && input.currentControlScheme != PlayerPrefs.GetString(CONTROLS_SCHEME_KEY)) {
                PlayerPrefs.SetString(CONTROLS_SCHEME_KEY, input.currentControlScheme);
            }
        };

        // Action names are looked up in the PlayerInput's action asset and must exist there.
        dpad = playerInput.actions["DPad"];
        lStick = playerInput.actions["Nav"];
        use = playerInput.actions["Use"];

        rStick = playerInput.actions["RotateRigth"];
        close = playerInput.actions["Close"];

        // These events work well when GrabSystem is created -- is also called when its created Instantiate(grabSystem);, if you dont use that it will just run empty
        if (playerInput.currentControlScheme != null &&  playerInput.currentControlScheme != PlayerPrefs.GetString(CONTROLS_SCHEME_KEY)) { // Gamepad
            // Each handler is added once per enable; OnDisable removes them again through
            // RemoveInputActions.
            playerInput.actions["DPad"].performed += DPadPressed;
            playerInput.actions["Nav"].performed += LStickNav;
            playerInput.actions["Use"].performed += UseClicked;

            playerInput.actions["RotateRigth"].performed += RStickRotated;
            playerInput.actions["Close"].performed += CloseClicked;
            this.gamepadBeingUsed = true;
            this.gamepadDetected = true;

            if (onConnect != null)
                onConnect();
        } else { // Mouse & Keyboard
            // No handlers are subscribed here; CheckAndNavigate's polling of the actions is what
            // reacts to input.
            this.gamepadBeingUsed = false;
            this.gamepadDetected = false;
        }
    }

    /// <summary>
    /// Unsubscribes the action handlers, then raises OnDisabled for any listener.
    /// </summary>
    public void OnDisable()
    {
        RemoveInputActions();
        OnDisabled?.Invoke();
    }

    private void AddInputActions()
    {
        // Removing first keeps a repeated call from subscribing each handler twice.
        RemoveInputActions();

        playerInput = FindObjectOfType<PlayerInput>();
        dpad = playerInput.actions["DPad"];
        lStick = playerInput.actions["Nav"];
        use = playerInput.actions["Use"];

        rStick = playerInput.actions["RotateRigth"];
        close = playerInput.actions["Close"];

        // These events work well when GrabSystem is created -- is also called when its created Instantiate(grabSystem);, if you dont use that it will just run empty
        if (playerInput.currentControlScheme != null &&  playerInput.currentControlScheme != PlayerPrefs.GetString(CONTROLS_SCHEME_KEY)) { // Gamepad
            playerInput.actions["DPad"].performed += DPadPressed;
            playerInput.actions["Nav"].performed += LStickNav;
            playerInput.actions["Use"].performed += UseClicked;

            playerInput.actions["RotateRigth"].performed += RStickRotated;
            playerInput.actions["Close"].performed += CloseClicked;
            this.gamepadBeingUsed = true;
            this.gamepadDetected = true;

            if (onConnect != null)
                onConnect();
        } else { // Mouse & Keyboard
            this.gamepadBeingUsed = false;
            this.gamepadDetected = false;
        }
    }

    /// <summary>
    /// Re-resolves the actions from PlayerInput and detaches every handler this class may attach,
    /// including RightStickScrolled on the right stick; detaching a delegate that was never
    /// attached leaves the invocation list unchanged.
    /// </summary>
    private void RemoveInputActions() {
        // With no PlayerInput in the scene there is nothing to detach.
        if (playerInput == null) {
            playerInput = FindObjectOfType<PlayerInput>();
            if (playerInput == null)
                return;
        }

        dpad = playerInput.actions["DPad"];
        lStick = playerInput.actions["Nav"];
        use = playerInput.actions["Use"];

        rStick = playerInput.actions["RotateRigth"];
        close = playerInput.actions["Close"];

        if (dpad != null)
            dpad.performed -= DPadPressed;

        if (lStick != null)
            lStick.performed -= LStickNav;

        if (use != null)
            use.performed -= UseClicked;

        if (rStick != null)
        {
            rStick.performed -= RStickRotated;
            rStick.performed -= RightStickScrolled;
        }

        if (close != null)
            close.performed -= CloseClicked;
    }

    /// <summary>
    /// Each frame, and only while navigation is enabled: count down timers, poll input, apply stick
    /// rotation to the current helper, then show the current highlight again.
    /// </summary>
    void Update()
    {
        if (canNavigate) {
            HandleTimers();
            CheckAndNavigate();
            if (canRotateR) {
                // Reading the delta every frame keeps the stored previous angle fresh; skipped
                // frames would report one larger change covering them all.
                lastRRotation = GetGamepadRotationDelta(false);
                
                // Auto rotate
                if (isRRotating) {
                    // Only clockwise stick motion above 0.2 degrees per frame turns the helper,
                    // through AutoRotate with 0.1; with Atan2(x, y) the angle grows as the stick
                    // turns from up toward right.
                    if (lastRRotation > 0.2f) {
                        // The primary helper wins; the secondary one is used only when the primary
                        // is not a JoystickHelper.
                        if (gamepadHelpers[currentIndex] is JoystickHelper) {
                            var helper = gamepadHelpers[currentIndex] as JoystickHelper;
                            helper.AutoRotate(0.1f);
                            helper.ProccessHelpers();
                        } else if (secondaryGamepadHelpers.Count > 0 && secondaryGamepadHelpers[currentIndex] is JoystickHelper) {
                            var helper = secondaryGamepadHelpers[currentIndex] as JoystickHelper;
                            helper.AutoRotate(0.1f);
                            helper.ProccessHelpers();
                        }
                    }
                }
            }
            // Same handling as the right stick, using the left stick's angle history.
            if (canRotateL) {
                lastLRotation = GetGamepadRotationDelta(true);
                
                // Auto rotate
                if (isLRotating) {
                    if (lastLRotation > 0.2f) {
                        if (gamepadHelpers[currentIndex] is JoystickHelper) {
                            var helper = gamepadHelpers[currentIndex] as JoystickHelper;
                            helper.AutoRotate(0.1f);
                            helper.ProccessHelpers();
                        } else if (secondaryGamepadHelpers.Count > 0 && secondaryGamepadHelpers[currentIndex] is JoystickHelper) {
                            var helper = secondaryGamepadHelpers[currentIndex] as JoystickHelper;
                            helper.AutoRotate(0.1f);
                            helper.ProccessHelpers();
                        }
                    }
                }
            }

            // The highlight is shown whenever isSliding is 0, or when sliding is allowed and
            // neither slider is moving.
            if ((canSlide && !leftSliderMoving && !rightSliderMoving) || isSliding == 0)
            {
                gamepadHelpers[currentIndex].GetHighLightRect().gameObject.SetActive(true);
                if (secondaryGamepadHelpers.Count > 0)
                    secondaryGamepadHelpers[currentIndex].GetHighLightRect().gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Counts each cooldown down by Time.deltaTime while it is positive and its flag is set; at 60
    /// frames per second a 0.5 s Use cooldown clears after about 30 frames. Once a timer is at or
    /// below zero it stays there until something sets it again.
    /// </summary>
    void HandleTimers() {
        // Animation Cooldown
        if (lastNavTime <= 0 && startNavCount == false) {
            startNavCount = true;
        } else if (lastNavTime > 0 && startNavCount) {
            lastNavTime -= Time.deltaTime;
        }

        if (lastUseTime <= 0 && startUseCount == false) {
            startUseCount = true;
        } else if (lastUseTime > 0 && startUseCount) {
            lastUseTime -= Time.deltaTime;
        }

        // Slider Left
        if (sliderLeftTime <= 0 && startSliderLeftCount == false) {
            startSliderLeftCount = true;
        } else if (sliderLeftTime > 0 && startSliderLeftCount) {
            sliderLeftTime -= Time.deltaTime;
        }

        // Slider Right
        if (sliderRightTime <= 0 && startSliderRightCount == false) {
            startSliderRightCount = true;
        } else if (sliderRightTime > 0 && startSliderRightCount) {
            sliderRightTime -= Time.deltaTime;
        }

        // LRotate
        if (lastLRotateTime <= 0 && startLRotateCount == false) {
            startLRotateCount = true;
        } else if (lastLRotateTime > 0 && startLRotateCount) {
            lastLRotateTime -= Time.deltaTime;
        }

        // RRotate
        if (lastRRotateTime <= 0 && startRRotateCount == false) {
            startRRotateCount = true;
        } else if (lastRRotateTime > 0 && startRRotateCount) {
            lastRRotateTime -= Time.deltaTime;
        }
    }

    // Called from other script
    public void SetCanvasAndFrame(RectTransform mainFrame, Canvas canvas, RectTransform dragItemRct) {
        this.mainFrame = mainFrame;
        this.canvas = canvas;
        this.dragItemRct = dragItemRct;
    }

    // Called from other script -- Select and drop
    public void SetSelectAndDropActions(Action<GameObject, int, int> select, Action<bool> drop, Action disconnect) {
        foreach(var item in startingPoints) {
            var helper = item.gameObject.AddComponent<GamepadHelper>();
            helper.Reset();
        }

        foreach(var item in endingPoints) {
            var helper = item.gameObject.AddComponent<JoystickHelper>();
            helper.Reset();
            helper.AddEventTrigger();
            // Every end point is given the snap view of endPointHelpers[currentIndex], so
            // endPointHelpers needs an entry at currentIndex.
            helper.SetTrigger(endPointHelpers[currentIndex].GetSnapView());
        }

        TurnOffAllExceptIndex(currentIndex);

        autoSelectLeft = true;
        onSelect = select;
        onDrop = drop;
        onDisconnect = disconnect;
    }

    /// <summary>
    /// Registers the connect, disconnect and selection callbacks; an object implementing
    /// IGamepadTask can pass its methods directly.
    /// </summary>
    public void SetGamepadActions(Action connect, Action disconnect, Action<int, GamepadHelper> select) {
        onConnect = connect;
        onDisconnect = disconnect;
        onSelected = select;
    }

    // Called from other script
    public void SetNavigation(bool active) {
        canNavigate = active;
    }

    /// <summary>
    /// Overrides the axis flags set in the inspector.
    /// </summary>
    public void SetNavigationMovements(bool vertical, bool horizontal) {
        isVertical = vertical;
        isHorizontal = horizontal;
    }

    // Called from other script -- pickup text
    public void SetUse(bool active) {
        canClick = active;
    }

    // Called in ZoomView script
    public void SetRotateR(bool active) {
        canRotateR = active;
    }

    // Called from script -- To set what we want to drop
    public void SetRightJoystickHelper(EventTrigger trigger, bool didSwitch = true) {
        if (rightJoystickHelpers == null) {
            Debug.LogWarning("No right joystick helpers found");
            return;
        }
        ResetRotationTracking();
        currentSelectIndex = currentIndex;
        currentSelectTab = currentTab;

        leftJoystickHelpers.TurnTrigger(true);
        rightJoystickHelpers.SetTrigger(trigger);

        didRRotationSwitch = didSwitch;
        if (didSwitch)
            didRRotationSwitch = true;
    }

    // Turned on in rotationZoomed script when rotating
    public void SetRotateL(bool active) {
        canRotateL = active;
    }

    // Called from other script -- drop helper
    public void SetLeftJoystickHelper(EventTrigger trigger, bool didSwitch = true) {
        if (leftJoystickHelpers == null) {
            Debug.LogWarning("No left joystick helpers found");
            return;
        }

        ResetRotationTracking();
        currentSelectIndex = currentIndex;
        currentSelectTab = currentTab;

        leftJoystickHelpers.SetTrigger(trigger);
        rightJoystickHelpers.TurnTrigger(true);

        didLRotationSwitch = didSwitch;
        if (didSwitch)
            didLRotationSwitch = true;
    }

    // Called from other script
    public void SetSlider(float value) {
        if (leftSliderMoving)
            leftSlider = value;
        else if (rightSliderMoving)
            rightSlider = value;
            
        currentSliderValue[currentIndex] = value;
    }

    public void SetSliderValue(int index, float value) {
        if (index >= 0 && index < currentSliderValue.Count)
            currentSliderValue[index] = value;
    }

    public void SetLeftSlider(float value) {
        leftSlider = value;
    }

    public void SetRightSlider(float value) {
        rightSlider = value;
    }

    // Called from other script
    public void SetCanSlide(bool active) {
        canSlide = active;
    }

    // Called from other script --  pickup text
    public void SetHelpers(List<GamepadHelperCollection> collection, int tab, int index) {
        gamepadHelperCollection = collection;
        currentIndex = index;
        gamepadHelpers = collection[index].GetHelpers(tab);
    }

    /// <summary>
    /// Single-collection form: navigation then has only one tab to walk, and currentIndex and
    /// currentTab keep their values.
    /// </summary>
    public void SetHelpers(GamepadHelperCollection collection, int tab) {
        gamepadHelperCollection = new List<GamepadHelperCollection>();
        gamepadHelperCollection.Add(collection);
        gamepadHelpers = collection.GetHelpers(tab);
    }

    // Called from other script
    public void ResetHelpers() {
        foreach (var item in GetComponents<FlyoutEnlarge>()) {
            Destroy(item);
        }

        foreach (var item in GetComponents<JoystickHelper>()) {
            Destroy(item);
        }

        foreach (var item in GetComponents<JoystickSliderHelper>())
        {
            Destroy(item);
        }

        foreach (var item in GetComponents<ToggleHelper>())
        {
            Destroy(item);
        }
    }

    public void SetCurrentIndex(int index) {
        currentIndex = index;
    }

    public int GetCurrentIndex() {
        return currentIndex;
    }

    public int GetCurrentTab() {
        return currentTab;
    }

    public float GetLastRRotation() {
        return lastRRotation;
    }

    public float GetLastLRotation() {
        return lastLRotation;
    }

    /// <summary>
    /// Stick direction in degrees from Atan2(x, y): 0 straight up, 90 right, -90 left, 180 down. A
    /// centred stick (0, 0) reads as 0, the same as up.
    /// </summary>
    public float GetGamepadAngle(bool isLeft) {
        var input = lStick.ReadValue<Vector2>();
        if (isLeft)
            input = lStick.ReadValue<Vector2>();
        else
            input = rStick.ReadValue<Vector2>();
            
        return Mathf.Atan2(input.x, input.y) * 180 / Mathf.PI;
    }

    /// <summary>
    /// Swaps the new angle into the stored previous angle for that stick and returns the change.
    /// Example: previous 170, now -170 gives +20 through CalculateRotationDelta, not -340. The
    /// first read after ResetRotationTracking returns 0.
    /// </summary>
    public float GetGamepadRotationDelta(bool isLeft) {
        var angle = GetGamepadAngle(isLeft);

        float anglePrev;
        bool anglePrevInit;
        if (isLeft) {
            anglePrev = _lAnglePrev;
            anglePrevInit = _lAnglePrevInit;

            // Stored before the init test so the next call has a baseline even on the frame that
            // returns 0.
            _lAnglePrevInit = true;
            _lAnglePrev = angle;
        }
        else {
            anglePrev = _rAnglePrev;
            anglePrevInit = _rAnglePrevInit;

            _rAnglePrevInit = true;
            _rAnglePrev = angle;
        }

        // Skip first frame
        if (!anglePrevInit)
        {
            return 0;
        }

        return CalculateRotationDelta(angle, anglePrev);
    }

    /// <summary>
    /// Stick angle limited to a range; with limits -45 and 45, a stick pushed right (90) yields 45.
    /// </summary>
    public float GetGamepadDirectAngle(bool isLeft, float minAngle, float maxAngle) {
        var angle = GetGamepadAngle(isLeft);
        return Mathf.Clamp(angle, minAngle, maxAngle);
    }

    // Called when a console GrabSystem is destroyed
    public void ResetRotationTracking()
    {
        _lAnglePrevInit = false;
        _rAnglePrevInit = false;
    }

    // Smooth controller stick rotation
    private float CalculateRotationDelta(float angle, float anglePrev)
    {
        // Calculate how much to rotate this frame
        float delta = Mathf.DeltaAngle(anglePrev, angle);
        float maxFrameDelta = RotationMaxDegreesPerFrame; //alter this to control speed of catch-up
        float clampedFrameDelta = Mathf.Clamp(delta, -maxFrameDelta, maxFrameDelta);

        // If freeLookRotationAngle is close and the control stick is not being actively rotated, snap to that angle
        if (clampedFrameDelta > -RotationToleranceGamepad && clampedFrameDelta < RotationToleranceGamepad)
            clampedFrameDelta = delta;

        // Report the frames rotation
        return clampedFrameDelta;
    }

    /// <summary>
    /// Moves a point in mainFrame's local space by the left stick and returns it. The point starts
    /// at the current helper's highlight centre, and a step is applied on an axis only if its
    /// target lies strictly between a room bound and the highlight's far edge. A negative
    /// currentSelectIndex uses the pick-up branch, otherwise the drop branch; a helper that is not
    /// a JoystickHelper gets the centre back unchanged.
    /// </summary>
    public  Vector2 GetCurrentMovePos() {
        // An empty list or an out-of-range index logs an error and returns the origin.
        if (gamepadHelpers.Count == 0) {
            Debug.LogError("Gamepad helper not found");
            return Vector2.zero;
        }

        if (currentIndex < 0 || currentIndex >= gamepadHelpers.Count) {
            Debug.LogError("Index out of bounds: " + currentIndex + " -- " + (gamepadHelpers.Count - 1));
            return Vector2.zero;
        }

        // For selecting item to use
        if (currentSelectIndex < 0) {
            var rect = gamepadHelpers[currentIndex].GetHighLightRect();
            var mid = mainFrame.InverseTransformPoint(rect.position);
            // Half sizes of the highlight rect multiplied by the canvas scale factor.
            var height = (rect.rect.height / 2) * canvas.scaleFactor;
            var x = (rect.rect.width / 2) * canvas.scaleFactor;

            var helper = gamepadHelpers[currentIndex] as JoystickHelper;
            if (helper == null) {
                Debug.LogWarning("Helper is null");
                return mid;
            }

            // Specific Code
            var objMid = Vector3.zero;

            // -1 takes the drag item's position; other negative values read the drop point for
            // currentDropTab instead.
            if (currentSelectIndex == -1)
            {
                objMid = mainFrame.InverseTransformPoint(dragItemRct.TransformPoint(dragItemRct.rect.position));
                mid = new Vector2(dragItemRct.anchoredPosition.x, dragItemRct.anchoredPosition.y - mid.y + dragItemRct.rect.height / 2);
            }
            else
            {
                var drop = dropHelpers.GetPoint(currentDropTab, currentSelectIndex);
                if (drop == null)
                {
                    Debug.LogWarning("Drop was null");
                    return mid;
                }

                objMid = mainFrame.InverseTransformPoint(drop.TransformPoint(drop.rect.position));

                // keep focus on center of specificed axis
                if (isVertical && !isHorizontal)
                    mid = new Vector2(objMid.x, mid.y);
                else if (isHorizontal && !isVertical)
                    mid = new Vector2(mid.x, objMid.y);
            }

            // Code to keep it in the room
            var input = lStick.ReadValue<Vector2>();
            // w is the bound the target must clear. For a leftward stick the bound is rebuilt from
            // mainFrame's right half and the input is negated, so the step size is the absolute x
            // while its sign comes only from GetXDir.
            float w = objMid.x - x;
            float dx = input.x;
            if (dx < 0) {
                w = -(mainFrame.rect.width / 2 - (objMid.x + x));
                dx = -input.x;
            }
            // Example: mid.x 100, GetXDir 1 and stick x -0.5 give tx = 100 + 1 × 0.5 × 0.4 =
            // 100.2, with endx = 100 + half width + padding.
            float tx = mid.x + helper.GetXDir() * dx * minMoveValue;
            var endx = mid.x - x - padding;
            if (helper.GetXDir() > 0)
                endx = mid.x + x + padding;
            // The step is taken only if tx lies strictly between w and endx, in either order;
            // otherwise mid.x stays put.
            if ((w < tx && endx > tx) || ((w > tx && endx < tx))) {
                mid.x = tx;
            }

            // The vertical bound starts from mainFrame's top half; an upward stick replaces it
            // with -(objMid.y + height). Here the input keeps its sign, so the step is GetYDir × y
            // × 0.4.
            float y = mainFrame.rect.height / 2 + objMid.y - height;
            float dy = input.y;
            if (dy > 0) {
                y = -(objMid.y + height);
                dy = input.y;
            }
            float ty = mid.y + helper.GetYDir() * dy * minMoveValue;
            var endy = mid.y - height - padding;
            if (helper.GetYDir() > 0)
                endy = mid.y + height + padding;
            if ((y < ty && endy > ty) || ((y > ty && endy < ty))) {
                mid.y = ty;
            }

            return new Vector2(mid.x, mid.y);
        }

        // For selecting a spot to drop item
        var r = gamepadHelpers[currentIndex].GetHighLightRect();
        var md = mainFrame.InverseTransformPoint(r.position);
        var heightd = (r.rect.height / 2) * canvas.scaleFactor;
        var xd = (r.rect.width / 2) * canvas.scaleFactor;

        var helperd = gamepadHelpers[currentIndex] as JoystickHelper;
        if (helperd == null) {
            Debug.LogWarning("Helper is null");
            return md;
        }

        // Specific Code
        var dragRect = dragItemRct.TransformPoint(dragItemRct.rect.position);
        var objMidd = mainFrame.InverseTransformPoint(dragRect);

        // keep focus on center of specificed axis
        if (isVertical && !isHorizontal)
            md = new Vector2(objMidd.x, md.y);
        else if (isHorizontal && !isVertical)
            md = new Vector2(md.x, objMidd.y);

        // Code to keep it in the room
        var inputd = lStick.ReadValue<Vector2>();
        float wd = objMidd.x - xd;
        float dxd = inputd.x;
        if (dxd < 0) {
            wd = -(mainFrame.rect.width / 2 - (objMidd.x + xd));
            dxd = -inputd.x;
        }
        float txd = md.x + helperd.GetXDir() * dxd * minMoveValue;
        var endxd = md.x - xd - padding;
        if (helperd.GetXDir() > 0)
            endxd = md.x + xd + padding;
        if ((wd < txd && endxd > txd) || ((wd > txd && endxd < txd))) {
            md.x = txd;
        }

        float yd = mainFrame.rect.height / 2 + objMidd.y - heightd;
        float dyd = inputd.y;
        if (dyd > 0) {
            yd = -(objMidd.y + heightd);
            dyd = inputd.y;
        }
        float tyd = md.y + helperd.GetYDir() * dyd * minMoveValue;
        var endyd = md.y - heightd - padding;
        if (helperd.GetYDir() > 0)
            endyd = md.y + heightd + padding;
        if ((yd < tyd && endyd > tyd) || ((yd > tyd && endyd < tyd))) {
            md.y = tyd;
        }

        return new Vector2(md.x, md.y);
    }

    /// <summary>
    /// Returns 0 for an out-of-range index.
    /// </summary>
    public float GetCurrentSliderValue(int index) {
        if (index >= 0 && index < currentSliderValue.Count)
            return currentSliderValue[index];
        return 0;
    }

    public float GetLeftSliderValue() {
        return leftSlider;
    }

    public bool GetLeftSliderMoving() {
        return leftSliderMoving;
    }

    public float GetRightSliderValue() {
        return rightSlider;
    }

    public bool GetRightSliderMoving() {
        return rightSliderMoving;
    }

    /// <summary>
    /// True when the last direction picked by CanUseSlider equals index; since isSliding rests at
    /// 0, index 0 also matches when no slider has moved.
    /// </summary>
    public bool GetIsSliding(int index) {
        return (isSliding == index);
    }
    /// <summary>
    /// Guards in order: navigation on, canClick when a use button is required, and the cooldown
    /// when enabled. A pick-and-drop Use first reports the pick-up with -1, -1; later ones call
    /// onDrop(true) and a reset select when currentIndex equals currentSelectIndex, or
    /// onDrop(false) and select(from, to) otherwise. Example: currentSelectIndex 2 and currentIndex
    /// 5 give onSelect(object at 5, 2, 5).
    /// </summary>
    private void UseClicked(InputAction.CallbackContext context)
    {
        if (canNavigate == false)
            return;
        if (needsUseButton && canClick == false)
            return;
        if (lastUseTime > 0 && needsUseCooldown)
            return;

        if (selectAndDropTask) {
            if (autoSelectLeft) {
                onSelect( gamepadHelpers[currentIndex].gameObject, -1, -1);

                autoSelectLeft = false;
            } else {
                if (currentIndex == currentSelectIndex) {
                    if (onDrop != null)
                        onDrop(true);
                    onSelect( gamepadHelpers[currentIndex].gameObject, -1, -1);
                } else {
                    if (onDrop != null)
                        onDrop(false);
                    onSelect( gamepadHelpers[currentIndex].gameObject, currentSelectIndex, currentIndex);
                }
            }
        }
        else if (clickTask) {
            gamepadHelpers[currentIndex].Click(null);
            if (secondaryGamepadHelpers.Count > 0)
                secondaryGamepadHelpers[currentIndex].Click(null);
        }

        // Any accepted Use ends stick rotation and drops pending switch flags before the cooldown
        // starts.
        isRRotating = false;
        didRRotationSwitch = false;
        isLRotating = false;
        didLRotationSwitch = false;

        lastUseTime = useCooldown;
    }

    /// <summary>
    /// Stops the thumbstick UI of the current helper according to its type and ends both stick
    /// rotations; it runs even while navigation is off.
    /// </summary>
    private void CloseClicked(InputAction.CallbackContext context)
    {
        if (gamepadHelpers[currentIndex] is JoystickHelper)
        {
            var helper = gamepadHelpers[currentIndex] as JoystickHelper;
            helper.StopThumbstickUI();
        }
        else if (gamepadHelpers[currentIndex] is JoystickSliderHelper) {
            var sliderHelper = gamepadHelpers[currentIndex] as JoystickSliderHelper;
            sliderHelper.StopThumbstickUI(false);
        }

        isRRotating = false;
        didRRotationSwitch = false;
        isLRotating = false;
        didLRotationSwitch = false;
    }

    /// <summary>
    /// Ignored while navigation is off, while isSliding is 1, or during the nav cooldown. A press
    /// with a component exactly 1 steps forward and one exactly -1 steps back; the 0 passed on
    /// marks D-pad input, which may switch tabs.
    /// </summary>
    private void DPadPressed(InputAction.CallbackContext context)
    {
        if (canNavigate == false || isSliding != 0)
            return;
        if (lastNavTime > 0)
            return;

        Vector2 readValue = context.ReadValue<Vector2>();
        canClick = true;

        // Positive components are tested first, so (1, -1) counts as forward.
        if (readValue.x == 1 || readValue.y == 1) {
            DetermineNavigation(0, readValue, true, true);
        } else if (readValue.x == -1 || readValue.y == -1) {
            DetermineNavigation(0, readValue, true, false);
        }
    }

    /// <summary>
    /// Stick counterpart of DPadPressed, also skipped when needsDPad is set. Example: (0.6, -0.8)
    /// moves forward because the positive test comes first, while (0.3, -0.4) does nothing.
    /// </summary>
    private void LStickNav(InputAction.CallbackContext context)
    {
        if (canNavigate == false || isSliding != 0)
            return;
        if (lastNavTime > 0)
            return;

        if (needsDPad)
            return;

        var readValue = context.ReadValue<Vector2>();
        canClick = true;

        if (readValue.x >= minNavValue || readValue.y >= minNavValue) {
            DetermineNavigation(1, readValue, false, true);
        } else if (readValue.x <= -minNavValue || readValue.y <= -minNavValue) {
            DetermineNavigation(1, readValue, false, false);
        }
    }

    /// <summary>
    /// Polls the left stick's x: at or beyond plus or minus 0.5 it asks CanUseSlider for direction
    /// 0 (right) or 1 (left); inside that band it releases the left slider. A failed CanUseSlider
    /// leaves leftSliderMoving as it was.
    /// </summary>
    private void LStickSlider()
    {
        if (canNavigate == false || (canSlide == false && leftSliderMoving == false && rightSliderMoving == false))
            return;
        if (needsLJoyStickSlider == false)
            return;

        var readValue = lStick.ReadValue<Vector2>();

        if (readValue.x >= minNavValue) {

            if (CanUseSlider(0, 0)) {
                leftSliderMoving = true;
            }
        } else if (readValue.x <= -minNavValue) {

            if (CanUseSlider(0, 1)) {
                leftSliderMoving = true;
            }
        } else {
            leftSliderMoving = false;
        }
    }

    /// <summary>
    /// Same polling for the right stick, passing mode 1 so CanUseSlider checks the right-stick
    /// slider options.
    /// </summary>
    private void RStickSlider()
    {
        if (canNavigate == false || (canSlide == false && leftSliderMoving == false && rightSliderMoving == false))
            return;
        if (needsRJoyStickSlider == false)
            return;

        var readValue = rStick.ReadValue<Vector2>();

        if (readValue.x >= minNavValue) {

            if (CanUseSlider(1, 0)) {
                rightSliderMoving = true;
            }
        } else if (readValue.x <= -minNavValue) {

            if (CanUseSlider(1, 1)) {
                rightSliderMoving = true;
            }
        } else {
            rightSliderMoving = false;
        }
    }

    /// <summary>
    /// Starts a zoom rotation when the right stick is pushed and no rotation is running: takes the
    /// JoystickHelper at currentIndex (primary, else secondary), clears rotation history, marks the
    /// right stick as rotating, and if TriggerZoomed is true reports the selection and clicks
    /// before enabling the zoom trigger. Only x or y at 0.5 or more counts as pushed, so (-0.9, 0)
    /// takes the release branch.
    /// </summary>
    private void RStickRotated(InputAction.CallbackContext context)
    {
        if (canNavigate == false || isSliding != 0)
            return;

        if (!needsRJoyStickRotation)
            return;

        var readValue = context.ReadValue<Vector2>();
        canClick = true;

        if (readValue.x >= minNavValue || readValue.y >= minNavValue) {

            if (canRotateR == false && isRRotating == false) {
                var helper = gamepadHelpers[currentIndex] as JoystickHelper;
                if (helper == null)
                {
                    helper = secondaryGamepadHelpers[currentIndex] as JoystickHelper;
                    if (helper == null)
                        return;
                }

                ResetRotationTracking();
                isRRotating = true;
                isLRotating = false;

                if (helper.TriggerZoomed()) {
                    if (onSelected != null) {
                        onSelected(helper.GetIndex(), helper);
                    }

                    helper.Click();
                }

                helper.TurnZoomTrigger(true);
            }
        } else {
            isRRotating = false;
            didRRotationSwitch = false;
        }
    }

    /// <summary>
    /// Left-stick twin of RStickRotated, gated by needsLJoyStickRotation and canRotateL.
    /// </summary>
    private void LStickRotated(InputAction.CallbackContext context)
    {
        if (canNavigate == false || isSliding != 0)
            return;

        if (!needsLJoyStickRotation)
            return;

        var readValue = context.ReadValue<Vector2>();
        canClick = true;

        if (readValue.x >= minNavValue || readValue.y >= minNavValue) {

            if (canRotateL == false && isLRotating == false) {
                var helper = gamepadHelpers[currentIndex] as JoystickHelper;
                if (helper == null)
                {
                    helper = secondaryGamepadHelpers[currentIndex] as JoystickHelper;
                    if (helper == null)
                        return;
                }

                ResetRotationTracking();
                isLRotating = true;
                isRRotating = false;

                if (helper.TriggerZoomed()) {
                    if (onSelected != null) {
                        onSelected(helper.GetIndex(), helper);
                    }

                    helper.Click();
                }

                helper.TurnZoomTrigger(true);
            }
        } else {
            isLRotating = false;
            didLRotationSwitch = false;
        }
    }

    /// <summary>
    /// Invokes each entry whose eventID is either type with a fresh PointerEventData, then removes
    /// that entry's listeners so it fires only once. Navigate passes only Drag, so Cancel entries
    /// fire too through the default.
    /// </summary>
    private void CallTriggers(List<EventTrigger.Entry> triggers, EventTriggerType firstType, EventTriggerType secondType = EventTriggerType.Cancel) {
        if (triggers == null || triggers.Count == 0)
            return;

        for(int i = 0; i < triggers.Count; i++) {
            var trigger = triggers[i];
            if (trigger.eventID == firstType || trigger.eventID == secondType) {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                trigger.callback.Invoke(eventData);
                trigger.callback.RemoveAllListeners();
            }
        }
    }

    // Called in update
    public bool IsGamePadConnected() {
        return gamepadDetected;
    }

    /// <summary>
    /// Checks whether the current helper is a JoystickSliderHelper whose valid horizontal or
    /// vertical slider asks for this stick (mode 0 left, 1 right). On success isSliding takes the
    /// direction index; a helper of another type returns false and leaves it alone.
    /// </summary>
    private bool CanUseSlider(int mode, int index)
    {
        var canUse = false;
        if (gamepadHelpers[currentIndex] is JoystickSliderHelper) {
            bool leftJoystick = mode == 0;
            bool rightJoystick = mode == 1;
            var helper = gamepadHelpers[currentIndex] as JoystickSliderHelper;

            if (helper.ValidHorizontalSlider() &&
                ((leftJoystick && helper.NeedsLeftJoystickHorizontal()) || (rightJoystick && helper.NeedsRightJoystickHorizontal()))) {
                canUse = true;
            } else if (helper.ValidVerticalSlider() &&
                ((leftJoystick && helper.NeedsLeftJoystickVertical()) || (rightJoystick && helper.NeedsRightJoystickVertical()))) {
                canUse = true;
            }
            
            if (canUse)
                isSliding = index;
        }
        return canUse;
    }

    /// <summary>
    /// Moves the visible selection to currentIndex. With automaticNavigation it first resets the
    /// helper at currentIndex in the active list (secondary if non-empty): highlight off, deselect,
    /// thumbstick UIs stopped, flyout hovered out, Drag and Cancel triggers fired once and
    /// animations reset. It then highlights and selects the helper at currentIndex in both lists
    /// and lets a JoystickHelper update its position.
    /// </summary>
    private void Navigate()
    {
        if (automaticNavigation) {
            var currentHelpers = gamepadHelpers;
            if (secondaryGamepadHelpers != null && secondaryGamepadHelpers.Count > 0)
                currentHelpers = secondaryGamepadHelpers;

            // A non-interactable button with ignoreNonInteractableButtons set stops the whole call
            // here.
            if (currentHelpers[currentIndex].IsButton() && currentHelpers[currentIndex].IsInteractable() == false && ignoreNonInteractableButtons)
                return;

            currentHelpers[currentIndex].TurnHighlight(false);
        
            currentHelpers[currentIndex].OnDeselect(null);
            
            currentHelpers[currentIndex].StopThumbstickUI();
            currentHelpers[currentIndex].StopThumbstickUI(false);
            currentHelpers[currentIndex].StopMouseThumbStickUI();
            currentHelpers[currentIndex].StopMouseThumbStickUI(false);

            if (currentHelpers[currentIndex].HasFlyout()) {
                var flyout = currentHelpers[currentIndex].GetFlyout();
                flyout.hoverOut();
            }

            if (currentHelpers[currentIndex].gameObject == null)  {
                return;
            }

            if (currentIndex >= gamepadHelpers.Count) {
                currentIndex = gamepadHelpers.Count - 1;
            }

            var trigger = currentHelpers[currentIndex].GetComponent<EventTrigger>();
            if (trigger != null)
                CallTriggers(trigger.triggers, EventTriggerType.Drag);

            if (currentHelpers[currentIndex] is JoystickSliderHelper) {
                var sliderHelper = currentHelpers[currentIndex] as JoystickSliderHelper;
                sliderHelper.ResetAnims();
            }

            if (currentHelpers[currentIndex] is ToggleHelper) {
                var toggleHelper = currentHelpers[currentIndex] as ToggleHelper;
                toggleHelper.ResetAnim();
            }
        }

        if (gamepadHelpers[currentIndex].IsButton() && gamepadHelpers[currentIndex].IsInteractable() == false && ignoreNonInteractableButtons)
            return;

        gamepadHelpers[currentIndex].TurnHighlight(true);

        gamepadHelpers[currentIndex].OnSelect(null);

        if (secondaryGamepadHelpers.Count > 0) {
            secondaryGamepadHelpers[currentIndex].TurnHighlight(true);
            
            secondaryGamepadHelpers[currentIndex].OnSelect(null);
        }

        if (gamepadHelpers[currentIndex] is JoystickHelper) {
            var helper = gamepadHelpers[currentIndex] as JoystickHelper;
            helper.UpdatePosition();
        } else if (secondaryGamepadHelpers.Count > 0 && secondaryGamepadHelpers[currentIndex] is JoystickHelper) {
            var helper = secondaryGamepadHelpers[currentIndex] as JoystickHelper;
            helper.UpdatePosition();
        }
    }

    // Called in update
    public void CheckAndNavigate()
    {
        // Runs while a slider is moving too: the slider polling below is what lets it go, and
        // the stick handlers themselves skip while isSliding is set.
        if (canNavigate == false)
            return;
        // While no gamepad is detected, a triggered or in-progress Nav or Use action, or
        // RotateRigth when right-stick rotation is needed, marks it detected and fires onConnect.
        if (gamepadDetected == false) {
            bool validPress = false;
            if (needsRJoyStickRotation && (lStick.triggered || lStick.inProgress || use.triggered || use.inProgress || rStick.triggered || rStick.inProgress))
                validPress = true;
            else if ((needsLJoyStickRotation || !needsRJoyStickRotation) && (lStick.triggered || lStick.inProgress || use.triggered || use.inProgress))
                validPress = true;

            if (validPress) {
                gamepadDetected = true;
                if (onConnect != null)
                    onConnect();
            }
        }
        else if (gamepadDetected && gamepadBeingUsed == false) {
            gamepadDetected = false;
            if (onDisconnect != null)
                onDisconnect();
        }

        if (gamepadDetected) {
            // Logs and stops before any handler indexes the empty list.
            if (gamepadHelpers == null || gamepadHelpers.Count == 0) {
                Debug.LogError("No gamepad helpers found");
                return;
            }

            // Left-stick navigation runs on each poll unless the left stick is reserved for
            // rotation.
            if (needsLJoyStickRotation == false)
            {
                LStickNav(new InputAction.CallbackContext());
            }

            // isSliding is cleared before both sliders are checked again; if both sticks qualify,
            // the right stick's direction is the one kept.
            if (needsDPad == false) {
                isSliding = 0;
                LStickSlider();
                RStickSlider();
            }

            // At most one rotation handler runs per poll, the right one first.
            if (needsRJoyStickRotation) {
                RStickRotated(new InputAction.CallbackContext());
            } else if (needsLJoyStickRotation) {
                LStickRotated(new InputAction.CallbackContext());
            }
        }
    }
    
    /// <summary>
    /// Central navigation step: value 0 is D-pad input and 1 stick input, and add is true for
    /// forward. The first call only clicks the current helper and, for a navigable tab, hands its
    /// setup to the next task helper. Later calls either use automatic row navigation or search the
    /// tabs in the chosen direction, then highlight again through Navigate.
    /// </summary>
    private void DetermineNavigation(int value, Vector2 readValue, bool dpad, bool add) {
        // click navigation
        if (!isSelected) {
            if (gamepadHelperCollection[currentTab].GetIsNavigable()) {
                List<GamepadHelperCollection> nextCollection = new List<GamepadHelperCollection>();
                nextCollection.Add(gamepadHelperCollection[currentTab]);

                GamepadTaskHelper nextGamepadTaskHelper;
                // Uses the tab's configured next task helper, or creates one on a new GameObject;
                // either receives the same canvas references and a one-tab list holding the
                // current collection.
                if (gamepadHelperCollection[currentTab].GetNextGamepadTask() != null)
                    nextGamepadTaskHelper = gamepadHelperCollection[currentTab].GetNextGamepadTask();
                else {
                    // The GameObject constructor adds and enables the component at once, so its
                    // OnEnable runs before the setters below.
                    nextGamepadTaskHelper = new GameObject("Gamepad Task Helper", typeof(GamepadTaskHelper)).GetComponent<GamepadTaskHelper>();
                }

                nextGamepadTaskHelper.SetCanvasAndFrame(mainFrame, canvas, dragItemRct);
                nextGamepadTaskHelper.SetHelpers(nextCollection, gamepadHelperCollection[currentTab].GetIndex(), 0);

                gamepadHelperCollection[currentTab].OnNavigation(gamepadHelperCollection[currentTab].GetIndex(), 0);
            }

            gamepadHelpers[currentIndex].Click(null);
            if (secondaryGamepadHelpers.Count > 0)
                secondaryGamepadHelpers[currentIndex].Click(null);
            isSelected = true;
            return;
        }

        // index holds the tab the search starts from.
        int index = currentTab;

        GamepadDirection direction = GetCurrentDirection(readValue, dpad);

        if (automaticNavigation) {
            // Highlights the other helpers of the current row in both lists before the direction
            // is checked.
            AutomaticNavToNextIndex(gamepadHelpers, add);
            if (secondaryGamepadHelpers.Count > 0) {
                AutomaticNavToNextIndex(secondaryGamepadHelpers, add);
            }

            // With a single axis allowed, presses along the other axis stop here after the row
            // highlight.
            if (isVertical && !isHorizontal) {
                if (direction == GamepadDirection.LEFT || direction == GamepadDirection.RIGHT) {
                    return;
                }
            } else if (isHorizontal && !isVertical) {
                if (direction == GamepadDirection.UP || direction == GamepadDirection.DOWN) {
                    return;
                }
            }

            if (direction == GamepadDirection.RIGHT || direction == GamepadDirection.UP)
            {
                // Only a helper passing IsCurrentNavigationValid may leave; for stick input (value
                // 1) that requires a non-empty secondary list.
                if (IsCurrentNavigationValid(value) == false)
                    return;

                // D-pad input moves to the next tab, wrapping, so with 3 tabs tab 2 goes to tab 0.
                // The target tab's helpers are reset, and the move happens only if that tab's
                // stored index is within its helpers; currentIndex itself is not changed here.
                if (value == 0) {
                    var nextTab = index + 1;
                    if (nextTab >= gamepadHelperCollection.Count)
                        nextTab = 0;
                    var nextIndex = gamepadHelperCollection[nextTab].GetIndex();

                    foreach (var nextTabGamepadHelper in gamepadHelperCollection[nextTab].GetHelpers()) {
                        nextTabGamepadHelper.Reset();
                    }

                    if (nextIndex >= 0 && nextIndex < gamepadHelperCollection[nextTab].GetHelperCount()) {
                        gamepadHelpers[currentIndex].ResetHighlight();
                        secondaryGamepadHelpers[currentIndex].ResetHighlight();

                        index = nextTab;
                        currentTab = index;

                        gamepadHelperCollection[index].OnNavigation(nextTab, nextIndex);

                        Navigate();

                        return;
                    }
                }

                // When the current helper fails IsCurrentNavigationValidFor, the search also
                // passes over non-interactable buttons; either way it tries forward, then
                // backward, and finally highlights in place.
                if (!IsCurrentNavigationValidFor(gamepadHelpers[currentIndex])) {
                    gamepadHelpers[currentIndex].ResetHighlight();
                    secondaryGamepadHelpers[currentIndex].ResetHighlight();

                    if (RetrieveNavigateRight(index, true)) {
                        Navigate();
                        return;
                    }

                    // reverse
                    if (RetrieveNavigateLeft(index, true)) {
                        Navigate();
                        return;

                    }

                    Navigate();
                } else {
                    if (RetrieveNavigateRight(index, false)) {
                        Navigate();
                        return;
                    }

                    // reverse
                    if (RetrieveNavigateLeft(index, false)) {
                        Navigate();
                        return;

                    }

                    Navigate();
                }

                return;
            }
            else if (direction == GamepadDirection.LEFT || direction == GamepadDirection.DOWN)
            {
                if (IsCurrentNavigationValid(value) == false)
                    return;

                // Backward D-pad input goes to the previous tab, wrapping to the last, and aims at
                // the entry before its stored index; a stored index of 0 wraps to the tab's last
                // helper.
                if (value == 0) {
                    var nextTab = index - 1;
                    if (nextTab < 0)
                        nextTab = gamepadHelperCollection.Count - 1;
                    var nextIndex = gamepadHelperCollection[nextTab].GetIndex() - 1;
                    if (nextIndex < 0)
                        nextIndex = gamepadHelperCollection[nextTab].GetHelperCount() - 1;

                    foreach (var nextTabGamepadHelper in gamepadHelperCollection[nextTab].GetHelpers()) {
                        nextTabGamepadHelper.Reset();
                    }

                    if (nextIndex >= 0 && nextIndex < gamepadHelperCollection[nextTab].GetHelperCount()) {
                        gamepadHelpers[currentIndex].ResetHighlight();
                        secondaryGamepadHelpers[currentIndex].ResetHighlight();

                        index = nextTab;
                        currentTab = index;

                        gamepadHelperCollection[index].OnNavigation(nextTab, nextIndex);

                        Navigate();

                        return;
                    }
                }

                // Same search as the forward case, but trying backward first.
                if (!IsCurrentNavigationValidFor(gamepadHelpers[currentIndex])) {
                    gamepadHelpers[currentIndex].ResetHighlight();
                    secondaryGamepadHelpers[currentIndex].ResetHighlight();

                    if (RetrieveNavigateLeft(index, true)) {
                        Navigate();
                        return;
                    }

                    // reverse
                    if (RetrieveNavigateRight(index, true)) {
                        Navigate();
                        return;
                    }

                    Navigate();
                } else {
                     if (RetrieveNavigateLeft(index, false)) {
                        Navigate();
                        return;
                    }

                    // reverse
                    if (RetrieveNavigateRight(index, false)) {
                        Navigate();
                        return;
                    }

                    Navigate();
                }

                return;
            }


            return;
        }

        // Manual navigation. GetCurrentDirection yields UP and DOWN only for D-pad input, so stick
        // presses arrive here as RIGHT or LEFT.
        switch (direction)
        {
            // Searches later tabs for one whose stored index equals currentIndex and moves to that
            // index there. Past the last tab it falls back to the start tab only if the helper
            // just before currentIndex is not a passed-over button and shares the current helper's
            // IsHorizontal; it then steps forward. Example: at 2 of 5 it tries 3, then 4 if 3 is
            // passed over.
            case GamepadDirection.RIGHT:
                if (isHorizontal) {
                    for (int i = index; true; i += 1)
                    {
                        // Skips the start tab and every later tab whose stored index differs from
                        // currentIndex.
                        if (i == index || (i < gamepadHelperCollection.Count && currentIndex != gamepadHelperCollection[i].GetIndex()))
                            continue;

                        if (i >= gamepadHelperCollection.Count)
                        {
                            bool validTab = false;
                            int jDash;
                            // The last helper of the start tab has nothing after it, so the input
                            // is dropped.
                            if ((currentIndex + 1) >= gamepadHelperCollection[index].GetHelperCount()) {
                                if (currentIndex >= gamepadHelperCollection[index].GetHelperCount() - 1)
                                    return;
                                jDash = gamepadHelperCollection[index].GetHelperCount() - 2;
                            }
                            else
                                jDash = currentIndex - 1;

                            for (int j = jDash; true; j += 1)
                            {
                                if (j < 0 || j >= gamepadHelperCollection[index].GetHelperCount() || j == currentIndex)
                                    break;

                                if (gamepadHelperCollection[index].GetHelpers()[j].IsButton() &&
                                   gamepadHelperCollection[index].GetHelpers()[j].IsInteractable() == false && ignoreNonInteractableButtons)
                                    continue;

                                if (gamepadHelpers[currentIndex].IsHorizontal() == gamepadHelpers[j].IsHorizontal()) {
                                    i = index;
                                    validTab = true;
                                    break;
                                }
                            }

                            if (!validTab)
                                break;
                        }

                        // In another tab the same index is used, or 0 if that tab is shorter; in
                        // the start tab iter advances one per pass, for at most currentIndex
                        // passes.
                        var iter = currentIndex;
                        for (int j = 0; true; j += 1)
                        {
                            if (j >= gamepadHelperCollection[i].GetHelperCount() || j == currentIndex)
                                break;

                            if (i != index && iter >= gamepadHelperCollection[i].GetHelperCount())
                                iter = 0;
                            else if (i == index)
                                iter += 1;

                            if (iter >= gamepadHelperCollection[i].GetHelperCount())
                                break;

                            if (gamepadHelperCollection[i].GetHelpers()[iter].IsButton() &&
                               gamepadHelperCollection[i].GetHelpers()[iter].IsInteractable() == false && ignoreNonInteractableButtons)
                                continue;

                            gamepadHelpers[currentIndex].ResetHighlight();
                            secondaryGamepadHelpers[currentIndex].ResetHighlight();

                            currentTab = i;
                            currentIndex = iter;

                            gamepadHelperCollection[i].OnNavigation(gamepadHelperCollection[i].GetIndex(), iter);
                            Navigate();

                            return;
                        }

                        // A search in the start tab that found nothing ends here.
                        if (i == index)
                            break;
                    }
                }
                
                break;
            // Vertical counterpart of RIGHT, comparing IsVertical.
            case GamepadDirection.UP:
                if (isVertical) {
                    for (int i = index; true; i += 1)
                    {
                        if (i == index || (i < gamepadHelperCollection.Count && currentIndex != gamepadHelperCollection[i].GetIndex()))
                            continue;

                        if (i >= gamepadHelperCollection.Count)
                        {
                            bool validTab = false;
                            int jDash;
                            if ((currentIndex + 1) >= gamepadHelperCollection[index].GetHelperCount()) {
                                if (currentIndex >= gamepadHelperCollection[index].GetHelperCount() - 1)
                                    return;
                                jDash = gamepadHelperCollection[index].GetHelperCount() - 2;
                            }
                            else
                                jDash = currentIndex - 1;

                            for (int j = jDash; true; j += 1)
                            {
                                if (j < 0 || j >= gamepadHelperCollection[index].GetHelperCount() || j == currentIndex)
                                    break;

                                if (gamepadHelperCollection[index].GetHelpers()[j].IsButton() &&
                                   gamepadHelperCollection[index].GetHelpers()[j].IsInteractable() == false && ignoreNonInteractableButtons)
                                    continue;

                                if (gamepadHelpers[currentIndex].IsVertical() == gamepadHelpers[j].IsVertical()) {
                                    i = index;
                                    validTab = true;
                                    break;
                                }
                            }

                            if (!validTab)
                                break;
                        }

                        var iter = currentIndex;
                        for (int j = 0; true; j += 1)
                        {
                            if (j >= gamepadHelperCollection[i].GetHelperCount() || j == currentIndex)
                                break;

                            if (i != index && iter >= gamepadHelperCollection[i].GetHelperCount())
                                iter = 0;
                            else if (i == index)
                                iter += 1;

                            if (iter >= gamepadHelperCollection[i].GetHelperCount())
                                break;

                            if (gamepadHelperCollection[i].GetHelpers()[iter].IsButton() &&
                               gamepadHelperCollection[i].GetHelpers()[iter].IsInteractable() == false && ignoreNonInteractableButtons)
                                continue;

                            gamepadHelpers[currentIndex].ResetHighlight();
                            secondaryGamepadHelpers[currentIndex].ResetHighlight();
                            
                            currentTab = i;
                            currentIndex = iter;

                            gamepadHelperCollection[i].OnNavigation(gamepadHelperCollection[i].GetIndex(), iter);
                            Navigate();
                            return;
                        }

                        // A search in the start tab that found nothing ends here.
                        if (i == index)
                            break;
                    }
                }

                break;
            // Searches earlier tabs for one whose stored index equals currentIndex. Past the first
            // tab it falls back to the start tab when a helper after the current one (for index 0,
            // any from the last down to 1) shares its IsVertical, then steps backward. Example: at
            // 3 it tries 2, 1, 0, passing over non-interactable buttons when the flag is set.
            case GamepadDirection.DOWN:
                if (isVertical) {
                    for (int i = index; true; i -= 1)
                    {
                        if (i == index || (i >= 0 && currentIndex != gamepadHelperCollection[i].GetIndex()))
                            continue;

                        if (i < 0) {
                            bool validTab = false;
                            int jDash;
                            // For index 0 this return fires only when the start tab has at most
                            // one helper.
                            if ((currentIndex - 1) < 0) {
                                if (currentIndex >= gamepadHelperCollection[index].GetHelperCount() - 1)
                                    return;
                                jDash = gamepadHelperCollection[index].GetHelperCount() - 1;
                            }
                            else
                                jDash = currentIndex + 1;

                            for (int j = jDash; true; j -= 1)
                            {
                                if (j < 0 || j >= gamepadHelperCollection[index].GetHelperCount() || j == currentIndex)
                                    break;

                                if (gamepadHelperCollection[index].GetHelpers()[j].IsButton() &&
                                   gamepadHelperCollection[index].GetHelpers()[j].IsInteractable() == false && ignoreNonInteractableButtons)
                                    continue;

                                if (gamepadHelpers[currentIndex].IsVertical() == gamepadHelpers[j].IsVertical()) {
                                    i = index;
                                    validTab = true;
                                    break;
                                }
                            }

                            if (!validTab)
                                break;
                        }

                        var iter = currentIndex;
                        for (int j = 0; true; j -= 1)
                        {
                            if (j >= gamepadHelperCollection[i].GetHelperCount() || j == currentIndex)
                                break;

                            if (i != index && iter < 0)
                                iter = gamepadHelperCollection[i].GetHelperCount() - 1;
                            else if (i == index)
                                iter -= 1;

                            if (iter < 0)
                                break;

                            if (gamepadHelperCollection[i].GetHelpers()[iter].IsButton() &&
                               gamepadHelperCollection[i].GetHelpers()[iter].IsInteractable() == false && ignoreNonInteractableButtons)
                                continue;

                            gamepadHelpers[currentIndex].ResetHighlight();
                            secondaryGamepadHelpers[currentIndex].ResetHighlight();
                            
                            currentTab = i;
                            currentIndex = iter;

                            gamepadHelperCollection[i].OnNavigation(gamepadHelperCollection[i].GetIndex(), iter);
                            Navigate();
                            return;
                        }

                        // A search in the start tab that found nothing ends here.
                        if (i == index)
                            break;
                    }
                }

                break;
            // Horizontal counterpart of DOWN, comparing IsHorizontal.
            case GamepadDirection.LEFT:
                if (isHorizontal) {
                    for (int i = index; true; i -= 1)
                    {
                        if (i == index || (i >= 0 && currentIndex != gamepadHelperCollection[i].GetIndex()))
                            continue;

                        if (i < 0)
                        {
                            bool validTab = false;
                            int jDash;
                            if ((currentIndex - 1) < 0) {
                                if (currentIndex >= gamepadHelperCollection[index].GetHelperCount() - 1)
                                    return;
                                jDash = gamepadHelperCollection[index].GetHelperCount() - 1;
                            }
                            else
                                jDash = currentIndex + 1;

                            for (int j = jDash; true; j -= 1)
                            {
                                if (j < 0 || j >= gamepadHelperCollection[index].GetHelperCount() || j == currentIndex)
                                    break;

                                if (gamepadHelperCollection[index].GetHelpers()[j].IsButton() &&
                                   gamepadHelperCollection[index].GetHelpers()[j].IsInteractable() == false && ignoreNonInteractableButtons)
                                    continue;

                                if (gamepadHelpers[currentIndex].IsHorizontal() == gamepadHelpers[j].IsHorizontal()) {
                                    i = index;
                                    validTab = true;
                                    break;
                                }
                            }

                            if (!validTab)
                                break;
                        }

                        var iter = currentIndex;
                        for (int j = 0; true; j -= 1)
                        {
                            if (j >= gamepadHelperCollection[i].GetHelperCount() || j == currentIndex)
                                break;

                            if (i != index && iter < 0)
                                iter = gamepadHelperCollection[i].GetHelperCount() - 1;
                            else if (i == index)
                                iter -= 1;

                            if (iter < 0)
                                break;

                            if (gamepadHelperCollection[i].GetHelpers()[iter].IsButton() &&
                               gamepadHelperCollection[i].GetHelpers()[iter].IsInteractable() == false && ignoreNonInteractableButtons)
                                continue;

                            gamepadHelpers[currentIndex].ResetHighlight();
                            secondaryGamepadHelpers[currentIndex].ResetHighlight();
                            
                            currentTab = i;
                            currentIndex = iter;

                            gamepadHelperCollection[i].OnNavigation(gamepadHelperCollection[i].GetIndex(), iter);

                            Navigate();
                            return;
                        }

                        // A search in the start tab that found nothing ends here.
                        if (i == index)
                            break;
                    }
                }

                break;
        }

        // Reached when no case moved the selection, including directions whose axis flag is off;
        // highlights the current helper again.
        Navigate();
    }
    
    /// <summary>
    /// Moves to the nearest shown helper after (Right) or before (Left) currentIndex in the tab; with
    /// skipNonInteractable, buttons that can't be pressed are passed over. False when none is found.
    /// </summary>
    private bool RetrieveNavigateRight(int tab, bool skipNonInteractable) => RetrieveNavigate(tab, skipNonInteractable, 1);

    private bool RetrieveNavigateLeft(int tab, bool skipNonInteractable) => RetrieveNavigate(tab, skipNonInteractable, -1);

    /// <summary>
    /// Helpers come from the tab's collection rather than gamepadHelpers, and only currentIndex
    /// changes, not currentTab. Example: at 4 stepping back, with 3 inactive and 2 active, it lands
    /// on 2 and notifies the tab with (tab, 2).
    /// </summary>
    private bool RetrieveNavigate(int tab, bool skipNonInteractable, int step) {
        var helpers = gamepadHelperCollection[tab].GetHelpers();
        for (var i = currentIndex + step; i >= 0 && i < helpers.Count; i += step) {
            if (!helpers[i].gameObject.activeInHierarchy || (skipNonInteractable && helpers[i].IsButton() && !helpers[i].IsInteractable()))
                continue;
            currentIndex = i;
            gamepadHelperCollection[tab].OnNavigation(tab, i);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only for a button at the start of a row or anywhere in the first row; index 1 checks
    /// the secondary list and fails when it is empty. With columnLength 4, indices 0 to 3, 4 and 8
    /// pass while 6 fails, since row = ceil(6 / 4) = 2 gives boundaries 4 and 8.
    /// </summary>
    private bool IsCurrentNavigationValid(int index) {
        var currentHelpers = gamepadHelpers;
        if (index == 1) {
            if (secondaryGamepadHelpers.Count > 0)
                currentHelpers = secondaryGamepadHelpers;
            else
                return false;
        }

        var helper = currentHelpers[currentIndex];

        if (helper.IsButton()) {
            for (int i = 0; i < columnLength; i++) {
                if (currentIndex == i) {
                    return true;
                }
            }

            // prevInterval works out to (row - 1) × columnLength.
            var row = Mathf.CeilToInt((Convert.ToSingle(currentIndex) / Convert.ToSingle(columnLength)));
            int prevInterval = (Convert.ToInt32(row) * columnLength) - (columnLength - 1) - 1;
            if (currentIndex == prevInterval) {
                return true;
            }

            int nextInterval = Convert.ToInt32(row) * columnLength;
            if (currentIndex == nextInterval) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Treats the helper's id as a position in the active list (secondary if non-empty) and returns
    /// whether the entry there is interactable. Helpers that are not buttons, and ids outside the
    /// list, give false. Example: id 2 reads the third entry.
    /// </summary>
    private bool IsCurrentNavigationValidFor(GamepadHelper helper)
    {
        var currentHelpers = gamepadHelpers;
        if (secondaryGamepadHelpers.Count > 0)
            currentHelpers = secondaryGamepadHelpers;

        if (helper.IsButton())
        {
            int id = helper.GetId();

            var endVal = 0;
            foreach(var pListHelper in currentHelpers) {
                if (id == endVal) {
                    if (pListHelper.IsInteractable())
                        return true;
                    break;
                }
                endVal += 1;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Walks outward from currentIndex within its grid row, calling TurnHighlight(true) and
    /// OnSelect on neighbours the row bounds admit and passing over non-interactable buttons when
    /// ignoreNonInteractableButtons is set. With columnLength 4 and currentIndex 6, row is 4,
    /// prevInterval 0 and nextInterval 8. JoystickHelpers are also aligned along the single locked
    /// axis.
    /// </summary>
    private void AutomaticNavToNextIndex(List<GamepadHelper> currentHelpers, bool increase)
    {
        // Backward branch: the first loop walks down from currentIndex toward prevInterval, the
        // second walks up and is bounded by row.
        if (!increase) {
            int interval = currentIndex / columnLength;
            int row = interval * columnLength;
            int prevInterval = row - columnLength;

            int i = currentIndex;
            foreach(var iColumnHelper in currentHelpers) {
                if (currentHelpers[i].IsButton() && currentHelpers[i].IsInteractable() == false && ignoreNonInteractableButtons) {
                    i--;
                    continue;
                }

                if (prevInterval <= i && i != currentIndex)
                {
                    currentHelpers[i].TurnHighlight(true);

                    currentHelpers[i].OnSelect(null);

                    if (isVertical && !isHorizontal && currentHelpers[i] is JoystickHelper) {
                        var helper = currentHelpers[i] as JoystickHelper;
                        helper.UpdateVertical();
                    } else if (isHorizontal && !isVertical && currentHelpers[i] is JoystickHelper) {
                        var helper = currentHelpers[i] as JoystickHelper;
                        helper.UpdateHorizontal();
                    }
                } else if (prevInterval > i || row <= i)
                    break;

                i--;
            }

            i = currentIndex;
            foreach(var jColumnHelper in currentHelpers)
            {
                if (currentHelpers[i].IsButton() && currentHelpers[i].IsInteractable() == false && ignoreNonInteractableButtons) {
                    i++;
                    continue;
                }

                if (i <= row && i != currentIndex)
                {
                    currentHelpers[i].TurnHighlight(true);

                    currentHelpers[i].OnSelect(null);
                    
                    if (isVertical && !isHorizontal && currentHelpers[i] is JoystickHelper) {
                        var helper = currentHelpers[i] as JoystickHelper;
                        helper.UpdateVertical();
                    } else if (isHorizontal && !isVertical && currentHelpers[i] is JoystickHelper) {
                        var helper = currentHelpers[i] as JoystickHelper;
                        helper.UpdateHorizontal();
                    }
                } else if (i <= row || i == i / columnLength * columnLength + columnLength) {
                    break;
                }

                i++;
            }
        } else
        {
            // Forward branch: both loops are bounded by row and nextInterval, the first walking up
            // and the second walking down.
            int interval = currentIndex / columnLength;
            int row = interval * columnLength;
            int nextInterval = row + columnLength;

            int i = currentIndex;
            for(int j = currentIndex; true; j += 1) {
                if (j >= currentHelpers.Count || i == i / columnLength * columnLength + columnLength)
                    break;

                if (currentHelpers[i].IsButton() && currentHelpers[i].IsInteractable() == false && ignoreNonInteractableButtons) {
                    i++;
                    continue;
                }

                if (i <= row || nextInterval <= i) {
                    break;
                }

                if (i != currentIndex) {
                    currentHelpers[i].TurnHighlight(true);

                    currentHelpers[i].OnSelect(null);

                    if (isVertical && !isHorizontal && currentHelpers[i] is JoystickHelper) {
                        var helper = currentHelpers[i] as JoystickHelper;
                        helper.UpdateVertical();
                    } else if (isHorizontal && !isVertical && currentHelpers[i] is JoystickHelper) {
                        var helper = currentHelpers[i] as JoystickHelper;
                        helper.UpdateHorizontal();
                    }
                }

                i++;
            }

            i = currentIndex;
            for(int j = currentIndex; true; j -= 1) {
                if (i <= row)
                    break;

                if (currentHelpers[i].IsButton() && currentHelpers[i].IsInteractable() == false && ignoreNonInteractableButtons) {
                    i--;
                    continue;
                }

                if (i <= row || nextInterval <= i) {
                    break;
                }

                if (i != currentIndex) {
                    currentHelpers[i].TurnHighlight(true);

                    currentHelpers[i].OnSelect(null);

                    if (isVertical && !isHorizontal && currentHelpers[i] is JoystickHelper) {
                        var helper = currentHelpers[i] as JoystickHelper;
                        helper.UpdateVertical();
                    } else if (isHorizontal && !isVertical && currentHelpers[i] is JoystickHelper) {
                        var helper = currentHelpers[i] as JoystickHelper;
                        helper.UpdateHorizontal();
                    }
                }

                i--;
            }
        }
    }

    /// <summary>
    /// Steps currentDropTab to the next usable drop target, usable meaning not both inactive in the
    /// hierarchy and marked ignore. With a single axis it moves forward to the first usable index
    /// after currentDropTab and resets its highlight, leaving it unchanged when none is found.
    /// Example: at 1, with 2 unusable and 3 usable, it lands on 3.
    /// </summary>
    private void DetermineNextDropPosition()
    {
        if (isVertical && isHorizontal) {
            var currentEndIndex = 0;
            // The last end helper sharing the snap view of endPointHelpers[currentIndex] wins.
            for(int k = 0; k < endPointHelpers.Count; k++) {
                var endHelper = endPointHelpers[k];
                if (endHelper.GetSnapView() == endPointHelpers[currentIndex].GetSnapView()) {
                    currentEndIndex = k;
                }
            }

            int interval = currentEndIndex / columnLength;
            int row = interval * columnLength;
            int prevInterval = row - columnLength;

            // With both axes set, the grid walk updates currentDropTab at each usable index it
            // passes, so the last one visited is kept.
            int i = currentEndIndex;
            for (int j = currentEndIndex; true; j -= 1) {
                if (currentDropTab >= endPointHelpers.Count)
                    break;

                if (endPointHelpers[i].gameObject.activeInHierarchy == false && endPointHelpers[i].ignore) {
                    i--;
                    continue;
                }

                if (prevInterval <= i && !(endPointHelpers[i].gameObject.activeInHierarchy == false && endPointHelpers[i].ignore)) {
                    currentDropTab = i;
                    endPointHelpers[i].ResetHighlight();
                } else if (prevInterval > i || row <= i || currentEndIndex == i || i < 0) {
                    break;
                }

                i--;
            }

            i = currentEndIndex;
            for (int j = currentEndIndex; true; j += 1) {
                if (currentDropTab >= endPointHelpers.Count)
                    break;

                if (endPointHelpers[i].gameObject.activeInHierarchy == false && endPointHelpers[i].ignore) {
                    i++;
                    continue;
                }

                if (i <= row && !(endPointHelpers[i].gameObject.activeInHierarchy == false && endPointHelpers[i].ignore)) {
                    currentDropTab = i;
                    endPointHelpers[i].ResetHighlight();
                } else if (i <= row || (i == i / columnLength * columnLength + columnLength)  || currentEndIndex == i) {
                    break;
                }

                i++;
            }
        } else if (isHorizontal) {
            for (int i = currentDropTab + 1; i < endPointHelpers.Count; i++) {
                if (endPointHelpers[i].gameObject.activeInHierarchy == false && endPointHelpers[i].ignore)
                    continue;

                currentDropTab = i;
                endPointHelpers[currentDropTab].ResetHighlight();
                break;
            }
        } else if (isVertical) {
            for (int i = currentDropTab + 1; i < endPointHelpers.Count; i++) {
                if (endPointHelpers[i].gameObject.activeInHierarchy == false && endPointHelpers[i].ignore)
                    continue;

                currentDropTab = i;
                endPointHelpers[currentDropTab].ResetHighlight();
                break;
            }
        }
    }

    /// <summary>
    /// Turns off every helper except index, turning its slider on, and makes index current; tab -1
    /// keeps currentTab.
    /// </summary>
    public void SwitchModes(int tab = -1, int index = 0)
    {
        TurnOffAllExceptIndex(index);
        currentIndex = index;
        if (tab >= 0)
            currentTab = tab;
    }

    /// <summary>
    /// D-pad vectors map exactly to LEFT, UP and DOWN; everything else defaults to RIGHT unless x
    /// or y is negative. A stick at (0, 0.8) is therefore RIGHT and (0, -0.8) LEFT, so stick input
    /// never yields UP or DOWN.
    /// </summary>
    private GamepadDirection GetCurrentDirection(Vector2 value, bool dpad)
    {
        GamepadDirection direction = GamepadDirection.RIGHT;
        if (dpad && value == Vector2.left) {
            direction = GamepadDirection.LEFT;
        } else if (dpad && value == Vector2.up) {
            direction = GamepadDirection.UP;
        } else if (dpad && value == Vector2.down) {
            direction = GamepadDirection.DOWN;
        } else if (value.x < 0 || value.y < 0) {
            direction = GamepadDirection.LEFT;
        }
        return direction;
    }

    /// <summary>
    /// Refreshes drop targets and the current joystick helper: in pick-up mode it advances to the
    /// next drop position, wrapping to 0; otherwise it targets currentSelectIndex. Only the chosen
    /// end helper's trigger stays on, and the right joystick helper points at its snap view.
    /// </summary>
    private void TurnOn(int index) {
        if (selectAndDropTask) {
            if (autoSelectLeft) {
                DetermineNextDropPosition();
                if (currentDropTab >= endPointHelpers.Count) {
                    currentDropTab = 0;
                }

                for(int i = 0; i < endPointHelpers.Count; i++) {
                    var endHelper = endPointHelpers[i];
                    endHelper.TurnTrigger(false);
                }

                if (currentDropTab >= 0 && currentDropTab < endPointHelpers.Count) {
                    rightJoystickHelpers.SetTrigger(endPointHelpers[currentDropTab].GetSnapView());

                    endPointHelpers[currentDropTab].TurnTrigger(true);
                }
            } else {
                for(int i = 0; i < endPointHelpers.Count; i++) {
                    var endHelper = endPointHelpers[i];
                    endHelper.TurnTrigger(false);
                }

                if (currentSelectIndex >= 0 && currentSelectIndex < endPointHelpers.Count) {
                    rightJoystickHelpers.SetTrigger(endPointHelpers[currentSelectIndex].GetSnapView());

                    endPointHelpers[currentSelectIndex].TurnTrigger(true);
                }
            }
        }

        if (currentIndex >= gamepadHelpers.Count) {
            currentIndex = gamepadHelpers.Count - 1;
        }

        // Pending switch flags go to the current JoystickHelper, primary first, and are then
        // cleared so they apply once.
        if (gamepadHelpers[currentIndex] is JoystickHelper) {
            var joystick = gamepadHelpers[currentIndex] as JoystickHelper;
            joystick.SetRotationTracking(didLRotationSwitch || didRRotationSwitch);
            joystick.SetRotationZoomTracking(didRRotationSwitch, didLRotationSwitch);

            didLRotationSwitch = false;
            didRRotationSwitch = false;
        } else if (secondaryGamepadHelpers.Count > 0 && secondaryGamepadHelpers[currentIndex] is JoystickHelper) {
            var joystick = secondaryGamepadHelpers[currentIndex] as JoystickHelper;
            joystick.SetRotationTracking(didLRotationSwitch || didRRotationSwitch);
            joystick.SetRotationZoomTracking(didRRotationSwitch, didLRotationSwitch);

            didLRotationSwitch = false;
            didRRotationSwitch = false;
        }

        LStickNav(new InputAction.CallbackContext());
    }

    // Called from Items
    public void TurnOffAll() {
        for(int i = 0; i < gamepadHelpers.Count; i++) {

            gamepadHelpers[i].TurnHighlight(false);

            if (gamepadHelpers[i] is JoystickHelper) {
                var joyStickHelper = gamepadHelpers[i] as JoystickHelper;
                joyStickHelper.TurnRotation(false);
                joyStickHelper.TurnThumbstick(false);
            }

            if (gamepadHelpers[i] is JoystickSliderHelper)
            {
                var joyStickHelper = gamepadHelpers[i] as JoystickSliderHelper;
                joyStickHelper.TurnSlider(false);
                joyStickHelper.TurnThumbstick(false);
            }
        }
        
        if (secondaryGamepadHelpers.Count > 0) {
            for(int i = 0; i < secondaryGamepadHelpers.Count; i++) {
                secondaryGamepadHelpers[i].TurnHighlight(false);

                if (secondaryGamepadHelpers[i] is JoystickHelper) {
                    var joyStickHelper = secondaryGamepadHelpers[i] as JoystickHelper;
                    joyStickHelper.TurnRotation(false);
                    joyStickHelper.TurnThumbstick(false);
                }
            }
        }
    }

    /// <summary>
    /// Like TurnOffAll but leaves index untouched and turns its slider on; index must be valid for
    /// gamepadHelpers.
    /// </summary>
    public void TurnOffAllExceptIndex(int index)
    {
        for(int i = 0; i < gamepadHelpers.Count; i++) {
            if (i == index)
                continue;

            gamepadHelpers[i].TurnHighlight(false);

            if (gamepadHelpers[i] is JoystickHelper) {
                var joyStickHelper = gamepadHelpers[i] as JoystickHelper;
                joyStickHelper.TurnRotation(false);
                joyStickHelper.TurnThumbstick(false);
            }

            if (gamepadHelpers[i] is JoystickSliderHelper)
            {
                var joyStickHelper = gamepadHelpers[i] as JoystickSliderHelper;
                joyStickHelper.TurnSlider(false);
                joyStickHelper.TurnThumbstick(false);
            }
        }

        if (gamepadHelpers[index] is JoystickSliderHelper) {
            var slider = gamepadHelpers[index] as JoystickSliderHelper;
            slider.TurnSlider(true);
        }
        
        if (secondaryGamepadHelpers.Count > 0) {
            for(int i = 0; i < secondaryGamepadHelpers.Count; i++) {
                if (i == index)
                    continue;

                secondaryGamepadHelpers[i].TurnHighlight(false);

                if (secondaryGamepadHelpers[i] is JoystickHelper) {
                    var joyStickHelper = secondaryGamepadHelpers[i] as JoystickHelper;
                    joyStickHelper.TurnRotation(false);
                    joyStickHelper.TurnThumbstick(false);
                }
            }
        }
    }

    /// <summary>
    /// Collects GameObjects of active helpers: sliders by IsSliderActive and toggles by the
    /// ToggleHelper IsActive check, with no fallback to the general check; other primaries and all
    /// secondaries by IsActive.
    /// </summary>
    public GameObject[] GetHighlights()
    {
        var objects = new List<GameObject>();
        for(int i = 0; i < gamepadHelpers.Count; i++) {
            var helper = gamepadHelpers[i];
            if (helper is JoystickSliderHelper) {
                var sliderHelper = helper as JoystickSliderHelper;
                if (sliderHelper.IsSliderActive())
                {
                    objects.Add(helper.gameObject);
                }
                    continue;
            }

            if (helper is ToggleHelper) {
                var toggleHelper = helper as ToggleHelper;
                if (toggleHelper.IsActive())
                {
                    objects.Add(helper.gameObject);
                }
                continue;
            }

            if (helper.IsActive())
            {
                objects.Add(helper.gameObject);
            }
        }

        if (secondaryGamepadHelpers.Count > 0) {
            for(int i = 0; i < secondaryGamepadHelpers.Count; i++) {
                var helper = secondaryGamepadHelpers[i];
                if (helper.IsActive()) {
                    objects.Add(helper.gameObject);
                }
            }
        }

        return objects.ToArray();
    }

    /// <summary>
    /// Forwards the flag to every helper in both lists.
    /// </summary>
    public void ToggleHighlight(bool off)
    {
        for(int i = 0; i < gamepadHelpers.Count; i++) {
            gamepadHelpers[i].ToggleHighlight(off);
        }

        if (secondaryGamepadHelpers.Count > 0) {
            for(int i = 0; i < secondaryGamepadHelpers.Count; i++) {
                secondaryGamepadHelpers[i].ToggleHighlight(off);
            }
        }
    }

    /// <summary>
    /// Each list is bounds-checked on its own, so an index valid for only one list still reaches
    /// that list.
    /// </summary>
    public void ToggleHighlight(bool off, int index)
    {
        if (index >= 0 && index < gamepadHelpers.Count) {
            gamepadHelpers[index].ToggleHighlight(off);
        }

        if (secondaryGamepadHelpers.Count > 0) {
            if (index >= 0 && index < secondaryGamepadHelpers.Count) {
                secondaryGamepadHelpers[index].ToggleHighlight(off);
            }
        }
    }

    public void ResetHighlights()
    {
        for(int i = 0; i < gamepadHelpers.Count; i++) {
            gamepadHelpers[i].ResetHighlight();
        }

        if (secondaryGamepadHelpers.Count > 0) {
            for(int i = 0; i < secondaryGamepadHelpers.Count; i++) {
                secondaryGamepadHelpers[i].ResetHighlight();
            }
        }
    }

    /// <summary>
    /// Shape of the select-and-drop callbacks: its three methods match the select, drop and
    /// disconnect parameters of SetSelectAndDropActions, so they can be passed as method groups.
    /// </summary>
    public interface IGamepadTaskSelectAndDrop {
        // Gamepad selected item
        void OnGamepadSelect( GameObject drop, int selectIndex, int dropIndex);

        // Gamepad dropped item
        void OnGamepadDrop(bool validDrop);

        // Gamepad disconnected
        void OnGamepadDisconnect();
    }

    /// <summary>
    /// Matches SetGamepadActions: OnGamepadConnected, OnGamepadDisconnect and OnGamepadSelect fit
    /// its connect, disconnect and select parameters.
    /// </summary>
    public interface IGamepadTask {
        // Gamepad connected
        void OnGamepadConnected();

        // Gampad selected item
        void OnGamepadSelect(int index, GamepadHelper item);

        // Gamepad disconnected
        void OnGamepadDisconnect();
    }
}
