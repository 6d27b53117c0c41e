/*
 * Runs the game's input manager on Unity's Input System. It indexes each action map of the
 * PlayerInput asset by name, answers pressed, down and up queries for enum-named actions, and
 * tracks whether the gamepad or the keyboard and mouse is in use. Each frame, Update watches
 * gamepad connections and the device of triggered actions, flips the scheme through
 * SetGamepadBeingUsed, runs the gamepad back action and hides the cursor after a delay. UI panels
 * push back actions and popup return targets onto two lists used as stacks, and the navigation
 * helpers wire explicit Selectable links for pad movement. The preferred scheme, sensitivity and
 * keybind overrides live in PlayerPrefs, and Steam callbacks report the overlay and the floating
 * keyboard. Awake must build the action index before OnEnable attaches menu handlers through it,
 * and Start then applies stored binding overrides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class InputManager : Singleton<InputManager>
{
    /// <summary>
    /// PlayerPrefs key of the controller sensitivity, written by SetSensitivity and read back by
    /// GetSensitivityFromPrefs.
    /// </summary>
    private const string CONTROLLER_SENSITIVITY_SCHEME_KEY = "controller sensitivity scheme";

    /// <summary>
    /// PlayerPrefs key holding the preferred scheme as the int of EInputScheme: 0 for
    /// Keyboard_Mouse, 1 for Gamepad.
    /// </summary>
    public const string CONTROLS_SCHEME_KEY = "controls scheme";

    /// <summary>
    /// PlayerPrefs flag where 1 stops the controller question from being asked; 0 or no value lets
    /// it be asked.
    /// </summary>
    public const string DONT_ASK_CONTROLLER_KEY = "dont ask again controller";

    [SeparatorAttribute("Input and Default", true)]
    [SerializeField]
    public PlayerInput playerInput;

    [SerializeField]
    private InputManager.EInputScheme defaultInputScheme;

    [SerializeField]
    private InputManager.EInputMapping defaultMapping;

    [SeparatorAttribute("Input Action References", true)]
    public List<InputActionReference> menuMapActionReferences;

    /// <summary>
    /// Each reference here gets its saved binding overrides applied in Start, and
    /// GetActionReferenceByName searches it.
    /// </summary>
    public List<InputActionReference> allActionReferences;

    public InputActionReference muteActionReference;

    public InputActionReference deafenActionReference;

    public InputActionReference pttActionReference;

    [SeparatorAttribute("Debugs", true)]
    [Header("Control Scheme Debug")]
    [SerializeField]
    private bool controlSchemeSwitch;

    [SerializeField]
    private bool forceGamepadControl;

    [SerializeField]
    private bool simulateSteamOverlay;

    [Header("Controller Speed Debug")]
    [SerializeField]
    private bool debugSpeed;

    [SerializeField]
    private float debugSpeedValue;

    [SerializeField]
    private bool keybindPressDebug;

    [SerializeField]
    private bool keybindUpDebug;

    [SerializeField]
    private bool keybindDownDebug;

    [Header("TouchScreen")]
    [SerializeField]
    private bool debugTouch;

    private static bool debugTouchStatic;

    private bool wasPointerBehaviourChanged;

    [SeparatorAttribute("Back Actions", true)]
    [SerializeField]
    private List<InputManager.GamepadUIBackAction> backActions;

    /// <summary>
    /// Run by InvokeSubmitAction and cleared on each scene change.
    /// </summary>
    private Action submitAction;

    /// <summary>
    /// Clicked by InvokeBackAction only when no back action is stacked.
    /// </summary>
    private Button uiBackButton;

    [SerializeField]
    private List<GameObject> lastObjectBeforePopup;

    /// <summary>
    /// Last non-null selection of the EventSystem, refreshed at the end of Update and restored when
    /// the gamepad takes over.
    /// </summary>
    private GameObject lastSelectedObject;

    private float timeWithoutNavigation;

    [SeparatorAttribute("Colors", true)]
    [Header("Selected Colors")]
    public Color selectedBorderColor;

    public Color selectedFillColor;

    [Header("Light Bar Colors")]
    public Color defaultColor;

    /// <summary>
    /// Colour last set by either SetLightBarColor overload or by the delayed coroutine.
    /// </summary>
    public Color currentColor;

    private bool wasColorChanged;

    /// <summary>
    /// Index built by RebuildInputMap, from mapping to action name to InputAction. A mapping whose
    /// action map is missing from the asset has no entry.
    /// </summary>
    private Dictionary<InputManager.EInputMapping, Dictionary<string, InputAction>> inputMapping;

    /// <summary>
    /// Last mapping passed to SwitchInputMapping. DoesActionExist uses it when it is asked with
    /// None.
    /// </summary>
    private InputManager.EInputMapping currentMapping;

    /// <summary>
    /// After Awake this follows gamepadBeingUsed: Gamepad while the pad is used, Keyboard_Mouse
    /// otherwise.
    /// </summary>
    private InputManager.EInputScheme currentScheme;

    private PlayerControls playerControls;

    /// <summary>
    /// True while the gamepad is the scheme in use. It changes only through SetGamepadBeingUsed, so
    /// the display, cursor and listeners follow it.
    /// </summary>
    private bool gamepadBeingUsed;

    /// <summary>
    /// Result of IsGamepadConnected at the last check. Update compares against it so it acts only
    /// on a connect or a disconnect.
    /// </summary>
    private bool gamepadDetected;

    /// <summary>
    /// Set by AskUserForControllerPreferred, so the question appears at most once while the game
    /// runs.
    /// </summary>
    private bool askedForControllerPreferred;

    /// <summary>
    /// True from opening the question until either answer callback runs.
    /// </summary>
    private bool controllerPreferredPanelOpen;

    private bool isKeyboardDisplayed;

    /// <summary>
    /// Seconds left, counted down in unscaled time by Update after the Steam floating keyboard
    /// closes.
    /// </summary>
    private float keyboardDismissCooldown;

    /// <summary>
    /// Controller sensitivity, kept between 0 and maxSensitivity by SetSensitivity.
    /// </summary>
    private float currentSensitivity;

    private float defaultSensitivityValue;

    private float defaultSensitivity;

    private float maxSensitivity;

    private bool startLeaveCooldown;

    private float maxLeaveCooldown;

    private float leaveCooldown;

    /// <summary>
    /// Latched true by Update when any action triggers, and by several menu handlers. Only
    /// SetActionPressed or a scene change clears it.
    /// </summary>
    private bool actionPressed;

    private bool cursorSpawned;

    private bool cursorTimerStarted;

    /// <summary>
    /// True from the cursor timeout until the mouse scheme returns.
    /// </summary>
    private bool hideCursor;

    /// <summary>
    /// Seconds of gamepad use before the cursor hides; the constructor sets it to 3.
    /// </summary>
    private float cursorCooldown;

    /// <summary>
    /// Unscaled seconds since SetCursorTimer last reset it.
    /// </summary>
    private float cursorTimer;

    private Vector3 lastPosition;

    /// <summary>
    /// Set by the Steam overlay callback.
    /// </summary>
    private bool isInSteamOverlay;

    public bool IsInSteamOverlay
    {
        get
        {
            return isInSteamOverlay || simulateSteamOverlay;
        }
    }

    /// <summary>
    /// Raised by SetGamepadBeingUsed with the new value, and only when that value changes.
    /// </summary>
    public event Action<bool> OnGamepadBeingUsedChanged
    {
        add
        {
            onGamepadBeingUsedChanged += value;
        }
        remove
        {
            onGamepadBeingUsedChanged -= value;
        }
    }

    private Action<bool> onGamepadBeingUsedChanged;

    /// <summary>
    /// Created in Start only when Steam is initialized, and held in fields so the callback objects
    /// live as long as this manager.
    /// </summary>
    private Callback<GameOverlayActivated_t> onGameOverlayCallback;

    private Callback<FloatingGamepadTextInputDismissed_t> onFloatingGamepadTextInputDismissedCallback;

    /// <summary>
    /// The running delayed-colour coroutine, or null. StopSetLightBarColorCoroutine stops it and
    /// forgets it.
    /// </summary>
    private Coroutine setLightBarColorCoroutine;

    public bool CursorSpawned()
    {
        return cursorSpawned;
    }

    public void SetCursorSpawned(bool spawned)
    {
        cursorSpawned = spawned;
    }

    public bool WasCursorHidden()
    {
        return hideCursor;
    }

    public void SetUiBackButton(Button button)
    {
        uiBackButton = button;
    }

    public void SetUiSubmitAction(Action action)
    {
        submitAction = action;
    }

    public Button GetUiBackButton()
    {
        return uiBackButton;
    }

    public List<InputManager.GamepadUIBackAction> GetBackActions()
    {
        return backActions;
    }

    public Action GetSubmitAction()
    {
        return submitAction;
    }

    public bool GetGamepadBeingUsed()
    {
        return gamepadBeingUsed;
    }

    public bool GetGamepadDetected()
    {
        return gamepadDetected;
    }

    public bool CanSwitchControlSchemes()
    {
        // Phones and consoles stay on their own controls; the debug switch turns the switching off.
        return !controlSchemeSwitch && !IsMobileOrConsole();
    }

    public bool IsConsole()
    {
        return Application.platform == RuntimePlatform.Switch || Application.platform == RuntimePlatform.PS4 || Application.platform == RuntimePlatform.PS5 || Application.platform == RuntimePlatform.XboxOne || Application.platform == RuntimePlatform.GameCoreXboxSeries;
    }

    /// <summary>
    /// Static so the static mouse and touch helpers can call it without an instance. The debug flag
    /// reaches it through debugTouchStatic.
    /// </summary>
    public static bool IsMobile()
    {
        return debugTouchStatic || Application.isMobilePlatform;
    }

    public bool IsMobileOrConsole()
    {
        return IsMobile() || IsConsole();
    }

    public bool IsOnScreenKeyboardDisplayed()
    {
        return isKeyboardDisplayed;
    }

    public bool GetAskedForControllerPreferred()
    {
        return askedForControllerPreferred;
    }

    /// <summary>
    /// Null is ignored. The same object can be pushed more than once, and each push needs its own
    /// pop.
    /// </summary>
    public void SetLastObjectBeforePopup(GameObject obj)
    {
        if (obj != null)
            lastObjectBeforePopup.Add(obj);
    }

    public List<GameObject> GetLastObjectBeforePopup()
    {
        return lastObjectBeforePopup;
    }

    public void SetLastSelectedObject(GameObject obj)
    {
        lastSelectedObject = obj;
    }

    public GameObject GetLastSelectedObject()
    {
        return lastSelectedObject;
    }

    /// <summary>
    /// Switches the whole input presentation between pad and mouse: scheme, on-screen control
    /// display, cursor timer, selection and listeners.
    /// </summary>
    public void SetGamepadBeingUsed(bool used)
    {
        // A repeated call with the same value returns here. Update calls this for every triggered
        // action, so the display switch and listeners run only on a real change.
        if (gamepadBeingUsed == used)
            return;
        gamepadBeingUsed = used;
        currentScheme = used ? EInputScheme.Gamepad : EInputScheme.Keyboard_Mouse;
        SwitchControlDisplay(used ? control.GAMEPAD : control.MOUSE);
        // Starting the timer on gamepad use hides the cursor after cursorCooldown; passing false
        // stops and resets it.
        SetCursorTimer(used);
        // Back on the mouse, the cursor shows at once. On the gamepad, the last selection is
        // restored when nothing is selected, so the pad has an object to move from.
        if (!used)
        {
            hideCursor = false;
            Cursor.visible = true;
        }
        else if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == null && lastSelectedObject != null)
            EventSystem.current.SetSelectedGameObject(lastSelectedObject);
        onGamepadBeingUsedChanged?.Invoke(used);
    }

    protected override void Awake()
    {
        base.Awake();
        // An object that is not the singleton's instance stops here with no action index built.
        // Its OnEnable lookups then find no actions to attach to.
        if (instance != this)
            return;
        // Copied before anything reads IsMobile, since the static helpers cannot see the
        // serialized field.
        debugTouchStatic = debugTouch;
        playerControls = new PlayerControls();
        backActions ??= new List<GamepadUIBackAction>();
        lastObjectBeforePopup ??= new List<GameObject>();
        currentScheme = defaultInputScheme;
        // The default is set before the prefs read because it is that read's fallback. In the
        // other order, an unsaved sensitivity would come back as 0.
        defaultSensitivity = defaultSensitivityValue;
        currentSensitivity = GetSensitivityFromPrefs();
        gamepadDetected = IsGamepadConnected();
        // OnEnable runs right after Awake and attaches handlers through this index, so the index
        // must exist here. Built any later, those handlers would find no actions and stay
        // unattached.
        RebuildInputMap();
        SwitchInputMapping(defaultMapping);
        // A gamepad found at start is taken only when the saved scheme is Gamepad, unless the
        // debug flag forces it.
        if (forceGamepadControl || (gamepadDetected && IsControllerPreferred()))
            SetGamepadBeingUsed(true);
    }

    /// <summary>
    /// Each subscription here has its exact removal in OnDisable. Adding a handler to one method
    /// without the other leaves it attached, or removes nothing.
    /// </summary>
    private void OnEnable()
    {
        SceneManager.activeSceneChanged += ActiveSceneChanged;
        // Both the menu settings action and the in-game settings action toggle the same panel.
        if (GetInputAction(EInputAction_Menus.MainSettings) is InputAction menuSettings)
            menuSettings.performed += SettingsPressed;
        if (GetInputAction(EInputAction_GameControls.Settings) is InputAction gameSettings)
            gameSettings.performed += SettingsPressed;
        // The two tab actions are looked up by string and guarded by DoesActionExist, so a missing
        // name is skipped instead of making the indexer throw.
        if (DoesActionExist("ClientSettingsTabUp", EInputMapping.Menus))
            inputMapping[EInputMapping.Menus]["ClientSettingsTabUp"].performed += ClientSettingsTabUpPressed;
        if (DoesActionExist("ClientSettingsTabDown", EInputMapping.Menus))
            inputMapping[EInputMapping.Menus]["ClientSettingsTabDown"].performed += ClientSettingsTabDownPressed;
        AddFriendsPanelListeners();
        AddCustomizationPanelListeners();
        AddBattlePassListeners();
    }

    private void OnDisable()
    {
        SceneManager.activeSceneChanged -= ActiveSceneChanged;
        if (GetInputAction(EInputAction_Menus.MainSettings) is InputAction menuSettings)
            menuSettings.performed -= SettingsPressed;
        if (GetInputAction(EInputAction_GameControls.Settings) is InputAction gameSettings)
            gameSettings.performed -= SettingsPressed;
        if (DoesActionExist("ClientSettingsTabUp", EInputMapping.Menus))
            inputMapping[EInputMapping.Menus]["ClientSettingsTabUp"].performed -= ClientSettingsTabUpPressed;
        if (DoesActionExist("ClientSettingsTabDown", EInputMapping.Menus))
            inputMapping[EInputMapping.Menus]["ClientSettingsTabDown"].performed -= ClientSettingsTabDownPressed;
        RemoveFriendsPanelListeners();
        RemoveCustomizationPanelListeners();
        RemoveBattlePassListeners();
    }

    /// <summary>
    /// Runs after every Awake, so the index and the action references are ready when stored
    /// overrides are read from PlayerPrefs.
    /// </summary>
    private void Start()
    {
        if (SteamManager.Initialized)
        {
            onGameOverlayCallback = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
            onFloatingGamepadTextInputDismissedCallback = Callback<FloatingGamepadTextInputDismissed_t>.Create(OnFloatingGamepadTextInputDismissed);
        }
        // Each binding of each reference gets its saved override.
        foreach (InputActionReference reference in allActionReferences)
            LoadBindingOverride(reference);
        // Starts the light bar colour at defaultColor.
        SetLightBarColor();
    }

    /// <summary>
    /// Stops any delayed colour coroutine before the base class teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        StopSetLightBarColorCoroutine();
        base.OnDestroy();
    }

    private void Update()
    {
        bool detected = IsGamepadConnected();
        // Only a change of connection counts. A disconnect drops back to keyboard and mouse. A
        // connect asks the question unless it was already asked this run, was declined for good,
        // or the gamepad is already preferred.
        if (detected != gamepadDetected)
        {
            gamepadDetected = detected;
            if (!detected)
                SetGamepadBeingUsed(false);
            else if (!askedForControllerPreferred && PlayerPrefs.GetInt(DONT_ASK_CONTROLLER_KEY, 0) == 0 && !IsControllerPreferred())
                AskUserForControllerPreferred(false);
        }
        // The device of the last action that went off this frame is the one in use.
        if (playerInput != null && playerInput.actions != null)
        {
            foreach (InputAction action in playerInput.actions)
            {
                // Actions that are off, did not fire this frame, or have no driving control are
                // skipped.
                if (!action.enabled || !(action.WasPressedThisFrame() || action.triggered) || action.activeControl == null)
                    continue;
                actionPressed = true;
                // When several actions fire in one frame, the device of the last one in the
                // asset's order decides the scheme.
                if (forceGamepadControl || CanSwitchControlSchemes())
                    SetGamepadBeingUsed(forceGamepadControl || action.activeControl.device is Gamepad);
            }
        }
        // A left mouse click takes control back from the gamepad, even when no action is bound to
        // that button.
        if (!forceGamepadControl && CanSwitchControlSchemes() && gamepadBeingUsed && Mouse.current != null && Mouse.current.leftButton.wasPressedThisFrame)
            SetGamepadBeingUsed(false);
        // The close-panel action runs the back stack only during gamepad use, and only then is a
        // hidden selection replaced.
        if (gamepadBeingUsed)
        {
            if (IsKeyDown(EInputAction_Menus.ClosePanel))
                InvokeBackAction();
            ChangeSelectedObjectIfHidden();
        }
        // Example: a pad takes over at 0 s, the timer adds unscaled frame times, and at 3 s the
        // cursor hides. A timeScale of 0 does not stop it.
        if (cursorTimerStarted)
        {
            cursorTimer += Time.unscaledDeltaTime;
            if (cursorTimer >= cursorCooldown)
            {
                cursorTimerStarted = false;
                hideCursor = true;
                Cursor.visible = false;
            }
        }
        if (keyboardDismissCooldown > 0f)
            keyboardDismissCooldown -= Time.unscaledDeltaTime;
        if (startLeaveCooldown)
        {
            leaveCooldown -= Time.unscaledDeltaTime;
            if (leaveCooldown <= 0f)
                startLeaveCooldown = false;
        }
        // Only a real selection is stored, so a cleared selection leaves the previous one for
        // SetGamepadBeingUsed to restore.
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
            lastSelectedObject = EventSystem.current.currentSelectedGameObject;
    }

    public void AskUserForControllerPreferred(bool loginScene)
    {
        // Returns when the question was already asked this run, when its panel is open, or when
        // the player chose never to be asked.
        if (askedForControllerPreferred || controllerPreferredPanelOpen || PlayerPrefs.GetInt(DONT_ASK_CONTROLLER_KEY, 0) == 1)
            return;
        // Marked before the handler check, so a run without GlobalPanelsHandler also counts as
        // asked and never shows the question.
        askedForControllerPreferred = true;
        if (!Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.HasInstance)
            return;
        controllerPreferredPanelOpen = true;
        // On the login scene the panels under the popup stay open.
        Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.Instance.OpenCheckboxPanel("Controller detected", "Do you want to play with your controller?", "Yes", OnControllerPreferredAnswered, "No", OnControllerNotPreferredAnswered, "Don't ask me again", !loginScene);
    }

    /// <summary>
    /// Saves the choice at once with PlayerPrefs.Save. That save also writes the don't-ask flag
    /// that the answer callbacks set just before calling here.
    /// </summary>
    public void SetControllerPreferred()
    {
        PlayerPrefs.SetInt(CONTROLS_SCHEME_KEY, (int)EInputScheme.Gamepad);
        PlayerPrefs.Save();
        SetGamepadBeingUsed(true);
    }

    public void SetControllerNotPreferred()
    {
        PlayerPrefs.SetInt(CONTROLS_SCHEME_KEY, (int)EInputScheme.Keyboard_Mouse);
        PlayerPrefs.Save();
        SetGamepadBeingUsed(false);
    }

    /// <summary>
    /// Saved scheme as its int or, with nothing saved, the int of defaultInputScheme.
    /// </summary>
    public int GetControllerScheme()
    {
        return PlayerPrefs.GetInt(CONTROLS_SCHEME_KEY, (int)defaultInputScheme);
    }

    /// <summary>
    /// True only when the saved value is 1, the int of Gamepad.
    /// </summary>
    private bool IsUsingControllerScheme()
    {
        return GetControllerScheme() == (int)EInputScheme.Gamepad;
    }

    public InputManager.EInputScheme GetCurrentInputScheme()
    {
        return currentScheme;
    }

    public InputManager.EInputMapping GetCurrentMapping()
    {
        return currentMapping;
    }

    /// <summary>
    /// Records the mapping, then sets the PlayerInput action map of the same name. PlayerInput
    /// switches off the map it had and switches on the new one.
    /// </summary>
    public void SwitchInputMapping(InputManager.EInputMapping eInput)
    {
        // None leaves the mapping unchanged.
        if (eInput == EInputMapping.None)
            return;
        // currentMapping is recorded even when PlayerInput is missing, so lookups that use the
        // current mapping still follow it.
        currentMapping = eInput;
        if (playerInput == null || playerInput.actions == null)
            return;
        // Deactivate leaves no map on; each other mapping is its action map, by name.
        playerInput.currentActionMap = eInput == EInputMapping.Deactivate ? null : playerInput.actions.FindActionMap(eInput.ToString());
    }

    private void ClearInputMap()
    {
        inputMapping?.Clear();
    }

    public void RebuildInputMap()
    {
        // Created once and cleared on each rebuild, so the same dictionary object is refilled.
        inputMapping ??= new Dictionary<EInputMapping, Dictionary<string, InputAction>>();
        ClearInputMap();
        if (playerInput == null || playerInput.actions == null)
            return;
        foreach (EInputMapping mapping in Enum.GetValues(typeof(EInputMapping)))
        {
            // Only Menus, GameControls, TaskPanel and Touchscreen are above Deactivate. Each is
            // found as the action map with the same name, so a map renamed in the asset drops out
            // of the index.
            InputActionMap map = mapping > EInputMapping.Deactivate ? playerInput.actions.FindActionMap(mapping.ToString()) : null;
            if (map == null)
                continue;
            var actions = new Dictionary<string, InputAction>();
            // When one map repeats an action name, the last action with that name is kept.
            foreach (InputAction action in map.actions)
                actions[action.name] = action;
            inputMapping[mapping] = actions;
        }
    }

    public PlayerInput GetPlayerInput()
    {
        return playerInput;
    }

    public PlayerControls GetPlayerControls()
    {
        return playerControls;
    }

    /// <summary>
    /// True when the Input System lists at least one gamepad.
    /// </summary>
    public bool IsGamepadConnected()
    {
        return Gamepad.all.Count > 0;
    }

    public bool IsControllerPreferred()
    {
        return IsUsingControllerScheme();
    }

    public static int GetBindingIndex(InputActionReference inputActionReference)
    {
        // The binding of the scheme in use: the gamepad's while a gamepad is used, else the first other one.
        InputAction action = inputActionReference != null ? inputActionReference.action : null;
        if (action == null)
            return -1;
        bool gamepad = HasInstance && Instance.GetGamepadBeingUsed();
        ReadOnlyArray<InputBinding> bindings = action.bindings;
        // Composite parents are skipped, but their parts are plain bindings and can be chosen.
        // Example: with bindings [0] <Keyboard>/space and [1] <Gamepad>/buttonSouth, gamepad use
        // gives 1 and keyboard use gives 0.
        for (int i = 0; i < bindings.Count; i++)
            if (!bindings[i].isComposite && (bindings[i].effectivePath ?? "").StartsWith("<Gamepad>") == gamepad)
                return i;
        // With no binding for the scheme in use it falls back to index 0. An action with no
        // bindings gives -1.
        return bindings.Count > 0 ? 0 : -1;
    }

    /// <summary>
    /// Example: scheme Gamepad, action Use of map GameControls and binding 2 give
    /// KEYBIND_PREFIX_KEY followed by "Gamepad GameControls/Use 2". An action with no map leaves
    /// the map name empty.
    /// </summary>
    public static string GetInputPrefsKey(InputManager.EInputScheme scheme, InputAction action, int bindingIndex)
    {
        return $"{Handlers.CommonHandlers.ClientSettings.KEYBIND_PREFIX_KEY}{scheme} {action.actionMap?.name}/{action.name} {bindingIndex}";
    }

    private void LoadBindingOverride(InputActionReference inputReference)
    {
        InputAction action = inputReference != null ? inputReference.action : null;
        if (action == null)
            return;
        // Each binding index is tried under both schemes, and a missing or empty stored path
        // changes nothing. When both schemes stored a path for the same index, the Gamepad path is
        // applied last and is the override that stays.
        for (int i = 0; i < action.bindings.Count; i++)
        {
            foreach (EInputScheme scheme in new[] { EInputScheme.Keyboard_Mouse, EInputScheme.Gamepad })
            {
                string path = PlayerPrefs.GetString(GetInputPrefsKey(scheme, action, i), "");
                if (!string.IsNullOrEmpty(path))
                    action.ApplyBindingOverride(i, path);
            }
        }
    }

    /// <summary>
    /// First reference whose action has this name, or null. Null entries and references without an
    /// action are passed over.
    /// </summary>
    public InputActionReference GetMenuActionReferenceByName(string actionName)
    {
        return menuMapActionReferences.Find(reference => reference != null && reference.action != null && reference.action.name == actionName);
    }

    /// <summary>
    /// Same search as GetMenuActionReferenceByName, over every reference.
    /// </summary>
    public InputActionReference GetActionReferenceByName(string actionName)
    {
        return allActionReferences.Find(reference => reference != null && reference.action != null && reference.action.name == actionName);
    }

    /// <summary>
    /// The lookup uses ToString, so an enum member's name must equal its action's name. With None,
    /// the mapping comes from MappingOf for the type. Returns null when the mapping or the name is
    /// missing from the index.
    /// </summary>
    public InputAction GetInputAction<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None)
    {
        if (mapping == EInputMapping.None)
            mapping = MappingOf<T>();
        string name = inputAction.ToString();
        return DoesActionExist(name, mapping) ? inputMapping[mapping][name] : null;
    }

    /// <summary>
    /// False before the index exists or for a null name. None falls back to currentMapping.
    /// </summary>
    private bool DoesActionExist(string actionName, InputManager.EInputMapping mapping = InputManager.EInputMapping.None)
    {
        if (inputMapping == null || actionName == null)
            return false;
        if (mapping == EInputMapping.None)
            mapping = currentMapping;
        return inputMapping.TryGetValue(mapping, out var actions) && actions.ContainsKey(actionName);
    }

    /// <summary>
    /// Returns the display text of the binding GetBindingIndex picks for the scheme in use, or an
    /// empty string when the action or a binding is missing. Each call wraps the action in a new
    /// InputActionReference for that pick.
    /// </summary>
    public string GetActionButtonName<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None)
    {
        InputAction action = GetInputAction(inputAction, mapping);
        if (action == null)
            return "";
        int index = GetBindingIndex(InputActionReference.Create(action));
        return index >= 0 ? action.GetBindingDisplayString(index) : "";
    }

    /// <summary>
    /// Shared by the public IsKey overloads, which forward their mapping and scheme defaults
    /// unchanged. No key counts while a text field has the keyboard.
    /// </summary>
    private bool IsActionTriggered<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        InputAction action = GetInputAction(inputAction, mapping);
        // IsPressed stays true on every frame the action is held.
        bool pressed = action != null && InScheme(scheme) && action.IsPressed() && !IsInputFieldFocused();
        if (pressed && keybindPressDebug)
            Debug.Log($"[InputManager] {inputAction} pressed");
        return pressed;
    }

    /// <summary>
    /// True only on the frame the press began. Like the other two queries, it is false when the
    /// action is missing, when InScheme rejects the scheme, or while IsInputFieldFocused holds.
    /// </summary>
    private bool IsActionDown<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        InputAction action = GetInputAction(inputAction, mapping);
        bool down = action != null && InScheme(scheme) && action.WasPressedThisFrame() && !IsInputFieldFocused();
        if (down && keybindDownDebug)
            Debug.Log($"[InputManager] {inputAction} down");
        return down;
    }

    /// <summary>
    /// True only on the frame the action is released.
    /// </summary>
    private bool IsActionUp<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        InputAction action = GetInputAction(inputAction, mapping);
        bool up = action != null && InScheme(scheme) && action.WasReleasedThisFrame() && !IsInputFieldFocused();
        if (up && keybindUpDebug)
            Debug.Log($"[InputManager] {inputAction} up");
        return up;
    }

    public bool WasAnActionPressed()
    {
        return actionPressed;
    }

    /// <summary>
    /// Sets or clears the latch that WasAnActionPressed reports.
    /// </summary>
    public void SetActionPressed(bool pressed)
    {
        actionPressed = pressed;
    }

    /// <summary>
    /// Each enum overload forwards unchanged to the shared query; the enum's type chooses the
    /// mapping when none is passed.
    /// </summary>
    public bool IsKeyPressed(InputManager.EInputAction_Menus action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionTriggered(action, mapping, scheme);
    }

    public bool IsKeyPressed(InputManager.EInputAction_GameControls action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionTriggered(action, mapping, scheme);
    }

    public bool IsKeyPressed(InputManager.EInputAction_TaskPanel action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionTriggered(action, mapping, scheme);
    }

    public bool IsKeyPressed(InputManager.EInputAction_Touch action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionTriggered(action, mapping, scheme);
    }

    /// <summary>
    /// String overloads take an action name directly in place of an enum member.
    /// </summary>
    private bool IsKeyPressed(string key, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionTriggered(key, mapping, scheme);
    }

    /// <summary>
    /// The legacy key is read through Input.GetKey, outside the scheme and input-field checks, so
    /// it counts even while a field is being typed in. Only the action half keeps those checks.
    /// </summary>
    public bool IsKeyPressed(KeyCode key, InputManager.EInputAction_Menus action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return Input.GetKey(key) || IsKeyPressed(action, mapping, scheme);
    }

    public bool IsKeyPressed(KeyCode key, InputManager.EInputAction_GameControls action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return Input.GetKey(key) || IsKeyPressed(action, mapping, scheme);
    }

    public bool IsKeyPressed(KeyCode key, InputManager.EInputAction_TaskPanel action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return Input.GetKey(key) || IsKeyPressed(action, mapping, scheme);
    }

    public bool IsKeyPressed(KeyCode key, InputManager.EInputAction_Touch action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return Input.GetKey(key) || IsKeyPressed(action, mapping, scheme);
    }

    private bool IsKeyPressed(KeyCode keyCode, string key, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return Input.GetKey(keyCode) || IsKeyPressed(key, mapping, scheme);
    }

    /// <summary>
    /// Down queries forward to IsActionDown in the same way as the pressed overloads.
    /// </summary>
    public bool IsKeyDown(InputManager.EInputAction_Menus action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionDown(action, mapping, scheme);
    }

    public bool IsKeyDown(InputManager.EInputAction_GameControls action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionDown(action, mapping, scheme);
    }

    public bool IsKeyDown(InputManager.EInputAction_TaskPanel action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionDown(action, mapping, scheme);
    }

    public bool IsKeyDown(InputManager.EInputAction_Touch action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionDown(action, mapping, scheme);
    }

    private bool IsKeyDown(string key, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionDown(key, mapping, scheme);
    }

    /// <summary>
    /// Up queries forward to IsActionUp in the same way.
    /// </summary>
    public bool IsKeyUp(InputManager.EInputAction_Menus action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionUp(action, mapping, scheme);
    }

    public bool IsKeyUp(InputManager.EInputAction_GameControls action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionUp(action, mapping, scheme);
    }

    public bool IsKeyUp(InputManager.EInputAction_TaskPanel action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionUp(action, mapping, scheme);
    }

    public bool IsKeyUp(InputManager.EInputAction_Touch action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionUp(action, mapping, scheme);
    }

    private bool IsKeyUp(string key, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return IsActionUp(key, mapping, scheme);
    }

    public float GetSensitivity()
    {
        return debugSpeed ? debugSpeedValue : currentSensitivity;
    }

    public float GetSensitivityFromPrefs()
    {
        return PlayerPrefs.GetFloat(CONTROLLER_SENSITIVITY_SCHEME_KEY, defaultSensitivity);
    }

    /// <summary>
    /// Example with maxSensitivity 2: 2.5 is stored as 2 and -1 as 0. PlayerPrefs keeps the clamped
    /// value.
    /// </summary>
    public void SetSensitivity(float value)
    {
        currentSensitivity = Mathf.Clamp(value, 0f, maxSensitivity);
        PlayerPrefs.SetFloat(CONTROLLER_SENSITIVITY_SCHEME_KEY, currentSensitivity);
    }

    /// <summary>
    /// Goes through SetSensitivity, so the default is clamped and saved like any other value.
    /// </summary>
    public void SetSensitivityToDefault()
    {
        SetSensitivity(defaultSensitivity);
    }

    private void ActiveSceneChanged(Scene arg0, Scene arg1)
    {
        // A new scene starts with no panel open: its back actions, popups and selection are gone.
        ClearBackAction();
        ClearBackButtion();
        lastObjectBeforePopup.Clear();
        lastSelectedObject = null;
        submitAction = null;
        // Clears the latch so a press from the previous scene does not carry over.
        SetActionPressed(false);
    }

    /// <summary>
    /// On mobile the button number is ignored and any held touch counts.
    /// </summary>
    public static bool GetMouseButton(int button)
    {
        return IsMobile() ? DetectScreenPress(false) : Input.GetMouseButton(button);
    }

    /// <summary>
    /// On mobile any touch that began this frame counts, whatever the button number.
    /// </summary>
    public static bool GetMouseButtonDown(int button)
    {
        return IsMobile() ? DetectScreenPress(true) : Input.GetMouseButtonDown(button);
    }

    /// <summary>
    /// On mobile any touch lifted this frame counts, whatever the button number.
    /// </summary>
    public static bool GetMouseButtonUp(int button)
    {
        return IsMobile() ? DetectScreenRelease() : Input.GetMouseButtonUp(button);
    }

    public static bool DetectScreenPress(bool anyPhase)
    {
        // anyPhase: a touch that began this frame; else a touch held down.
        Touchscreen screen = Touchscreen.current;
        // Without a touchscreen, mouse button 0 counts only under the debug flag; otherwise the
        // result is false.
        if (screen == null)
            return debugTouchStatic && (anyPhase ? Input.GetMouseButtonDown(0) : Input.GetMouseButton(0));
        // One touch slot passing the test is enough.
        foreach (var touch in screen.touches)
            if (anyPhase ? touch.press.wasPressedThisFrame : touch.press.isPressed)
                return true;
        return false;
    }

    /// <summary>
    /// Reports a touch lifted this frame, with the same mouse-button rule when there is no
    /// touchscreen.
    /// </summary>
    public static bool DetectScreenRelease()
    {
        Touchscreen screen = Touchscreen.current;
        if (screen == null)
            return debugTouchStatic && Input.GetMouseButtonUp(0);
        foreach (var touch in screen.touches)
            if (touch.press.wasReleasedThisFrame)
                return true;
        return false;
    }

    /// <summary>
    /// Navigation is a struct, so it is copied, changed and assigned back. Explicit mode is set
    /// because Unity follows the selectOn fields only in that mode. A null target leaves no move in
    /// that direction.
    /// </summary>
    public void ChangeSelectOnUp(Selectable buttonToModify, Selectable targetButton)
    {
        if (buttonToModify == null)
            return;
        Navigation navigation = buttonToModify.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnUp = targetButton;
        buttonToModify.navigation = navigation;
    }

    /// <summary>
    /// Same copy, change and assign as ChangeSelectOnUp, for the down side.
    /// </summary>
    public void ChangeSelectOnDown(Selectable buttonToModify, Selectable targetButton)
    {
        if (buttonToModify == null)
            return;
        Navigation navigation = buttonToModify.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnDown = targetButton;
        buttonToModify.navigation = navigation;
    }

    /// <summary>
    /// Same copy, change and assign as ChangeSelectOnUp, for the right side.
    /// </summary>
    public void ChangeSelectOnRight(Selectable buttonToModify, Selectable targetButton)
    {
        if (buttonToModify == null)
            return;
        Navigation navigation = buttonToModify.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnRight = targetButton;
        buttonToModify.navigation = navigation;
    }

    /// <summary>
    /// Same copy, change and assign as ChangeSelectOnUp, for the left side.
    /// </summary>
    public void ChangeSelectOnLeft(Selectable buttonToModify, Selectable targetButton)
    {
        if (buttonToModify == null)
            return;
        Navigation navigation = buttonToModify.navigation;
        navigation.mode = Navigation.Mode.Explicit;
        navigation.selectOnLeft = targetButton;
        buttonToModify.navigation = navigation;
    }

    public void RefreshClosebyNavigableObjectsCor(Selectable thisSelectable, List<Selectable> possibleObjectsOnUp, List<Selectable> possibleObjectsOnDown, List<Selectable> possibleObjectsOnLeft, List<Selectable> possibleObjectsOnRight)
    {
        // Each side goes to the first of its candidates that is shown and interactable.
        Selectable First(List<Selectable> candidates) => candidates?.Find(s => s != null && s.gameObject.activeInHierarchy && s.interactable);
        // A side whose list is null, or has no shown and interactable candidate, gets null and so
        // no move.
        ChangeSelectOnUp(thisSelectable, First(possibleObjectsOnUp));
        ChangeSelectOnDown(thisSelectable, First(possibleObjectsOnDown));
        ChangeSelectOnLeft(thisSelectable, First(possibleObjectsOnLeft));
        ChangeSelectOnRight(thisSelectable, First(possibleObjectsOnRight));
    }

    /// <summary>
    /// Buttons are laid out row by row, and edges do not wrap. Example with 7 buttons in 3 rows of
    /// 3: button 4 (row 1, column 1) goes up to 1, left to 3, right to 5, and down to belowGrid
    /// because 7 is past the end. Button 6 has no right neighbour.
    /// </summary>
    public void AssignGridButtonNav(List<Selectable> allButtons, int rows, int columns, Selectable aboveGrid = null, Selectable belowGrid = null)
    {
        for (int i = 0; i < allButtons.Count; i++)
        {
            // columns must be above zero. With zero, this division throws as soon as the list has
            // a button.
            int row = i / columns;
            int column = i % columns;
            ChangeSelectOnUp(allButtons[i], row > 0 ? allButtons[i - columns] : aboveGrid);
            // Down stops at the last row given by rows, even if more buttons follow in the list.
            ChangeSelectOnDown(allButtons[i], row < rows - 1 && i + columns < allButtons.Count ? allButtons[i + columns] : belowGrid);
            ChangeSelectOnLeft(allButtons[i], column > 0 ? allButtons[i - 1] : null);
            ChangeSelectOnRight(allButtons[i], column < columns - 1 && i + 1 < allButtons.Count ? allButtons[i + 1] : null);
        }
    }

    /// <summary>
    /// The ends stay null, so up from the first button and down from the last go nowhere. Every
    /// button shares the same left and right targets.
    /// </summary>
    public void AssignVerticalButtonsNav(List<Selectable> allButtons, Selectable leftSideOfButtons = null, Selectable rightSideOfButtons = null)
    {
        for (int i = 0; i < allButtons.Count; i++)
        {
            ChangeSelectOnUp(allButtons[i], i > 0 ? allButtons[i - 1] : null);
            ChangeSelectOnDown(allButtons[i], i < allButtons.Count - 1 ? allButtons[i + 1] : null);
            ChangeSelectOnLeft(allButtons[i], leftSideOfButtons);
            ChangeSelectOnRight(allButtons[i], rightSideOfButtons);
        }
    }

    /// <summary>
    /// The ends stay null, so left from the first button and right from the last go nowhere. Every
    /// button shares the same up and down targets.
    /// </summary>
    public void AssignHorizontalButtonsNav(List<Selectable> allButtons, Selectable aboveButtons = null, Selectable belowButtons = null)
    {
        for (int i = 0; i < allButtons.Count; i++)
        {
            ChangeSelectOnLeft(allButtons[i], i > 0 ? allButtons[i - 1] : null);
            ChangeSelectOnRight(allButtons[i], i < allButtons.Count - 1 ? allButtons[i + 1] : null);
            ChangeSelectOnUp(allButtons[i], aboveButtons);
            ChangeSelectOnDown(allButtons[i], belowButtons);
        }
    }

    /// <summary>
    /// Clicks only when the button is shown and interactable, so a hidden or disabled back button
    /// is ignored.
    /// </summary>
    public void InvokeBackButtionOnClick()
    {
        if (uiBackButton != null && uiBackButton.gameObject.activeInHierarchy && uiBackButton.interactable)
            uiBackButton.onClick.Invoke();
    }

    public void InvokeBackAction()
    {
        // The last back action added is the panel on top; without one, the back button is clicked.
        if (backActions.Count == 0)
        {
            InvokeBackButtionOnClick();
            return;
        }
        GamepadUIBackAction last = backActions[backActions.Count - 1];
        // The entry is removed before it is invoked, so a back action that pushes a new entry does
        // not get the new one removed in its place. Entries with removeAfterInvoke false stay and
        // run again on the next press.
        if (last.removeAfterInvoke)
            backActions.RemoveAt(backActions.Count - 1);
        // A null Action on the entry is passed over.
        last.backAction?.Invoke();
    }

    /// <summary>
    /// Removes only the last entry whose panelType equals the name exactly. No match changes
    /// nothing.
    /// </summary>
    public void RemoveLastBackAction(string panelName)
    {
        int index = backActions.FindLastIndex(action => action.panelType == panelName);
        if (index >= 0)
            backActions.RemoveAt(index);
    }

    /// <summary>
    /// Pops the top object and reselects it only during gamepad use, and only while it is still
    /// shown. An empty stack does nothing.
    /// </summary>
    public void RemoveLastObjectBeforePopup()
    {
        if (lastObjectBeforePopup.Count == 0)
            return;
        GameObject last = lastObjectBeforePopup[lastObjectBeforePopup.Count - 1];
        lastObjectBeforePopup.RemoveAt(lastObjectBeforePopup.Count - 1);
        if (gamepadBeingUsed && last != null && last.activeInHierarchy && EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(last);
    }

    public void ClearBackAction()
    {
        backActions.Clear();
    }

    public void ClearBackButtion()
    {
        uiBackButton = null;
    }

    public void InvokeSubmitAction()
    {
        submitAction?.Invoke();
    }

    /// <summary>
    /// Null is ignored.
    /// </summary>
    public void AddUiBackAction(InputManager.GamepadUIBackAction action)
    {
        if (action != null)
            backActions.Add(action);
    }

    /// <summary>
    /// Each listener is attached only when its action exists in the index. The friends handlers
    /// only latch actionPressed.
    /// </summary>
    private void AddFriendsPanelListeners()
    {
        if (GetInputAction(EInputAction_Menus.FriendsShow) is InputAction show) show.performed += FriendsShowPressed;
        if (GetInputAction(EInputAction_Menus.FriendsAdd) is InputAction add) add.performed += FriendsAddPressed;
        if (GetInputAction(EInputAction_Menus.UserStatus) is InputAction status) status.performed += UserStatusPressed;
    }

    private void RemoveFriendsPanelListeners()
    {
        if (GetInputAction(EInputAction_Menus.FriendsShow) is InputAction show) show.performed -= FriendsShowPressed;
        if (GetInputAction(EInputAction_Menus.FriendsAdd) is InputAction add) add.performed -= FriendsAddPressed;
        if (GetInputAction(EInputAction_Menus.UserStatus) is InputAction status) status.performed -= UserStatusPressed;
    }

    private void FriendsShowPressed(InputAction.CallbackContext context)
    {
        SetActionPressed(true);
    }

    private void FriendsAddPressed(InputAction.CallbackContext context)
    {
        SetActionPressed(true);
    }

    private void UserStatusPressed(InputAction.CallbackContext context)
    {
        SetActionPressed(true);
    }

    /// <summary>
    /// Attaches the customization handlers. RemoveCustomizationPanelListeners removes them member
    /// for member.
    /// </summary>
    private void AddCustomizationPanelListeners()
    {
        if (GetInputAction(EInputAction_Menus.CustomizationPaintBrush) is InputAction paint) paint.performed += CustomizationTabPaintBrushPressed;
        if (GetInputAction(EInputAction_Menus.CustomizationSelectBuyButtons) is InputAction buy) buy.performed += CustomizationSelectBuyButtons;
        if (GetInputAction(EInputAction_Menus.CustomizationFavourite) is InputAction favourite) favourite.performed += CustomizationFavouritePressed;
        if (GetInputAction(EInputAction_Menus.CustomizationPetInfo) is InputAction pet) pet.performed += CustomizationPetInfoPressed;
        if (GetInputAction(EInputAction_Menus.CustomizationClawPrizes) is InputAction prizes) prizes.performed += CustomizationClawPrizesPressed;
        if (GetInputAction(EInputAction_Menus.CustomizationClawPullFirstButton) is InputAction first) first.performed += CustomizationClawPullFirstButtonPressed;
        if (GetInputAction(EInputAction_Menus.CustomizationClawPullSecondButton) is InputAction second) second.performed += CustomizationClawPullSecondButtonPressed;
    }

    private void RemoveCustomizationPanelListeners()
    {
        if (GetInputAction(EInputAction_Menus.CustomizationPaintBrush) is InputAction paint) paint.performed -= CustomizationTabPaintBrushPressed;
        if (GetInputAction(EInputAction_Menus.CustomizationSelectBuyButtons) is InputAction buy) buy.performed -= CustomizationSelectBuyButtons;
        if (GetInputAction(EInputAction_Menus.CustomizationFavourite) is InputAction favourite) favourite.performed -= CustomizationFavouritePressed;
        if (GetInputAction(EInputAction_Menus.CustomizationPetInfo) is InputAction pet) pet.performed -= CustomizationPetInfoPressed;
        if (GetInputAction(EInputAction_Menus.CustomizationClawPrizes) is InputAction prizes) prizes.performed -= CustomizationClawPrizesPressed;
        if (GetInputAction(EInputAction_Menus.CustomizationClawPullFirstButton) is InputAction first) first.performed -= CustomizationClawPullFirstButtonPressed;
        if (GetInputAction(EInputAction_Menus.CustomizationClawPullSecondButton) is InputAction second) second.performed -= CustomizationClawPullSecondButtonPressed;
    }

    /// <summary>
    /// Acts only when CustomizationPanelOpen gives the panel and its palette button is shown.
    /// </summary>
    private void CustomizationTabPaintBrushPressed(InputAction.CallbackContext context)
    {
        // The colour palette's button of the customization panel, while it is open.
        if (CustomizationPanelOpen(out Handlers.LobbyHandlers.PlayerCustomizationPanelHandler panel) && panel.colorPaletteButton != null && panel.colorPaletteButton.activeInHierarchy)
            panel.colorPaletteButton.GetComponent<Button>()?.onClick.Invoke();
    }

    private void CustomizationSelectBuyButtons(InputAction.CallbackContext context)
    {
        // The gamepad moves to the panel's buy button shown (buy, free, craft-buy or craft).
        if (!CustomizationPanelOpen(out Handlers.LobbyHandlers.PlayerCustomizationPanelHandler panel) || EventSystem.current == null)
            return;
        // The order buy, free, craft-buy, craft decides which button is picked when several are
        // shown. The result is null when none is.
        EventTrigger shown = new[] { panel.buyButton, panel.freeButton, panel.craftBuyButton, panel.craftButton }.FirstOrDefault(button => button != null && button.gameObject.activeInHierarchy);
        if (shown != null)
            EventSystem.current.SetSelectedGameObject(shown.gameObject);
    }

    private void CustomizationFavouritePressed(InputAction.CallbackContext context)
    {
        // The tile selected is favourited (or no longer), by its favourite button.
        if (!CustomizationPanelOpen(out _) || EventSystem.current == null || EventSystem.current.currentSelectedGameObject == null)
            return;
        // Searches from the selected object up through its parents for the tile.
        BaseUnlockablePrefabHandler tile = EventSystem.current.currentSelectedGameObject.GetComponentInParent<BaseUnlockablePrefabHandler>();
        if (tile != null && tile.favouriteButton != null && tile.favouriteButton.gameObject.activeInHierarchy)
            tile.favouriteButton.onClick.Invoke();
    }

    private void CustomizationPetInfoPressed(InputAction.CallbackContext context)
    {
        // The pet's info panel opens, or closes when open.
        if (CustomizationPanelOpen(out Handlers.LobbyHandlers.PlayerCustomizationPanelHandler panel) && panel.petInfoPanel != null)
            panel.petInfoPanel.gameObject.SetActive(!panel.petInfoPanel.gameObject.activeSelf);
    }

    private void CustomizationClawPrizesPressed(InputAction.CallbackContext context)
    {
        // On the claw machines, the machine's prizes open, or close when open.
        if (!CustomizationPanelOpen(out Handlers.LobbyHandlers.PlayerCustomizationPanelHandler panel) || panel.clawMachinePanel == null || !panel.clawMachinePanel.gameObject.activeInHierarchy || panel.clawMachinePrizePanel == null)
            return;
        // Uses the prize panel's own open and close methods, not SetActive.
        if (panel.clawMachinePrizePanel.gameObject.activeInHierarchy)
            panel.clawMachinePrizePanel.ClosePanel();
        else
            panel.clawMachinePrizePanel.OpenPanel();
    }

    /// <summary>
    /// Writes whether the panel is open, so a press while the panel is closed clears an earlier
    /// latch.
    /// </summary>
    private void CustomizationClawPullFirstButtonPressed(InputAction.CallbackContext context)
    {
        SetActionPressed(CustomizationPanelOpen(out _));
    }

    private void CustomizationClawPullSecondButtonPressed(InputAction.CallbackContext context)
    {
        SetActionPressed(CustomizationPanelOpen(out _));
    }

    private void SettingsPressed(InputAction.CallbackContext context)
    {
        // Opens the client settings, or closes them when they are open (not while a field is typed in).
        if (!Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.HasInstance || IsInputFieldFocused())
            return;
        Handlers.CommonHandlers.ClientSettings settings = Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.Instance.ClientSettingsPanel;
        if (settings == null)
            return;
        // Toggles by activeSelf, the panel's own flag, not by whether its parents show it.
        settings.gameObject.SetActive(!settings.gameObject.activeSelf);
    }

    /// <summary>
    /// Passes +1 for the down action and -1 for the up action to SwitchClientSettingsTab.
    /// </summary>
    private void ClientSettingsTabDownPressed(InputAction.CallbackContext context)
    {
        SwitchClientSettingsTab(1);
    }

    private void ClientSettingsTabUpPressed(InputAction.CallbackContext context)
    {
        SwitchClientSettingsTab(-1);
    }

    /// <summary>
    /// Attaches the battle pass handlers. RemoveBattlePassListeners removes them member for member.
    /// </summary>
    private void AddBattlePassListeners()
    {
        if (GetInputAction(EInputAction_Menus.BattlePassActivatePass) is InputAction activate) activate.performed += BattlePassActivatePassPressed;
        if (GetInputAction(EInputAction_Menus.BattlePassPurchasePass) is InputAction purchase) purchase.performed += BattlePassPurchasePassPressed;
        if (GetInputAction(EInputAction_Menus.BattlePassRefresh) is InputAction refresh) refresh.performed += BattlePassRefreshPressed;
        if (GetInputAction(EInputAction_Menus.BattlePassInfo) is InputAction info) info.performed += BattlePassInfoPressed;
    }

    private void RemoveBattlePassListeners()
    {
        if (GetInputAction(EInputAction_Menus.BattlePassActivatePass) is InputAction activate) activate.performed -= BattlePassActivatePassPressed;
        if (GetInputAction(EInputAction_Menus.BattlePassPurchasePass) is InputAction purchase) purchase.performed -= BattlePassPurchasePassPressed;
        if (GetInputAction(EInputAction_Menus.BattlePassRefresh) is InputAction refresh) refresh.performed -= BattlePassRefreshPressed;
        if (GetInputAction(EInputAction_Menus.BattlePassInfo) is InputAction info) info.performed -= BattlePassInfoPressed;
    }

    /// <summary>
    /// Each battle pass handler makes its panel call only when BattlePassOpen gives the panel.
    /// </summary>
    private void BattlePassActivatePassPressed(InputAction.CallbackContext context)
    {
        if (BattlePassOpen(out BattlePassPanelHandler panel))
            panel.OnGamepadSelectPassClicked();
    }

    private void BattlePassPurchasePassPressed(InputAction.CallbackContext context)
    {
        if (BattlePassOpen(out BattlePassPanelHandler panel))
            panel.OnGamepadPurchasePassClicked();
    }

    private void BattlePassRefreshPressed(InputAction.CallbackContext context)
    {
        if (BattlePassOpen(out BattlePassPanelHandler panel))
            panel.OnGamepadRefreshClicked();
    }

    private void BattlePassInfoPressed(InputAction.CallbackContext context)
    {
        if (BattlePassOpen(out BattlePassPanelHandler panel))
            panel.OnGamepadInfoClicked();
    }

    /// <summary>
    /// Returns to defaultColor and stops any delayed colour.
    /// </summary>
    public void SetLightBarColor()
    {
        SetLightBarColor(defaultColor);
    }

    public void SetLightBarColor(Color color)
    {
        // A pending delayed reset is stopped first; otherwise it would later replace this colour
        // with the default.
        StopSetLightBarColorCoroutine();
        currentColor = color;
        // Records whether the colour differs from defaultColor.
        wasColorChanged = color != defaultColor;
        // The PlayStation pads' light bar; no pad here has one, so only the colour is kept.
    }

    /// <summary>
    /// Example: SetLightBarColorDelay(red, 2) keeps red for 2 real seconds, then returns to
    /// defaultColor. A second call within those 2 seconds restarts the wait with its own colour.
    /// </summary>
    public void SetLightBarColorDelay(Color color, float duration)
    {
        StopSetLightBarColorCoroutine();
        setLightBarColorCoroutine = StartCoroutine(C_SetLightBarColorDelay(color, duration));
    }

    private void StopSetLightBarColorCoroutine()
    {
        if (setLightBarColorCoroutine != null)
            StopCoroutine(setLightBarColorCoroutine);
        setLightBarColorCoroutine = null;
    }

    private IEnumerator C_SetLightBarColorDelay(Color color, float duration)
    {
        currentColor = color;
        wasColorChanged = true;
        // A real-time wait, unaffected by timeScale.
        yield return new WaitForSecondsRealtime(duration);
        // The field is cleared before SetLightBarColor runs its stop step, so the coroutine does
        // not stop itself.
        setLightBarColorCoroutine = null;
        SetLightBarColor();
    }

    /// <summary>
    /// m_bActive is nonzero while the Steam overlay is open.
    /// </summary>
    private void OnGameOverlayActivated(GameOverlayActivated_t cb)
    {
        isInSteamOverlay = cb.m_bActive != 0;
    }

    /// <summary>
    /// Marks the keyboard as closed and starts a half-second cooldown that Update counts down.
    /// </summary>
    private void OnFloatingGamepadTextInputDismissed(FloatingGamepadTextInputDismissed_t cb)
    {
        isKeyboardDisplayed = false;
        keyboardDismissCooldown = 0.5f;
    }

    private void CheckSteamOnScreenKeyboard()
    {
        // A gamepad player who selects an input field gets Steam's keyboard; leaving it dismisses the keyboard.
        if (!gamepadBeingUsed || keyboardDismissCooldown > 0f || EventSystem.current == null)
            return;
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        TMP_InputField field = selected != null ? selected.GetComponent<TMP_InputField>() : null;
        if ((field != null) != isKeyboardDisplayed)
            ShowOrDismissSteamOnScreenKeyboard(field != null, field);
    }

    private void ShowOrDismissSteamOnScreenKeyboard(bool show, TMP_InputField inputField)
    {
        if (!SteamManager.Initialized)
            return;
        isKeyboardDisplayed = show && SteamUtils.ShowFloatingGamepadTextInput(EFloatingGamepadTextInputMode.k_EFloatingGamepadTextInputModeModeSingleLine, 0, 0, Screen.width, Screen.height / 2);
        if (!show)
            SteamUtils.DismissFloatingGamepadTextInput();
    }

    /// <summary>
    /// Runs through a coroutine so the selection happens at the end of the frame.
    /// </summary>
    public void SelectObjectAndAddBackAction(GameObject obj, InputManager.GamepadUIBackAction backAction)
    {
        StartCoroutine(C_SelectObjectAndAddBackAction(obj, backAction));
    }

    private IEnumerator C_SelectObjectAndAddBackAction(GameObject obj, InputManager.GamepadUIBackAction backAction)
    {
        // The panel's objects are shown by the end of the frame.
        yield return new WaitForEndOfFrame();
        if (gamepadBeingUsed && obj != null && EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(obj);
        // The back action is pushed whether or not the selection happened.
        AddUiBackAction(backAction);
    }

    /// <summary>
    /// Called on each gamepad frame. When the selected object is hidden, selection moves to the top
    /// popup return object if that is shown, otherwise it is cleared. The stack is not popped.
    /// </summary>
    private void ChangeSelectedObjectIfHidden()
    {
        if (EventSystem.current == null)
            return;
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        if (selected != null && !selected.activeInHierarchy)
        {
            GameObject last = lastObjectBeforePopup.Count > 0 ? lastObjectBeforePopup[lastObjectBeforePopup.Count - 1] : null;
            EventSystem.current.SetSelectedGameObject(last != null && last.activeInHierarchy ? last : null);
        }
    }

    private void DisableRightStickMoveBinding()
    {
        // The right stick turns the camera; it moves nothing.
        if (GetInputAction(EInputAction_GameControls.Movement) is InputAction movement)
            for (int i = 0; i < movement.bindings.Count; i++)
                if (movement.bindings[i].path == "<Gamepad>/rightStick")
                    movement.ApplyBindingOverride(i, "");
    }

    /// <summary>
    /// Runs only the Submit and PointerClick entries, in list order, with plain BaseEventData.
    /// Other entry types are left alone, and a null trigger does nothing.
    /// </summary>
    public void InvokeEventTriggerEvents(EventTrigger trigger)
    {
        if (trigger == null)
            return;
        var data = new BaseEventData(EventSystem.current);
        foreach (EventTrigger.Entry entry in trigger.triggers)
            if (entry.eventID == EventTriggerType.Submit || entry.eventID == EventTriggerType.PointerClick)
                entry.callback.Invoke(data);
    }

    /// <summary>
    /// Both starting and stopping reset the elapsed time, so each gamepad takeover waits the full
    /// cooldown.
    /// </summary>
    private void SetCursorTimer(bool start)
    {
        cursorTimerStarted = start;
        cursorTimer = 0f;
    }

    private static bool IsPlayerMoving()
    {
        // The local player moves while the movement action is held.
        if (!HasInstance)
            return false;
        InputAction movement = Instance.GetInputAction(EInputAction_GameControls.Movement);
        return movement != null && movement.enabled && movement.ReadValue<Vector2>().sqrMagnitude > 0.01f;
    }

    /// <summary>
    /// Unity loads serialized fields from the scene or prefab after construction, so these values
    /// remain only in fields it does not load, such as maxSensitivity 2, cursorCooldown 3 and
    /// defaultSensitivityValue 1, and in new components.
    /// </summary>
    public InputManager()
    {
        backActions = new List<GamepadUIBackAction>();
        lastObjectBeforePopup = new List<GameObject>();
        menuMapActionReferences = new List<InputActionReference>();
        allActionReferences = new List<InputActionReference>();
        defaultInputScheme = EInputScheme.Keyboard_Mouse;
        defaultMapping = EInputMapping.Menus;
        defaultSensitivityValue = 1f;
        maxSensitivity = 2f;
        maxLeaveCooldown = 1f;
        cursorCooldown = 3f;
        defaultColor = Color.white;
        currentColor = Color.white;
    }

    /// <summary>
    /// The don't-ask flag is written before SetControllerPreferred, whose Save also stores it.
    /// </summary>
    private void OnControllerPreferredAnswered(bool dontAskMe)
    {
        controllerPreferredPanelOpen = false;
        if (dontAskMe)
            PlayerPrefs.SetInt(DONT_ASK_CONTROLLER_KEY, 1);
        SetControllerPreferred();
    }

    /// <summary>
    /// The don't-ask flag is written before SetControllerNotPreferred, whose Save also stores it.
    /// </summary>
    private void OnControllerNotPreferredAnswered(bool dontAskMe)
    {
        controllerPreferredPanelOpen = false;
        if (dontAskMe)
            PlayerPrefs.SetInt(DONT_ASK_CONTROLLER_KEY, 1);
        SetControllerNotPreferred();
    }

    [Serializable]
    public enum EInputMapping
    {
        None = -1,
        Deactivate,
        Menus,
        GameControls,
        TaskPanel,
        Touchscreen
    }

    [Serializable]
    public enum EInputScheme
    {
        All = -1,
        Keyboard_Mouse,
        Gamepad,
        Touchscreen,
        Switch
    }

    [Serializable]
    public enum EInputAction_Deactivate
    {
        None = -1
    }

    [Serializable]
    public enum EInputAction_GameControls
    {
        None = -1,
        Use,
        Primary,
        Secondary,
        Tertiary,
        Fart,
        Map,
        Settings,
        Tasks,
        TaskNavDown,
        TaskNavUp,
        Chat,
        Help,
        Mute,
        Deafen,
        Ptt,
        Report,
        Friends,
        Movement,
        MoveUp,
        MoveDown,
        MoveLeft,
        MoveRight,
        Start,
        CopyCode,
        HideCode,
        Spectator,
        Leave,
        GameSummary,
        RoleDetails,
        SwapEntity,
        SpawnDummyGoose,
        ToggleGhostVisibility,
        OpenSandboxSettings,
        ResetZoom,
        ZoomOut,
        ZoomIn,
        SkipMeetingPhase,
        OpenMapSettings,
        MeetingToggleTimer,
        MeetingNextVoter,
        MeetingPreviousVoter,
        ToggleSandboxSettings,
        SandboxPlayerSettings,
        // The arcade panels' stick and its keyboard directions.
        UI_MoveDir,
        KB_UI_MoveUp,
        KB_UI_MoveDown,
        KB_UI_MoveLeft,
        KB_UI_MoveRight,
        // The controller's main actions, whose "Alternate" bindings the key labels show.
        ControllerBoost,
        ControllerHonk,
        ControllerSlap,
        ControllerFlap,
        // The ghost and transformed-form powers of the Bloodhaven roles.
        GhostPower1,
        GhostPower3,
        GhostPower4,
        GhostPower5,
        GhostPower6
    }

    [Serializable]
    public enum EInputAction_TaskPanel
    {
        None = -1,
        Use,
        ButtonNorth,
        ButtonWest,
        Movement,
        LStick,
        RStick,
        Dpad,
        LTrigger,
        RTrigger,
        LShoulder,
        RShoulder,
        Primary,
        Close
    }

    [Serializable]
    public enum EInputAction_Touch
    {
        None = -1,
        Touch0,
        Touch1
    }

    [Serializable]
    public class GamepadUIBackAction
    {
        public GamepadUIBackAction(Action action, bool remove, string panel)
        {
            backAction = action;
            removeAfterInvoke = remove;
            panelType = panel;
        }

        public Action backAction;

        public string panelType;

        public bool removeAfterInvoke;
    }

    [Serializable]
    public enum EInputAction_Menus
    {
        None = -1,
        MainNews,
        MainFriends,
        MainDailyRewards,
        MainLanguage,
        MainSettings,
        StartGameBanner1,
        StartGameEventBanner,
        StartGameDiscord,
        StartGameHideCode,
        CustomizationPaintBrush,
        CustomizationSelectBuyButtons,
        CustomizationFavourite,
        CustomizationPetInfo,
        CustomizationClawPrizes,
        CustomizationClawPullFirstButton,
        CustomizationClawPullSecondButton,
        CustomizationTabsAndGrid,
        BattlePassInfo,
        BattlePassRefresh,
        BattlePassActivatePass,
        BattlePassPurchasePass,
        FriendsShow,
        FriendsAdd,
        UserStatus,
        AdminPanel,
        ClosePanel,
        GiftingRefresh,
        GiftingSendGift
    }
}
