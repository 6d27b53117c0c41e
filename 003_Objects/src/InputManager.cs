using System;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class InputManager : Singleton<InputManager>
{
    /// <summary>
    /// Private and kept apart from CONTROLS_SCHEME_KEY. Changing either string means values stored
    /// under the old text are no longer found.
    /// </summary>
    private const string CONTROLLER_SENSITIVITY_SCHEME_KEY = "controller sensitivity scheme";

    /// <summary>
    /// Public so other classes can use the same key text. A different string in another class would
    /// point to a different entry.
    /// </summary>
    public const string CONTROLS_SCHEME_KEY = "controls scheme";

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

    /// <summary>
    /// Static copy of debugTouch, because static members such as IsMobile, DetectScreenPress and
    /// GetMouseButton cannot read an instance field.
    /// </summary>
    private static bool debugTouchStatic;

    private bool wasPointerBehaviourChanged;

    [SeparatorAttribute("Back Actions", true)]
    [SerializeField]
    private List<InputManager.GamepadUIBackAction> backActions;

    private Action submitAction;

    private Button uiBackButton;

    /// <summary>
    /// Serialized list, so entries set in the inspector are present at load.
    /// RemoveLastObjectBeforePopup names it as a stack of selections from popups opened on top of
    /// each other.
    /// </summary>
    [SerializeField]
    private List<GameObject> lastObjectBeforePopup;

    private GameObject lastSelectedObject;

    private float timeWithoutNavigation;

    [SeparatorAttribute("Colors", true)]
    [Header("Selected Colors")]
    public Color selectedBorderColor;

    public Color selectedFillColor;

    [Header("Light Bar Colors")]
    public Color defaultColor;

    public Color currentColor;

    private bool wasColorChanged;

    /// <summary>
    /// Two-level lookup: first by mapping, then by action name, to the InputAction. The string
    /// layer is why DoesActionExist and the private string overloads of IsKeyPressed, IsKeyDown and
    /// IsKeyUp take names.
    /// </summary>
    private Dictionary<InputManager.EInputMapping, Dictionary<string, InputAction>> inputMapping;

    private InputManager.EInputMapping currentMapping;

    private InputManager.EInputScheme currentScheme;

    private PlayerControls playerControls;

    private bool gamepadBeingUsed;

    private bool gamepadDetected;

    private bool askedForControllerPreferred;

    private bool controllerPreferredPanelOpen;

    private bool isKeyboardDisplayed;

    private float keyboardDismissCooldown;

    private float currentSensitivity;

    private float defaultSensitivityValue;

    private float defaultSensitivity;

    private float maxSensitivity;

    private bool startLeaveCooldown;

    private float maxLeaveCooldown;

    private float leaveCooldown;

    private bool actionPressed;

    private bool cursorSpawned;

    private bool cursorTimerStarted;

    private bool hideCursor;

    private float cursorCooldown;

    private float cursorTimer;

    private Vector3 lastPosition;

    private bool isInSteamOverlay;

    public bool IsInSteamOverlay
    {
        get
        {
            return false;
        }
    }

    public event Action<bool> OnGamepadBeingUsedChanged
    {
        add
        {
        }
        remove
        {
        }
    }

    private Action<bool> onGamepadBeingUsedChanged;

    /// <summary>
    /// Steamworks.NET callbacks fire only while their Callback object is still referenced. Keeping
    /// it in a field ties the registration to the lifetime of this manager.
    /// </summary>
    private Callback<GameOverlayActivated_t> onGameOverlayCallback;

    /// <summary>
    /// Held for the same reason as onGameOverlayCallback, so that dismissal notices from the
    /// floating gamepad keyboard keep arriving.
    /// </summary>
    private Callback<FloatingGamepadTextInputDismissed_t> onFloatingGamepadTextInputDismissedCallback;

    /// <summary>
    /// Handle to the running delayed light-bar coroutine, kept so StopSetLightBarColorCoroutine can
    /// stop it before another colour is applied.
    /// </summary>
    private Coroutine setLightBarColorCoroutine;

    public bool CursorSpawned()
    {
        return false;
    }

    public void SetCursorSpawned(bool spawned)
    {
    }

    public bool WasCursorHidden()
    {
        return false;
    }

    public void SetUiBackButton(Button button)
    {
    }

    public void SetUiSubmitAction(Action action)
    {
    }

    public Button GetUiBackButton()
    {
        return null;
    }

    public List<InputManager.GamepadUIBackAction> GetBackActions()
    {
        return null;
    }

    public Action GetSubmitAction()
    {
        return null;
    }

    public bool GetGamepadBeingUsed()
    {
        return false;
    }

    public bool GetGamepadDetected()
    {
        return false;
    }

    public bool CanSwitchControlSchemes()
    {
        return false;
    }

    public bool IsConsole()
    {
        return false;
    }

    public static bool IsMobile()
    {
        return false;
    }

    public bool IsMobileOrConsole()
    {
        return false;
    }

    public bool IsOnScreenKeyboardDisplayed()
    {
        return false;
    }

    public bool GetAskedForControllerPreferred()
    {
        return false;
    }

    public void SetLastObjectBeforePopup(GameObject obj)
    {
    }

    public List<GameObject> GetLastObjectBeforePopup()
    {
        return null;
    }

    public void SetLastSelectedObject(GameObject obj)
    {
    }

    public GameObject GetLastSelectedObject()
    {
        return null;
    }

    public void SetGamepadBeingUsed(bool used)
    {
    }

    protected override void Awake()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Start()
    {
    }

    protected override void OnDestroy()
    {
    }

    private void Update()
    {
    }

    public void AskUserForControllerPreferred(bool loginScene)
    {
    }

    public void SetControllerPreferred()
    {
    }

    public void SetControllerNotPreferred()
    {
    }

    public int GetControllerScheme()
    {
        return 0;
    }

    private bool IsUsingControllerScheme()
    {
        return false;
    }

    public InputManager.EInputScheme GetCurrentInputScheme()
    {
        return default;
    }

    public InputManager.EInputMapping GetCurrentMapping()
    {
        return default;
    }

    public void SwitchInputMapping(InputManager.EInputMapping eInput)
    {
    }

    private void ClearInputMap()
    {
    }

    public void RebuildInputMap()
    {
    }

    public PlayerInput GetPlayerInput()
    {
        return null;
    }

    public PlayerControls GetPlayerControls()
    {
        return null;
    }

    public bool IsGamepadConnected()
    {
        return false;
    }

    public bool IsControllerPreferred()
    {
        return false;
    }

    public static int GetBindingIndex(InputActionReference inputActionReference)
    {
        return 0;
    }

    public static string GetInputPrefsKey(InputManager.EInputScheme scheme, InputAction action, int bindingIndex)
    {
        return null;
    }

    private void LoadBindingOverride(InputActionReference inputReference)
    {
    }

    public InputActionReference GetMenuActionReferenceByName(string actionName)
    {
        return null;
    }

    public InputActionReference GetActionReferenceByName(string actionName)
    {
        return null;
    }

    /// <summary>
    /// T is passed one of the EInputAction enums. mapping defaults to None rather than to a real
    /// mapping.
    /// </summary>
    public InputAction GetInputAction<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None)
    {
        return default;
    }

    private bool DoesActionExist(string actionName, InputManager.EInputMapping mapping = InputManager.EInputMapping.None)
    {
        return false;
    }

    public string GetActionButtonName<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None)
    {
        return null;
    }

    /// <summary>
    /// Shared by the public IsKey overloads, which forward their mapping and scheme defaults
    /// unchanged.
    /// </summary>
    private bool IsActionTriggered<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    private bool IsActionDown<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    private bool IsActionUp<T>(T inputAction, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool WasAnActionPressed()
    {
        return false;
    }

    public void SetActionPressed(bool pressed)
    {
    }

    /// <summary>
    /// One overload per action enum lets the compiler pick the matching action set by the argument
    /// type, without a cast.
    /// </summary>
    public bool IsKeyPressed(InputManager.EInputAction_Menus action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyPressed(InputManager.EInputAction_GameControls action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyPressed(InputManager.EInputAction_TaskPanel action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyPressed(InputManager.EInputAction_Touch action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    private bool IsKeyPressed(string key, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    /// <summary>
    /// The KeyCode overloads take a raw key together with an action of the matching enum.
    /// </summary>
    public bool IsKeyPressed(KeyCode key, InputManager.EInputAction_Menus action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyPressed(KeyCode key, InputManager.EInputAction_GameControls action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyPressed(KeyCode key, InputManager.EInputAction_TaskPanel action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyPressed(KeyCode key, InputManager.EInputAction_Touch action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    private bool IsKeyPressed(KeyCode keyCode, string key, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyDown(InputManager.EInputAction_Menus action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyDown(InputManager.EInputAction_GameControls action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyDown(InputManager.EInputAction_TaskPanel action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyDown(InputManager.EInputAction_Touch action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    private bool IsKeyDown(string key, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyUp(InputManager.EInputAction_Menus action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyUp(InputManager.EInputAction_GameControls action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyUp(InputManager.EInputAction_TaskPanel action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public bool IsKeyUp(InputManager.EInputAction_Touch action, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    private bool IsKeyUp(string key, InputManager.EInputMapping mapping = InputManager.EInputMapping.None, InputManager.EInputScheme scheme = InputManager.EInputScheme.All)
    {
        return false;
    }

    public float GetSensitivity()
    {
        return 0;
    }

    public float GetSensitivityFromPrefs()
    {
        return 0;
    }

    public void SetSensitivity(float value)
    {
    }

    public void SetSensitivityToDefault()
    {
    }

    /// <summary>
    /// Signature matches SceneManager.activeSceneChanged, which passes the old scene first and the
    /// new one second.
    /// </summary>
    private void ActiveSceneChanged(Scene arg0, Scene arg1)
    {
    }

    public static bool GetMouseButton(int button)
    {
        return false;
    }

    public static bool GetMouseButtonDown(int button)
    {
        return false;
    }

    public static bool GetMouseButtonUp(int button)
    {
        return false;
    }

    public static bool DetectScreenPress(bool anyPhase)
    {
        return false;
    }

    public static bool DetectScreenRelease()
    {
        return false;
    }

    public void ChangeSelectOnUp(Selectable buttonToModify, Selectable targetButton)
    {
    }

    public void ChangeSelectOnDown(Selectable buttonToModify, Selectable targetButton)
    {
    }

    public void ChangeSelectOnRight(Selectable buttonToModify, Selectable targetButton)
    {
    }

    public void ChangeSelectOnLeft(Selectable buttonToModify, Selectable targetButton)
    {
    }

    public void RefreshClosebyNavigableObjectsCor(Selectable thisSelectable, List<Selectable> possibleObjectsOnUp, List<Selectable> possibleObjectsOnDown, List<Selectable> possibleObjectsOnLeft, List<Selectable> possibleObjectsOnRight)
    {
    }

    /// <summary>
    /// rows and columns describe how allButtons is laid out as a grid. aboveGrid and belowGrid are
    /// optional and default to null.
    /// </summary>
    public void AssignGridButtonNav(List<Selectable> allButtons, int rows, int columns, Selectable aboveGrid = null, Selectable belowGrid = null)
    {
    }

    public void AssignVerticalButtonsNav(List<Selectable> allButtons, Selectable leftSideOfButtons = null, Selectable rightSideOfButtons = null)
    {
    }

    public void AssignHorizontalButtonsNav(List<Selectable> allButtons, Selectable aboveButtons = null, Selectable belowButtons = null)
    {
    }

    public void InvokeBackButtionOnClick()
    {
    }

    public void InvokeBackAction()
    {
    }

    public void RemoveLastBackAction(string panelName)
    {
    }

    public void RemoveLastObjectBeforePopup()
    {
    }

    public void ClearBackAction()
    {
    }

    public void ClearBackButtion()
    {
    }

    public void InvokeSubmitAction()
    {
    }

    public void AddUiBackAction(InputManager.GamepadUIBackAction action)
    {
    }

    private void AddFriendsPanelListeners()
    {
    }

    private void RemoveFriendsPanelListeners()
    {
    }

    private void FriendsShowPressed(InputAction.CallbackContext obj)
    {
    }

    private void FriendsAddPressed(InputAction.CallbackContext obj)
    {
    }

    private void UserStatusPressed(InputAction.CallbackContext obj)
    {
    }

    private void AddCustomizationPanelListeners()
    {
    }

    private void RemoveCustomizationPanelListeners()
    {
    }

    private void CustomizationTabPaintBrushPressed(InputAction.CallbackContext obj)
    {
    }

    private void CustomizationSelectBuyButtons(InputAction.CallbackContext obj)
    {
    }

    private void CustomizationFavouritePressed(InputAction.CallbackContext obj)
    {
    }

    private void CustomizationPetInfoPressed(InputAction.CallbackContext obj)
    {
    }

    private void CustomizationClawPrizesPressed(InputAction.CallbackContext obj)
    {
    }

    private void CustomizationClawPullFirstButtonPressed(InputAction.CallbackContext obj)
    {
    }

    private void CustomizationClawPullSecondButtonPressed(InputAction.CallbackContext obj)
    {
    }

    private void SettingsPressed(InputAction.CallbackContext obj)
    {
    }

    private void ClientSettingsTabDownPressed(InputAction.CallbackContext obj)
    {
    }

    private void ClientSettingsTabUpPressed(InputAction.CallbackContext obj)
    {
    }

    private void AddBattlePassListeners()
    {
    }

    private void RemoveBattlePassListeners()
    {
    }

    private void BattlePassActivatePassPressed(InputAction.CallbackContext context)
    {
    }

    private void BattlePassPurchasePassPressed(InputAction.CallbackContext context)
    {
    }

    private void BattlePassRefreshPressed(InputAction.CallbackContext context)
    {
    }

    private void BattlePassInfoPressed(InputAction.CallbackContext context)
    {
    }

    public void SetLightBarColor()
    {
    }

    public void SetLightBarColor(Color color)
    {
    }

    public void SetLightBarColorDelay(Color color, float duration)
    {
    }

    private void StopSetLightBarColorCoroutine()
    {
    }

    /// <summary>
    /// The colour and duration are passed as arguments, so each run keeps the values it was started
    /// with.
    /// </summary>
    private IEnumerator C_SetLightBarColorDelay(Color color, float duration)
    {
        return null;
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t cb)
    {
    }

    private void OnFloatingGamepadTextInputDismissed(FloatingGamepadTextInputDismissed_t cb)
    {
    }

    private void CheckSteamOnScreenKeyboard()
    {
    }

    private void ShowOrDismissSteamOnScreenKeyboard(bool show, TMP_InputField inputField)
    {
    }

    public void SelectObjectAndAddBackAction(GameObject obj, InputManager.GamepadUIBackAction backAction)
    {
    }

    /// <summary>
    /// Done as a coroutine so that selecting the object and adding the back action can be spread
    /// over more than one frame.
    /// </summary>
    private IEnumerator C_SelectObjectAndAddBackAction(GameObject obj, InputManager.GamepadUIBackAction backAction)
    {
        return null;
    }

    private void ChangeSelectedObjectIfHidden()
    {
    }

    private void DisableRightStickMoveBinding()
    {
    }

    public void InvokeEventTriggerEvents(EventTrigger trigger)
    {
    }

    private void SetCursorTimer(bool start)
    {
    }

    private static bool IsPlayerMoving()
    {
        return false;
    }

    public InputManager()
    {
    }

    private void OnControllerPreferredAnswered(bool dontAskMe)
    {
    }

    private void OnControllerNotPreferredAnswered(bool dontAskMe)
    {
    }

    /// <summary>
    /// Unity stores serialized enum fields by their integer value, so adding a member in the middle
    /// of this or any enum below shifts the meaning of values already saved in scenes and prefabs,
    /// such as defaultMapping. Add new members only at the end.
    /// </summary>
    [Serializable]
    public enum EInputMapping
    {
        /// <summary>
        /// None is -1 so it sits outside the real mappings, which number from 0. It is the default
        /// argument of the lookup and query methods.
        /// </summary>
        None = -1,
        Deactivate,
        Menus,
        GameControls,
        TaskPanel,
        Touchscreen
    }

    /// <summary>
    /// Serialized by integer value like EInputMapping, so defaultInputScheme in existing scenes
    /// depends on this order staying the same.
    /// </summary>
    [Serializable]
    public enum EInputScheme
    {
        /// <summary>
        /// All is -1 so it stays apart from the concrete schemes, which number from 0. It is the
        /// default scheme argument of the IsAction and IsKey queries.
        /// </summary>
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

    /// <summary>
    /// The Serializable rule about member order applies here too. Insert new actions only after the
    /// last one.
    /// </summary>
    [Serializable]
    public enum EInputAction_GameControls
    {
        /// <summary>
        /// None is -1 so it cannot collide with Use, which is 0.
        /// </summary>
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

    /// <summary>
    /// Touch0 and Touch1 are the only two touch actions declared.
    /// </summary>
    [Serializable]
    public enum EInputAction_Touch
    {
        None = -1,
        Touch0,
        Touch1
    }

    /// <summary>
    /// Unity does not serialize delegate fields. An entry in backActions made in the inspector
    /// keeps only panelType and removeAfterInvoke, and its backAction is null until set in code.
    /// </summary>
    [Serializable]
    public class GamepadUIBackAction
    {
        /// <summary>
        /// The argument order is action, remove, panel, which differs from the order of the fields
        /// below.
        /// </summary>
        public GamepadUIBackAction(Action action, bool remove, string panel)
        {
        }

        /// <summary>
        /// Not serialized by Unity because it is a delegate. Entries built through the constructor
        /// are the ones that carry it.
        /// </summary>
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
