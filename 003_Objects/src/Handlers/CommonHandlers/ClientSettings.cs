/*
 * Runs the in-game settings panel: it loads saved PlayerPrefs values into static flags and UI
 * controls, writes them back when controls change, and pushes the results to the audio mixer, the
 * mic controller, the player and Unity's screen and quality APIs. OnEnable subscribes to audio
 * configuration changes, defers mic codec setup until the mic controller is initialized, then
 * calls ApplySettings; OnDisable unsubscribes and stops any mic test. Tabs are shown through
 * SetActivePanel and stepped by joystick in Update through IncreaseTab, and several lookups index
 * the tabs array by enum value. One prompt panel with yes and no buttons is shared by every
 * confirmation, and its listeners are rewired each time it opens. Player rows are kept in a
 * dictionary keyed by user ID for per-player updates, and the bug report tab builds its dropdowns
 * from reportInfos and sends the report through a coroutine that waits on a task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BestHTTP;
using Firebase;
using Firebase.Auth;
using Newtonsoft.Json;
using Objects;
using Objects.UI;
using Photon.Pun;
using Photon.Realtime;
using Photon.Voice;
using Photon.Voice.Unity;
using Photon.Voice.PUN;
using PlayFab;
using MapleUtils;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.Purchasing;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using AudioSettings = UnityEngine.AudioSettings;
using Debug = UnityEngine.Debug;

namespace Handlers.CommonHandlers;

public partial class ClientSettings : MonoBehaviour
{
    /// <summary>
    /// Values double as indexes into tabs, for example tabs[(int)EClientSettingsTabs.Players], and
    /// IncreaseTab passes a handler ID to SetActivePanel, which compares it with these values.
    /// Reordering the enum changes which tab entry each lookup reaches.
    /// </summary>
    [Serializable]
    public enum EClientSettingsTabs
    {
        Sound,
        Gameplay,
        Controls,
        Players,
        Account,
        BugReport,
        Leave
    }

    /// <summary>
    /// Binds one tab's enum value to its button, its content root and the scroll views inside it.
    /// SetActivePanel turns every entry off and then turns on the one whose tab matches.
    /// </summary>
    [Serializable]
    public struct ClientSettingsTab
    {
        public EClientSettingsTabs tab;
        public ModularUIButtonHandler tabHandler;
        public GameObject tabContent;
        /// <summary>
        /// SetActivePanel hides and resets each of these, except views whose GameObject name
        /// contains "Bug Report". SetBugReportScreenActive and ReportClicked switch the bug report
        /// tab's views by that same name test.
        /// </summary>
        public UnityEngine.UI.ScrollRect[] scrollRect;
    }
    
    /// <summary>
    /// Gamepad selectors for one tab, found with FirstOrDefault on type. Callers index the
    /// selectors list directly, so every tab reached this way needs an entry with enough selectors
    /// for the index used.
    /// </summary>
    [Serializable]
    public struct ClientSettingsGamepadSelectors
    {
        public EClientSettingsTabs type;
        public List<GamepadSelector> selectors;
    }
    
    /// <summary>
    /// Process-wide toggle states read by other code. ApplySettings reloads each one from
    /// PlayerPrefs and passes the flag's current value as the fallback, so a missing key leaves the
    /// flag as it was.
    /// </summary>
    public static bool EchoCancellation;
    public static bool NoMicMode;
    public static bool SilentFart;
    public static bool CensorChat;
    public static bool HideRoomCode;
    public static bool MuteNotifications;
    public static bool ScreenFlashDisabled;
    public static bool HideVoteBanners;
    public static bool CopyLink;
    public static bool HideChatToast;
    public static bool AutoSendSTT;
    
    /// <summary>
    /// PlayerPrefs keys. Several setters write the same text as a literal (for example "copy link",
    /// "censor chat", "Recorder Bit Rate"), so a key has to be changed in both places for reads and
    /// writes to stay matched.
    /// </summary>
    public const string MASTER_VOLUME_KEY = "master volume";
    public const string SFX_VOLUME_KEY = "sfx volume";
    public const string VOICE_VOLUME_KEY = "voice volume";
    public const string MUSIC_VOLUME_KEY = "music volume";
    public const string UI_VOLUME_KEY = "ui volume";
    public const string INPUT_TYPE_KEY = "input type";
    public const string MOVEMENT_TYPE_KEY = "movement type";
    private const string INPUT_DEVICE_KEY = "input device";
    public const string NO_MIC_MODE = "no mic mode";
    public const string MIC_AMP = "mic amp";
    public const string MIC_SENSITIVITY = "Vivox mic sensitivity";
    public const string AEC_ON = "aec on";
    public const string AEC_ON_PUBLIC = "aec on public";
    public const string MIC_BIT_RATE_KEY = "Recorder Bit Rate";
    public const string MIC_FRAME_DURATION_KEY = "Recorder Frame Duration";

    /// <summary>
    /// Exposed mixer parameter names, passed to UpdateVolume together with a decibel value.
    /// </summary>
    public const string MIXER_MASTER = "MasterVolume";
    public const string MIXER_MUSIC = "MusicVolume";
    public const string MIXER_SFX = "SfxVolume";
    public const string MIXER_UI = "UIVolume";
    
    private const string SILENT_FART = "silent fart";
    private const float MIC_TEST_VOLUME = 0.5f;
    public const string CENSOR_CHAT = "censor chat";
    public const string FULLSCREEN = "fullscreen";
    public const string LOW_QUALITY = "low quality";
    public const string DISABLE_SCREEN_FLASH = "disable screen flashing";
    public const string WIDTH = "width";
    public const string HEIGHT = "height";
    public const string COPY_LINK = "copy link";
    public const string HIDE_VOTE_BANNERS = "hide banners";
    public const string HIDE_VOTE_CARDS = "hide cards";

    public const string MUTE_NOTIFICATION = "mute notifications";
    public const string HIDE_CHAT_TOASTS = "hide chat toasts";
    public const string AUTO_SEND_STT = "auto send stt";
    public const string KEYBIND_PREFIX_KEY = "keybind ";

    /// <summary>
    /// Local Y positions for the support text. ToggleSupportText(true) uses -300 and
    /// ToggleSupportText(false) uses -175; x and z are kept.
    /// </summary>
    private const float SUPPORT_TEXT_DEFAULT_Y = -175f;
    private const float SUPPORT_TEXT_HARASSMENT_Y = -300f;

    private const string PLAYER_GRID_PREFERENCE = "PlayerGridPreference";
    
    #region Panel
    /// <summary>
    /// Must hold one entry per EClientSettingsTabs value, in enum order, because Update,
    /// ReportClicked, SetBugReportScreenActive and SetupGamepadNavigationActive index it with (int)
    /// of the enum.
    /// </summary>
    [Separator("Panel")]
    [Header("Panels/Tabs")]
    [SerializeField] private ClientSettingsTab[] tabs;

    /// <summary>
    /// When this is null, UpdateSliderMasterValue sets AudioListener.volume directly and ClosePanel
    /// quits the application instead of submitting the bug log.
    /// </summary>
    [SerializeField] private UnityEngine.Audio.AudioMixer globalAudioMixer;
    [SerializeField] private Animator animator;
    /// <summary>
    /// Tab last chosen through SetActivePanel. ReInitPanel reopens it, and IncreaseTab and the
    /// navigation setup start from it.
    /// </summary>
    private EClientSettingsTabs currentTab = EClientSettingsTabs.Sound;
    
    /// <summary>
    /// Gates main-menu behavior: joystick tab stepping in Update, leave-button and gamepad setup in
    /// ReInitPanel, and the menu button restore and map unload in ReturnToMain.
    /// </summary>
    private bool isMainMenu;
    /// <summary>
    /// While true, Update runs the tab-change check even with neutral sticks or on the player tab;
    /// the first such pass clears it.
    /// </summary>
    private bool isEnabling;
    private bool isClosingOrClosed = false;
    
    [Header("Leave Buttons")]
    [SerializeField] private GameObject mainMenuButton;
    [SerializeField] private GameObject quitButton;

    [Header("Version Texts")] 
    [SerializeField] private TextMeshProUGUI PluginVersionText;
    [SerializeField] private TextMeshProUGUI ClientVersionText;

    #endregion

    #region SoundSettings
    [Separator("Sound Tab")]
    [Header("Master Volume")]
    [SerializeField]
    private UnityEngine.UI.Slider masterVolume;

    [SerializeField] private TextMeshProUGUI masterVolumeText;
    /// <summary>
    /// Fallback values used when no volume is saved, and the values DefaultSettings assigns to the
    /// sliders. The same pattern holds for the voice, music, SFX, UI, mic amp and sensitivity
    /// defaults below.
    /// </summary>
    public int defaultMaster;
    [Header("Voice Volume")]
    [SerializeField]
    private UnityEngine.UI.Slider voiceVolume;

    [SerializeField] private TextMeshProUGUI voiceVolumeText;
    public int defaultVoice;
    [Header("Music/BG Volume")]
    [SerializeField]
    private UnityEngine.UI.Slider musicVolume;

    [SerializeField] private TextMeshProUGUI musicVolumeText;
    public int defaultMusic;
    [Header("SFX Volume")]
    [SerializeField]
    private UnityEngine.UI.Slider sfxVolume;

    [SerializeField] private TextMeshProUGUI sfxVolumeText;
    public int defaultSFX;
    [Header("UI Volume")]
    [SerializeField]
    private UnityEngine.UI.Slider uiVolume;

    [SerializeField] private TextMeshProUGUI uiVolumeText;
    public int defaultUI;
    [Header("Silent Farts")] [SerializeField]
    private UnityEngine.UI.Toggle silentFartToggle;

    [Header("No Mic Mode")] [SerializeField]
    public UnityEngine.UI.Toggle noMicModeToggle;

    [SerializeField] public GameObject noMicModeRow;

    [Header("Echo Cancellation")] [SerializeField]
    public UnityEngine.UI.Toggle echoCancellationToggle;

    [SerializeField] private GameObject echoCancellationRow;

    [Header("MIC Amp")]
    [SerializeField]
    private UnityEngine.UI.Slider micAmp;

    [SerializeField] private TextMeshProUGUI micAmpText;
    public int defaultMicAmp;
    [Header("MIC Sensitivity")]
    [SerializeField]
    private UnityEngine.UI.Slider voiceSensitivity;

    [SerializeField] private TextMeshProUGUI micSensitivityText;
    public int defaultMicSensitivity;

    [Header("Input Device")]
    [SerializeField]
    private TMP_Dropdown inputDevice;

    [Header("Mic Test")] [SerializeField] private GameObject startMicTestButton;
    [SerializeField] private GameObject stopMicTestButton;
    [SerializeField] private GameObject micTestSliderParent;
    [SerializeField] private GameObject micTestParent;
    [SerializeField] private UnityEngine.UI.Slider micTestSlider;

    /// <summary>
    /// Mic test state. movingToEchoChannel is set while a test toggle waits for the controller
    /// callback, so repeated clicks are only logged; returningToRoomChannel is set when that
    /// callback runs and cleared again if the test stopped. OnDisable resets all three.
    /// </summary>
    public bool testingMic;
    public bool movingToEchoChannel;
    public bool returningToRoomChannel;

    private int lastDeviceCount = 0;

    [Header("Sound Debug")] [SerializeField]
    private TMP_Dropdown micBitRateDropdown;

    [SerializeField] private GameObject micBitRateParent;

    [SerializeField] private TMP_Dropdown micFrameDurationDropdown;

    [SerializeField] private GameObject micFrameDurationParent;

    /// <summary>
    /// Bit-rate dropdown option i maps to entry i here, so the dropdown's option order must match
    /// this array. 30000, at index 1, is the fallback used by GetSelectedMicBitRate, ApplySettings
    /// and DefaultSettings.
    /// </summary>
    private int[] micBitrateValues = { 15000, 30000, 45000, 60000, 70000 };

    /// <summary>
    /// Frame-duration dropdown option i maps to entry i. The saved preference stores this index,
    /// not the duration.
    /// </summary>
    private OpusCodec.FrameDuration[] micFrameDurationValues =
    {
        OpusCodec.FrameDuration.Frame10ms,
        OpusCodec.FrameDuration.Frame20ms,
        OpusCodec.FrameDuration.Frame40ms
    };

    #endregion

    #region GameplaySettings
    [Separator("Gameplay Tab")]
    [Header("Resolution")] [SerializeField]
    private GameObject screenResolutionRow;
    [SerializeField] private TMP_Dropdown screenResolutions;

    [Header("Censor Chat")] [SerializeField]
    private UnityEngine.UI.Toggle censorChatToggle;

    [Header("Fullscreen")] [SerializeField]
    private GameObject fullscreenRow;
    [SerializeField] private UnityEngine.UI.Toggle fullscreenToggle;

    [Header("Fullscreen Flash")] [SerializeField]
    private UnityEngine.UI.Toggle disableScreenFlashToggle;

    [Header("Fullscreen")] [SerializeField] private UnityEngine.UI.Toggle lowQualityToggle;
    /// <summary>
    /// Each platform array is indexed by SetQualitySettings with 0 for low quality and 1 otherwise,
    /// so both arrays need at least two entries.
    /// </summary>
    [SerializeField] private UniversalRenderPipelineAsset[] mobileQualityPipelines;
    [SerializeField] private UniversalRenderPipelineAsset[] qualityPipelines;

    [Header("Copy Link")] [SerializeField] private UnityEngine.UI.Toggle copyLinkToggle;

    [Header("Hide Vote Banners")] [SerializeField]
    public UnityEngine.UI.Toggle hideVoteBannersToggle;

    [Header("Mute Notifications")] [SerializeField]
    public UnityEngine.UI.Toggle muteNotificationsToggle;

    [Header("Hide Chat Toasts")] [SerializeField]
    public UnityEngine.UI.Toggle hideChatToastsToggle;

    [Header("Auto Send Speech to Text")] [SerializeField]
    public UnityEngine.UI.Toggle autoSendSTTToggle;

    [Header("Mic Toggle")] 
    public GameObject micToggleBlocker;

    
    [Header("Gameplay Debug")] [SerializeField]
    private UnityEngine.UI.Toggle graphyToggle;

    [SerializeField] private GameObject graphyRow;

    #endregion

    #region ControlsSettings

    [Separator("Controls Tab")] 
    [Header("Input Type")]
    [SerializeField]
    private TMP_Dropdown inputType;

    [Header("Movement type")]
    [SerializeField]
    private TMP_Dropdown movementType;

    /// <summary>
    /// Overwritten by UpdateMovementType with the movement dropdown value and exposed through
    /// MobileMovementType.
    /// </summary>
    [SerializeField] private int mobileMovementType = 1;
    public int defaultMovementType;

    [Header("Controls Scheme")]
    [SerializeField]
    private int defaultControlsScheme = 0;
    /// <summary>
    /// 0 means keyboard and mouse and 1 means gamepad, as SetDefaultInput and
    /// UpdateControlsSchemePreference assign it.
    /// </summary>
    [SerializeField] private int chosenControlsScheme = 0;
    private bool isCurrentSchemeGamepad = false;

    [SerializeField] private GameObject standaloneContentParent;
    [SerializeField] private TMP_Dropdown controlsSchemeCycle;

    [SerializeField] private GameObject standaloneControlSchemeParent;
    [SerializeField] private GameObject standaloneKbmControls;
    [SerializeField] private GameObject standaloneGamepadControls;

    [SerializeField] private GameObject mobileContentParent;
    [SerializeField] private TMP_Dropdown controlsSchemeCycleMobile;

    [SerializeField] private GameObject mobileControlSchemeParent;
    [SerializeField] private GameObject mobileTouchControls;
    [SerializeField] private GameObject mobileGamepadControls;

    [SerializeField] private MobilebindHandler touchScreenToggle;
    [SerializeField] private MobilebindHandler joystickFixedToggle;
    [SerializeField] private MobilebindHandler joystickFloatingToggle;

    #endregion

    #region Player Settings

    [Separator("Players Tab")] 
    [Header("Player List")]
    [SerializeField] private CycleSettingHandler playerListViewCycle;
    [SerializeField] private Transform playersListRect;

    [SerializeField] private GameObject playerListParent;

    [SerializeField] private Transform playerListGridRect;
    [SerializeField] private GameObject playerListGridParent;

    [SerializeField] private GameObject playerRow;
    [SerializeField] private GameObject playerRowGrid;

    [SerializeField] private TMP_Text localGridPlayer;
    [SerializeField] private GameObject localHostIcon;
    [SerializeField] private GameObject[] emptyGridPlayers;
    [SerializeField] private GameObject emptyGridPlayersParent;

    /// <summary>
    /// Made interactable by KickPlayerClicked while any kick status is still being kicked, and
    /// turned off when the pardon prompt opens.
    /// </summary>
    [SerializeField]
    public UnityEngine.UI.Button pardonKickedPlayersButton;

    /// <summary>
    /// Row whose settings popup is open. SetPlayerSettingsPopup sets it to null when the popup
    /// closes or no row is given.
    /// </summary>
    private PlayerRow selectedRow;
    private bool refreshPlayerList;
    /// <summary>
    /// Rows built by SetUpPlayerList, keyed by user ID. Entries are added with Add, so each user ID
    /// may appear only once per build, and ClearPlayerList empties the dictionary before each
    /// rebuild.
    /// </summary>
    private Dictionary<string, PlayerRow> playerRows = new Dictionary<string, PlayerRow>();
    private bool isGridView = false;
    
    [Header("Player Row Settings Panel")]
    public GameObject playerSettingsPanel;

    /// <summary>
    /// Row tied to the shared popups. SetPromptPanel records its row here, ClosePopups calls into
    /// it, and SetPlayerSettingsPopup does nothing while it is null.
    /// </summary>
    public PlayerRow playerSettings;

    [Header("Prompt Panel")]
    [SerializeField]
    private GameObject promptPanel;

    [SerializeField] private TMP_Text promptHeader;
    [SerializeField] private TMP_Text promptText;
    [SerializeField] private ModularUIButtonHandler promptYesButton;
    [SerializeField] private ModularUIButtonHandler promptNoButton;
    
    #endregion

    #region Account Settings

    [Separator("Account Tab")] 
    [Header("Account")]
    [SerializeField]
    private TextMeshProUGUI friendId;

    [SerializeField] private TextMeshProUGUI userId;
    [SerializeField] private TextMeshProUGUI email;
    
    [SerializeField] private TMP_Dropdown authProviders;
    [SerializeField] private GameObject currentProviders;
    [SerializeField] private GameObject possibleProviders;
    [SerializeField] private GameObject providers;
    
    /// <summary>
    /// Each array needs two entries: index 0 is the show button, active while the value is masked,
    /// and index 1 is the hide button, active while it is shown.
    /// </summary>
    [SerializeField] private GameObject[] UIDButtons;
    [SerializeField] private GameObject[] EmailButtons;
    [SerializeField] private GameObject[] FriendIDButtons;
    
    [SerializeField] private GameObject SignInEmailPasswordPanel;
    [SerializeField] private TMP_InputField emailIF;
    [SerializeField] private TMP_InputField passwordIF;
    [SerializeField] private MainUIButtonHandler SignInButton;

    [SerializeField] private GameObject LinkLoadPanel;
    [SerializeField] private GameObject providerContainer;

    [SerializeField] private DocPopup docPopup;

    [SerializeField] private GameObject[] menuSceneItems;
    [SerializeField] private GameObject deleteButton;


    #endregion

    #region Bug Report

    [Serializable]
    private struct ReportCategoryInfo<T>
    {
        public T categoryType;
        public TranslationItem translation;
    }
    
    [Serializable]
    private struct ReportInfo
    {
        /// <summary>
        /// A main category with its subcategories. If subCategories is empty, SelectCategory()
        /// picks the main category at once instead of listing subcategories.
        /// </summary>
        public ReportCategoryInfo<IReportCategory> mainCategory;
        public ReportCategoryInfo<IReportSubCategory>[] subCategories;
    }
    
    [Separator("Bug Report Tab")]
    [Header("Bug Report")] 
    [SerializeField] private ReportInfo[] reportInfos;
    [SerializeField] private DropdownHelper categoryDropdown;
    [SerializeField] private DropdownHelper subCategoryDropdown;
    [SerializeField] private SimpleScrollingHelper subCategoryHelper;
    [SerializeField] private TMP_InputField description;
    [SerializeField] private MainUIButtonHandler sendButton;
    [SerializeField] private TextMeshProUGUI supportText;
    [SerializeField] private UnityEngine.UI.Image supportReportPlayer;

    /// <summary>
    /// Set by the SelectCategory and SelectSubCategory overloads. SubmitBugReport sends them
    /// through ToString, and a null category becomes a null field.
    /// </summary>
    private IReportCategory chosenMainCategory;
    private IReportSubCategory chosenSubCategory;

    /// <summary>
    /// Cleared by ResetBugReportScreen and copied to the clipboard by CopyBugReportId.
    /// </summary>
    private string cachedReportId;

    #endregion
    
    #region Gamepad Nav

    [Separator("Gamepad Nav")]
    [Header("Gamepad Nav")]
    [SerializeField] private GamepadNavHelper gamepadNavHelper;
    [SerializeField] private ClientSettingsGamepadSelectors[] gamepadSelectors;

    [SerializeField] private UnityEngine.UI.ScrollRect playerListScrollRect;

    [SerializeField] private InputRebindManager rebindManager;

    [Header("Sensitivity")]
    [SerializeField] private UnityEngine.UI.Slider standaloneControllerSensitivitySlider;
    [SerializeField] private TMP_Text standaloneControllerSensitivityValue;
    [SerializeField] private UnityEngine.UI.Slider mobileControllerSensitivitySlider;
    [SerializeField] private TMP_Text mobileControllerSensitivityValue;

    #endregion
    
    public int MobileMovementType => mobileMovementType;

    /// <summary>
    /// Sets process-wide Json.NET defaults so any later JsonConvert call without explicit settings
    /// writes null fields, including the voice subscription JSON in SubmitBugReport. It then
    /// registers the mixer with MasterAudioMixer.
    /// </summary>
    private void Awake()
    {
        JsonConvert.DefaultSettings = () =>
            new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Include // ensure null fields are serialized as null
            };

        MasterAudioMixer.SetMasterMixer(mixer: globalAudioMixer);
    }

    /// <summary>
    /// Shows the echo cancellation row and the mic toggle blocker, then hands mic setup to a
    /// callback that runs once the mic controller is initialized. ApplySettings loads all saved
    /// values at the end of OnEnable.
    /// </summary>
    private void OnEnable()
    {
        AudioSettings.OnAudioConfigurationChanged += OnAudioConfigurationChanged;

        echoCancellationRow.SetActive(true);

        micToggleBlocker.SetActive(true);
        // Bit rate and frame duration come from the dropdowns' current indexes; bit-rate index 1,
        // for example, gives 30000.
        MicController.WhenInitialized(() =>
        {
            var micPersistence = MicController.Instance.GetDeviceNamePersistence();
            // When no device-name persistence is installed, a PlayerPrefs-backed one is set under
            // INPUT_DEVICE_KEY. The local micPersistence stays null in this call, so savedMicName
            // is null and the FindMic step below is skipped on that run.
            if (micPersistence == null)
            {
                MicController.Instance.SetDeviceNamePersistence(new PlayerPrefDevicePersistence(INPUT_DEVICE_KEY));
            }
            
            Debug.Log("set up mic devices - mic settings");
            var bitRate = micBitrateValues[micBitRateDropdown.value];
            var frameDuration = micFrameDurationValues[micFrameDurationDropdown.value];
            // The properties are pushed once here and again after the channel exit below, whose
            // callback reports whether they were applied.
            MicController.Instance.PushSetMicProperties(bitRate, frameDuration);

            var savedMicName = micPersistence?.GetSavedDeviceNameSetting();
            if (!string.IsNullOrEmpty(savedMicName))
            {
                MicController.Instance.FindMic(savedMicName);
            }
            // While enabled, the prompt is shown without yes or no buttons during the channel
            // exit. It is hidden in the final callback only if the component is still enabled by
            // then.
            if (enabled)
            {
                promptPanel.SetActive(true);
                promptHeader.text =
                    "Vivox's microphone properties can only be changed without being in a vivox channel. Please wait while we disconnect from the current chat.";
                promptYesButton.gameObject.SetActive(false);
                promptNoButton.gameObject.SetActive(false);
                MicController.Instance.PushExitChannels((success, message) =>
                {
                    Debug.Log(
                        $"exiting channels after setting mic properties. {success}: {message}. set mic properties");
                    MicController.Instance.PushSetMicProperties(bitRate, frameDuration, (setSuccess, setMessage) =>
                    {
                        Debug.Log(
                            $"setting mic properties in clientsettings {setSuccess}: {setMessage}");
                        if (enabled)
                            promptPanel.SetActive(false);
                    });
                });
            }
            // SetValueWithoutNotify keeps the dropdown handlers from saving and pushing the same
            // values again. Array.IndexOf maps the values read above back to their option indexes.
            micBitRateDropdown.SetValueWithoutNotify(Array.IndexOf(micBitrateValues, bitRate));
            micFrameDurationDropdown.SetValueWithoutNotify(Array.IndexOf(micFrameDurationValues, frameDuration));
            PopulateInputDropDown();
        });

        ApplySettings();
    }

    /// <summary>
    /// Tells the controller to stop a running test before the local flags are cleared, so the
    /// controller is not left testing after the panel is disabled.
    /// </summary>
    private void OnDisable()
    {
        AudioSettings.OnAudioConfigurationChanged -= OnAudioConfigurationChanged;

        if (testingMic)
            MicController.Instance.PushTestingMic(false);
        testingMic = false;
        movingToEchoChannel = false;
        returningToRoomChannel = false;
    }

    /// <summary>
    /// Polls the controller every frame. On the player tab with both sticks vertically centered, a
    /// horizontal push of 0.5 or more either way flips the list view. In the main menu, a vertical
    /// push of 0.5 or more steps to the next tab entry when up and to the previous when down. The
    /// primary and secondary buttons run pardon and list-view toggling on any frame they are
    /// pressed.
    /// </summary>
    private void Update()
    {
        ControllerInputPoller controllerInput = ControllerInputPoller.instance;
        bool isPlayerListView = tabs[(int)EClientSettingsTabs.Players].tabContent.activeInHierarchy;

        if (isPlayerListView && controllerInput.rightJoystick.y == 0 && controllerInput.leftJoystick.y == 0)
        {
            UnreadyPlayer();
            if (controllerInput.rightJoystick.x >= 0.5f || controllerInput.leftJoystick.x >= 0.5f)
                TogglePlayerListView();
            else if (controllerInput.rightJoystick.x <= -0.5f || controllerInput.leftJoystick.x <= -0.5f)
                TogglePlayerListView();
        }

        if (isMainMenu)
        {
            // isEnabling forces one pass after enabling. Otherwise stepping tabs needs some stick
            // input and is blocked on the player tab, where horizontal input is handled above.
            bool changeTabs = isEnabling;
            if (!isPlayerListView)
                changeTabs |= controllerInput.rightJoystick != Vector2.zero || controllerInput.leftJoystick != Vector2.zero;

            if (changeTabs)
            {
                if (isEnabling) isEnabling = false;

                if (controllerInput.rightJoystick.y >= 0.5f || controllerInput.leftJoystick.y >= 0.5f)
                    IncreaseTab(false);
                else if (controllerInput.rightJoystick.y <= -0.5f || controllerInput.leftJoystick.y <= -0.5f)
                    IncreaseTab(true);
            }
        }

        if (controllerInput.Btn_PrimaryDown)
            PardonPlayersClicked();
        if (controllerInput.Btn_SecondaryDown)
            TogglePlayerListView();
    }
    
    #region Panel Stuff

    /// <summary>
    /// Reinitializes the settings panel, updating gamepad navigation and sets up the main menu buttons
    /// </summary>
    public void ReInitPanel()
    {
        // Gamepad navigation is turned on when this panel or any other UI is open.
        var isOpen = CheckOtherPanelsOpen() || CheckPanelOpen();
        gamepadNavHelper.SetGamepadNavigationActive(isOpen);
        
        // The path UITypesOpen/Settings Menu/Main Buttons must exist under this object; only the
        // individual buttons in the loop below may be missing.
        var uiTypesOpen = transform.Find("UITypesOpen");
        var settingsMenu = uiTypesOpen.Find("Settings Menu");
        var mainButtons = settingsMenu.Find("Main Buttons");
        // In the main menu, Setting and MOTD are shown and SettingsPanel is hidden; elsewhere the
        // reverse. Hand Tap Board is hidden in both cases.
        var buttonStates = new Dictionary<string, bool>
        {
            { "Setting", isMainMenu },
            { "MOTD", isMainMenu },
            { "Hand Tap Board", false },
            { "SettingsPanel", !isMainMenu}
        };
        foreach (var pair in buttonStates)
        {
            var button = mainButtons.Find(pair.Key);
            if (button == null)
                continue;
            button.gameObject.SetActive(pair.Value);
        }
        
        // Order in the main menu: leave buttons and tab navigation, then the current tab's content
        // is activated, then the gamepad selectables are set up.
        if (isMainMenu)
        {
            ToggleLeaveButton(LobbyController.Instance.InPlaytestingLobby);
            SetupNavigationFromCurrentTab();
        }

        SetActivePanel((int)currentTab);

        if (isMainMenu)
            SetupGamepad(LobbyController.Instance.InPlaytestingLobby);
    }

    public bool IsOpen() => enabled;

    /// <summary>
    /// Deselects every tab button and hides every tab's content and scroll views, resetting their
    /// scrollbars. It then selects and shows the tab whose enum value equals index. Scroll views
    /// named with "Bug Report" are left as they are, so the report screen keeps its state across
    /// tab switches. With no matching tab, FirstOrDefault returns a default struct with null
    /// references, so index must name a configured tab.
    /// </summary>
    public void SetActivePanel(int index)
    {
        currentTab = (EClientSettingsTabs)index;
        
        Array.ForEach(tabs, delegate(ClientSettingsTab t)
        {
            var scrollRects = t.scrollRect;

            t.tabHandler.Selected = false;
            foreach (var scrollRect in scrollRects)
            {
                if (scrollRect.gameObject.name.Contains("Bug Report")) continue;
                scrollRect.gameObject.SetActive(false);
                scrollRect.ResetScrollbar();
            }

            t.tabContent.SetActive(false);
        });
        
        var ct = tabs.FirstOrDefault(delegate(ClientSettingsTab t)
        {
            return index == (int)t.tab;
        });
        ct.tabHandler.Selected = true;
        ct.tabContent.SetActive(true);
    }

    /// <summary>
    /// Tab buttons in tabs array order. SetupNavigationFromCurrentTab indexes this by enum value,
    /// which also relies on the array following enum order.
    /// </summary>
    public ModularUIButtonHandler[] GetVerticalTabs() => tabs.Select(t => t.tabHandler).ToArray();

    /// <summary>
    /// Quits when no mixer is assigned; otherwise submits BugLog. ReturnToMain ends with this call.
    /// </summary>
    public void ClosePanel()
    {
        if (globalAudioMixer == null)
        {
            CloseApplication();
            return;
        }

        BugLog.Submit();
    }

    /// <summary>
    /// Deactivating the GameObject also triggers OnDisable, which stops any mic test and
    /// unsubscribes the audio handler.
    /// </summary>
    public void AnimationEvent_DisablePanel()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks whether the GameObject is active in the hierarchy, whereas IsOpen checks whether the
    /// component is enabled.
    /// </summary>
    public bool CheckPanelOpen()
    {
        return gameObject.activeInHierarchy;
    }
    
    public bool CheckOtherPanelsOpen() => GorillaUICloseManager.Instance.IsOtherUIOpen();

    public bool GetIsClosingOrClosed() => isClosingOrClosed;

    #endregion

    #region Gameplay

    /// <summary>
    /// Reads every saved preference into the static flags, sliders, dropdowns and toggles, pushes
    /// mic recording settings, rebuilds the resolution list and applies the saved fullscreen state.
    /// Unless isAppliedThroughDisable is true, it then runs each value handler so the mixer,
    /// movement, sensitivity labels and mic codec follow the loaded values. Prompt cancel buttons
    /// call this to put controls back to their saved state.
    /// </summary>
    public void ApplySettings(bool isAppliedThroughDisable = false)
    {
        // Each flag passes its current value as the fallback, so a flag set true elsewhere but
        // never saved stays true.
        EchoCancellation = PlayerPrefs.GetInt(AEC_ON, EchoCancellation ? 1 : 0) == 1;

        SilentFart = PlayerPrefs.GetInt(SILENT_FART, SilentFart ? 1 : 0) == 1;

        CensorChat = PlayerPrefs.GetInt(CENSOR_CHAT, CensorChat ? 1 : 0) == 1;

        ScreenFlashDisabled = PlayerPrefs.GetInt(DISABLE_SCREEN_FLASH, ScreenFlashDisabled ? 1 : 0) == 1;

        HideVoteBanners = PlayerPrefs.GetInt(HIDE_VOTE_BANNERS, HideVoteBanners ? 1 : 0) == 1;

        MuteNotifications = PlayerPrefs.GetInt(MUTE_NOTIFICATION, MuteNotifications ? 1 : 0) == 1;

        HideChatToast = PlayerPrefs.GetInt(HIDE_CHAT_TOASTS, HideChatToast ? 1 : 0) == 1;

        AutoSendSTT = PlayerPrefs.GetInt(AUTO_SEND_STT, AutoSendSTT ? 1 : 0) == 1;
        
        CopyLink = PlayerPrefs.GetInt(COPY_LINK, CopyLink ? 1 : 0) == 1;
        
        NoMicMode = PlayerPrefs.GetInt(NO_MIC_MODE, NoMicMode ? 1 : 0) == 1;

        // Volumes are stored as ints and fall back to the matching default field. Input type falls
        // back to 1, which UpdateDropdownInputTypeValue treats as push-to-talk.
        masterVolume.value = PlayerPrefs.GetInt(MASTER_VOLUME_KEY, defaultMaster);
        voiceVolume.value = PlayerPrefs.GetInt(VOICE_VOLUME_KEY, defaultVoice);
        musicVolume.value = PlayerPrefs.GetInt(MUSIC_VOLUME_KEY, defaultMusic);
        sfxVolume.value = PlayerPrefs.GetInt(SFX_VOLUME_KEY, defaultSFX);
        uiVolume.value = PlayerPrefs.GetInt(UI_VOLUME_KEY, defaultUI);
        inputType.value = PlayerPrefs.GetInt(INPUT_TYPE_KEY, 1);
        movementType.value = PlayerPrefs.GetInt(MOVEMENT_TYPE_KEY, defaultMovementType);

        // Passes the current device kind, cast to int, through the same 0-or-1 check as any scheme
        // number; OnControlsSchemeChanged writes it only when it differs from the saved scheme.
        SetControlsScheme((int)((gamepadNavHelper != null && gamepadNavHelper.IsUsingGamepad()) ? ControlType.Gamepad : ControlType.Keyboard));
     
        // Amplification and sensitivity are read as ints and written into the recording settings
        // with automatic volume control forced off, then pushed in one call.
        var recordingSettings = MicController.Instance.GetRecordingSettings();
        recordingSettings.AmplificationMultiplication = PlayerPrefs.GetInt(MIC_AMP, defaultMicAmp);
        recordingSettings.AutomaticVolumeControl = false;
        recordingSettings.Sensitivity = PlayerPrefs.GetInt(MIC_SENSITIVITY, defaultMicSensitivity);
        MicController.Instance.PushRecordingSettings(recordingSettings);

        // Saved resolution index, 0 when never stored.
        int resolutionIndex = PlayerPrefs.GetInt("resolution");

        // Options are built from Screen.resolutions in the same order, labeled "WxH", so an option
        // index is also an index into Screen.resolutions, which UpdateResolution and
        // GetResolutionIndex rely on.
        screenResolutions.ClearOptions();
        var options = Screen.resolutions.Select(r => $"{r.width}x{r.height}").Select(x => new TMP_Dropdown.OptionData(x)).ToList();
        screenResolutions.AddOptions(options);

        // Handle editor - store the data into variables because under the perfect circumstances, the editor will unnecessarily call the method
        // several times in UpdateResolution. (at least 2)
        bool fullscreenEditor = fullscreenToggle.isOn;
        bool lowQualityEditor = lowQualityToggle.isOn;

        // If the scene is Environment_Test, and the camera is not set on low settings, set the last index to the last-known resolution 
        bool isOpenEnvironmentScene = SceneManager.GetActiveScene().name is "Environment_Test" or "ModioFriendSplitscreen" && (!lowQualityEditor);
        
        // In the two named scenes, and only when low quality is off, the fullscreen and resolution
        // rows are hidden, the toggle mirrors the real screen state and the index is set past the
        // end so the clamp below picks the last resolution: with 8 resolutions, 8 becomes 7.
        // Elsewhere the dropdown's selection is applied only while the current quality level is
        // within qualityPipelines.
        fullscreenRow.SetActive(!isOpenEnvironmentScene);
        screenResolutionRow.SetActive(!isOpenEnvironmentScene);
        if (isOpenEnvironmentScene)
        {
            fullscreenToggle.isOn = Screen.fullScreen;
            resolutionIndex = Screen.resolutions.Length;
        }
        else if (qualityPipelines.Length - 1 >= QualitySettings.GetQualityLevel()) UpdateResolution();
        
        // The clamp keeps a stale saved index in range: with 5 resolutions, a saved 9 becomes 4.
        resolutionIndex = Mathf.Min(resolutionIndex, Screen.resolutions.Length - 1);
        screenResolutions.value = resolutionIndex;
        // Fullscreen follows only the FULLSCREEN key that OnFullscreenChanged writes; a missing
        // key means windowed.
        if (PlayerPrefs.GetInt("fullscreen") == 1)
        {
            Screen.fullScreen = true;
        }
        else
        {
            Screen.fullScreen = false;
        }

        // Set settings back up because they've been changed in the editor
        if (isOpenEnvironmentScene)
        {
            fullscreenToggle.isOn = fullscreenEditor;
            lowQualityToggle.isOn = lowQualityEditor;
        }
        // Toggles are set after the static flags so each shows the loaded value. Unassigned
        // toggles are skipped here, unlike in DefaultSettings.
        if (copyLinkToggle) copyLinkToggle.isOn = CopyLink;
        if (muteNotificationsToggle) muteNotificationsToggle.isOn = MuteNotifications;
        if (hideVoteBannersToggle) hideVoteBannersToggle.isOn = HideVoteBanners;
        if (echoCancellationToggle) echoCancellationToggle.isOn = EchoCancellation;
        if (silentFartToggle) silentFartToggle.isOn = SilentFart;
        if (censorChatToggle) censorChatToggle.isOn = CensorChat;
        if (disableScreenFlashToggle) disableScreenFlashToggle.isOn = ScreenFlashDisabled;
        if (hideChatToastsToggle) hideChatToastsToggle.isOn = HideChatToast;
        if (autoSendSTTToggle) autoSendSTTToggle.isOn = AutoSendSTT;
        if (noMicModeToggle) noMicModeToggle.isOn = NoMicMode;
        
        // With isAppliedThroughDisable true, the stored values are only shown, and nothing is
        // pushed again to the mixer, player, sensitivity labels or mic codec.
        if (!isAppliedThroughDisable)
        {
            UpdateSliderMasterValue();
            UpdateSliderVoiceValue();
            UpdateSliderMusicValue();
            UpdateSliderSFXValue();
            UpdateSliderUIValue();
            UpdateMicAmpValue();
            UpdateMicSensitivityValue();
            UpdateMovementType();
            UpdateSensitivitySlider();
            // The saved bit rate is turned back into an option index by value: a saved 45000
            // becomes index 2 and is pushed again.
            OnMicBitRateChanged(Array.IndexOf(micBitrateValues, PlayerPrefs.GetInt("Recorder Bit Rate", 30_000)));
            OnMicFrameDurationChanged(PhotonToUnityOpusCodec.DurationToDefaultInt);
        }
    }

    /// <summary>
    /// Puts the default fields and off states into every control, then calls ApplySettings.
    /// ApplySettings reloads PlayerPrefs into the same controls, so the defaults remain only where
    /// a change handler stored them before that reload.
    /// </summary>
    public void DefaultSettings()
    {
        masterVolume.value = defaultMaster;
        voiceVolume.value = defaultVoice;
        musicVolume.value = defaultMusic;
        sfxVolume.value = defaultSFX;
        uiVolume.value = defaultUI;

        muteNotificationsToggle.isOn = (false);
        hideVoteBannersToggle.isOn = (false);
        copyLinkToggle.isOn = (false);
        echoCancellationToggle.isOn = (false);
        silentFartToggle.isOn = (false);
        censorChatToggle.isOn = (false);
        disableScreenFlashToggle.isOn = (false);
        hideChatToastsToggle.isOn = (false);
        autoSendSTTToggle.isOn = (false);
        noMicModeToggle.isOn = (false);
        inputType.value = 1;
        movementType.value = defaultMovementType;
        
        micAmp.value = defaultMicAmp;
        voiceSensitivity.value = defaultMicSensitivity;
        // 30000 sits at index 1 of micBitrateValues.
        micBitRateDropdown.value = Array.IndexOf(micBitrateValues, 30_000);
        micFrameDurationDropdown.value = PhotonToUnityOpusCodec.DurationToDefaultInt;

        SetControlsScheme((int)((gamepadNavHelper != null && gamepadNavHelper.IsUsingGamepad()) ? ControlType.Gamepad : ControlType.Keyboard));

        ApplySettings();
    }

    /// <summary>
    /// In game, the main-menu button is shown; otherwise the quit button. ReInitPanel passes
    /// whether the lobby is a playtesting lobby.
    /// </summary>
    private void ToggleLeaveButton(bool InGame)
    {
        mainMenuButton.SetActive(InGame);
        quitButton.SetActive(!InGame);
    }

    /// <summary>
    /// In the main menu, finds the settings menu buttons by fixed child names, restoring Setting
    /// and MOTD, hiding Hand Tap Board and hiding the settings panel; each step is skipped when its
    /// object is missing. ClosePanel runs in every case.
    /// </summary>
    public void ReturnToMain()
    {
        GorillaComputer.instance.isConnectedToMaster = NetworkSystem.Instance.WrongVersion;

        if (isMainMenu)
        {
            var uiTypesOpen = transform.Find("UITypesOpen");
            var settingsMenu = uiTypesOpen.Find("Settings Menu");
            if (settingsMenu)
            {
                var mainButtons = settingsMenu.Find("Main Buttons");
                if (mainButtons)
                {
                    var settingButton = mainButtons.Find("Setting");
                    if (settingButton)
                    {
                        settingButton.gameObject.SetActive(true);
                    }

                    var motdButton = mainButtons.Find("MOTD");
                    if (motdButton)
                    {
                        motdButton.gameObject.SetActive(true);
                    }

                    var handBoardButton = mainButtons.Find("Hand Tap Board");
                    if (handBoardButton)
                    {
                        handBoardButton.gameObject.SetActive(false);
                    }
                }
                
                var settingsPanel = settingsMenu.Find("SettingsPanel");
                if (settingsPanel)
                {
                    settingsPanel.gameObject.SetActive(false);
                }
            }
            // World darkening is cleared, and the custom map is unloaded unless its loaded mod ID
            // equals the local PlayFab player ID.
            CustomMapManager.darkenWorld = false;
            if (CustomMapManager.loadedMapModId != PlayFabAuthenticator.instance.GetPlayFabPlayerId())
            {
                CustomMapManager.UnloadMap();
            }
        }

        ClosePanel();
    }
    
    public void CloseApplication()
    {
        Application.Quit();
    }

    #endregion

    #region Sound Settings

    /// <summary>
    /// Saves the slider as an int first. Without a mixer, AudioListener.volume is set linearly, so
    /// slider 75 gives 0.75, and the label shows the rounded value. With a mixer, the value is
    /// turned into decibels as 20·log10(v/100) and passed to UpdateVolume with the label.
    /// </summary>
    public void UpdateSliderMasterValue()
    {
        PlayerPrefs.SetInt(MASTER_VOLUME_KEY, (int)masterVolume.value);
        if (globalAudioMixer == null)
        {
            AudioListener.volume = (masterVolume.value / 100f);
            masterVolumeText.text = masterVolume.value.ToString("0");
        }
        else
        {
            var pp = PlayerPrefs.GetInt(MASTER_VOLUME_KEY, defaultMaster);
            // pp is the value just saved, so Max(Min(pp, slider), pp) resolves to that integer:
            // slider 50 gives 20·log10(0.5), about -6.02 dB, and slider 100 gives 0 dB.
            UpdateVolume(MIXER_MASTER, Mathf.Log10(Mathf.Max(Mathf.Min(pp, masterVolume.value), PlayerPrefs.GetInt(MASTER_VOLUME_KEY, defaultMaster)) / 100f) * 20,
                masterVolumeText);
        }
    }

    /// <summary>
    /// Parses the fixed name "Voice" into the loudness category enum and assigns it to every rig in
    /// GorillaParent.instance.vrrigs.
    /// </summary>
    public void UpdateSliderVoiceValue()
    {
        var categoryName = "Voice";
        var categoryType = (TurnBased_Controller.VoiceChatLoudnessCategory)Enum.Parse(typeof(TurnBased_Controller.VoiceChatLoudnessCategory), categoryName);
        foreach (var player in GorillaParent.instance.vrrigs)
        {
            player.SetVoiceChatLoudnessCategory(categoryType);
        }
    }

    /// <summary>
    /// Clamps the music slider between the saved music value and 100 before converting to decibels:
    /// with 40 saved, slider 30 becomes 40, about -7.96 dB, and slider 80 gives about -1.94 dB.
    /// </summary>
    public void UpdateSliderMusicValue()
    {
        voiceVolume.value = defaultVoice;
        UpdateVolume(MIXER_MUSIC, Mathf.Log10(Mathf.Clamp(musicVolume.value, PlayerPrefs.GetInt(MUSIC_VOLUME_KEY, defaultMusic), 100f) / 100f) * 20,
            musicVolumeText);
    }

    /// <summary>
    /// Same clamp and conversion for SFX: slider 100 gives 0 dB, and slider 60 over a saved 60
    /// gives about -4.44 dB.
    /// </summary>
    public void UpdateSliderSFXValue()
    {
        UpdateVolume(MIXER_SFX, Mathf.Log10(Mathf.Clamp(sfxVolume.value, PlayerPrefs.GetInt(SFX_VOLUME_KEY, defaultSFX), 100f) / 100f) * 20,
            sfxVolumeText);
    }

    /// <summary>
    /// Same mapping for the UI parameter: slider 25 over a saved 10 gives about -12.04 dB.
    /// </summary>
    public void UpdateSliderUIValue()
    {
        UpdateVolume(MIXER_UI, Mathf.Log10(Mathf.Clamp(uiVolume.value, PlayerPrefs.GetInt(UI_VOLUME_KEY, defaultUI), 100f) / 100f) * 20,
            uiVolumeText);
    }

    /// <summary>
    /// Only updates the amplification label, rounded to a whole number.
    /// </summary>
    public void UpdateMicAmpValue()
    {
        micAmpText.text = micAmp.value.ToString("0");
    }

    /// <summary>
    /// Compares the slider with the saved sensitivity and passes one value to
    /// UpdateSensitivityValue. Lowering or keeping it passes the slider; raising it during a mic
    /// test passes the saved value. With 40 saved, slider 55 passes 40 during a test and 55
    /// otherwise.
    /// </summary>
    public void UpdateMicSensitivityValue()
    {
        int prevValue = PlayerPrefs.GetInt(MIC_SENSITIVITY, defaultMicSensitivity);
        if (voiceSensitivity.value <= prevValue)
            UpdateSensitivityValue(voiceSensitivity.value, micSensitivityText);
        else if (testingMic)
            UpdateSensitivityValue(prevValue, micSensitivityText);
        else
            UpdateSensitivityValue(voiceSensitivity.value, micSensitivityText);
    }

    /// <summary>
    /// Copies the toggle into EchoCancellation. If that differs from the saved AEC_ON value, where
    /// a missing key counts as off, the prompt opens: yes goes to EchoCancellationConfirmation, and
    /// no hides the prompt and reloads settings, which puts the toggle back to the saved state. A
    /// value that matches the saved one is simply written again.
    /// </summary>
    public void EchoCancellationChange()
    {
        if(echoCancellationToggle == null)
        {
            return;
        }

        //It starts as false but then when toggling from the settings settled we are toggling and then need to confirm
        EchoCancellation = echoCancellationToggle.isOn;

        //We were "off" from the starting state so this is a legitimate toggle (technically we havent actually toggled a setting its the same currentState as the starting point)
        if(EchoCancellation != (PlayerPrefs.GetInt(AEC_ON, 0 /* the default/"off" state for this setting */) == 1))
        {
            promptPanel.SetActive(true);

            promptHeader.text =
                "Vivox's had some trouble with echo cancellation, so this option must be reapplied. Do you wish to proceed?";

            promptYesButton.gameObject.SetActive(true);
            // The prompt buttons are shared, so their listeners are cleared before adding new
            // ones; otherwise earlier prompt actions would fire on the same press.
            promptYesButton.onSelectedEvent.RemoveAllListeners();
            promptYesButton.onSelectedEvent.AddListener(EchoCancellationConfirmation);

            promptNoButton.gameObject.SetActive(true);
            promptNoButton.onSelectedEvent.RemoveAllListeners();
            promptNoButton.onSelectedEvent.AddListener(() =>
            {
                promptPanel.SetActive(false);
                ApplySettings();
            });

        }
        else
        {
            PlayerPrefs.SetInt(AEC_ON, EchoCancellation ? 1 : 0);
        }
    }

    /// <summary>
    /// Saves the flag under both AEC keys, resets the mic test UI and hides the prompt buttons. It
    /// then leaves the voice channels and, once that completes, rejoins the current room by name as
    /// a solo join, showing the join status with only the no button. PhotonNetwork.CurrentRoom must
    /// be non-null when the exit callback runs.
    /// </summary>
    public void EchoCancellationConfirmation()
    {
        PlayerPrefs.SetInt(AEC_ON, (EchoCancellation ? 1 : 0));
        PlayerPrefs.Save();
        PlayerPrefs.SetInt(AEC_ON_PUBLIC, (EchoCancellation ? 1 : 0));
        PlayerPrefs.Save();
        testingMic = false;
        startMicTestButton.SetActive(true);
        stopMicTestButton.SetActive(false);
        micTestSliderParent.SetActive(false);

        promptYesButton.gameObject.SetActive(false);
        promptNoButton.gameObject.SetActive(false);
        Debug.Log($"aec changed. exit channels");

        MicController.Instance.PushExitChannels((success, message) =>
        {
            Debug.Log(
                $"exiting channels after aec changed. {success}: {message}. rejoin room chat");

            promptHeader.text =
                "Forcing rejoin of voice chat... (You can restart the game instead to apply right away. Disable the Echo Cancellation setting and Custom Maps first.)";
            // The join callback shows the prompt again, so the result is visible even if something
            // hid the panel in the meantime.
            NetworkSystem.Instance.AttemptToJoinSpecificRoom(PhotonNetwork.CurrentRoom.Name, JoinType.Solo,
                delegate (GorillaNot.JoinRoomStatus status, string joinMessage)
                {
                    promptPanel.SetActive(true);
                    promptHeader.text = $"Attempt to join room finished. Join status: {status}. Message: {joinMessage}";
                    promptYesButton.gameObject.SetActive(false);
                    promptNoButton.gameObject.SetActive(true);
                });
        });
    }

    /// <summary>
    /// Same confirm pattern as echo cancellation, but a missing NO_MIC_MODE key counts as 1. With
    /// no saved key, switching the toggle on matches that fallback and is saved without a prompt,
    /// while switching it off opens the prompt.
    /// </summary>
    public void NoMicModeChange()
    {
        if (noMicModeToggle == null)
        {
            return;
        }

        // It starts as false but then when toggling from the settings settled we are toggling and then need to confirm
        NoMicMode = noMicModeToggle.isOn;

        //We were "off" from the starting state so this is a legitimate toggle (technically we havent actually toggled a setting its the same currentState as the starting point)
        if (NoMicMode != (PlayerPrefs.GetInt(NO_MIC_MODE, 1 /* the default/"off" state for this setting */) == 1))
        {
            promptPanel.SetActive(true);

            promptHeader.text =
                "This option needs to reinitialize your mic. Do you wish to proceed?";

            promptYesButton.gameObject.SetActive(true);
            promptYesButton.onSelectedEvent.RemoveAllListeners();
            promptYesButton.onSelectedEvent.AddListener(NoMicModeChangeConfirmation);

            promptNoButton.gameObject.SetActive(true);
            promptNoButton.onSelectedEvent.RemoveAllListeners();
            promptNoButton.onSelectedEvent.AddListener(() =>
            {
                promptPanel.SetActive(false);
                ApplySettings();
            });

        }
        else
        {
            PlayerPrefs.SetInt(NO_MIC_MODE, NoMicMode ? 1 : 0);
        }
    }

    /// <summary>
    /// Saves the chosen state and resets the mic test UI, then reuses the same prompt for a restart
    /// warning with fresh yes and no actions. The no action hides the prompt and reloads settings.
    /// </summary>
    public void NoMicModeChangeConfirmation()
    {
        PlayerPrefs.SetInt(NO_MIC_MODE, NoMicMode ? 1 : 0);
        PlayerPrefs.Save();
        testingMic = false;
        startMicTestButton.SetActive(true);
        stopMicTestButton.SetActive(false);
        micTestSliderParent.SetActive(false);

        promptHeader.text =
            "This setting requires you to restart your game to change. Are you sure you want to do this setting?";

        promptYesButton.gameObject.SetActive(true);
        promptYesButton.onSelectedEvent.RemoveAllListeners();
        promptYesButton.onSelectedEvent.AddListener(() =>
        {
            promptPanel.SetActive(false);
            NoMicMode = !NoMicMode;
            PlayerPrefs.SetInt(NO_MIC_MODE, NoMicMode ? 1 : 0);
        });

        promptNoButton.gameObject.SetActive(true);
        promptNoButton.onSelectedEvent.RemoveAllListeners();
        promptNoButton.onSelectedEvent.AddListener(() =>
        {
            promptNoButton.gameObject.SetActive(false);
            promptPanel.SetActive(false);
            ApplySettings();
        });
    }

    /// <summary>
    /// Sets only the static flag from the toggle; nothing is written to PlayerPrefs here.
    /// </summary>
    public void SilentFartChange()
    {
        if (silentFartToggle == null)
        {
            return;
        }

        SilentFart = silentFartToggle.isOn;
    }

    /// <summary>
    /// Maps the option index to a bit rate (index 3 gives 60000), saves it and pushes it together
    /// with the saved frame duration.
    /// </summary>
    public void OnMicBitRateChanged(int optionIndex)
    {
        var bitRate = micBitrateValues[optionIndex];
        Debug.Log($"Setting mic bit rate to {bitRate}");
        PlayerPrefs.SetInt("Recorder Bit Rate", bitRate);
        PlayerPrefs.Save();
        MicController.Instance.PushSetMicProperties(bitRate, GetSelectedMicFrameDuration());
    }

    /// <summary>
    /// Returns the saved bit rate, or 30000 when none is stored.
    /// </summary>
    public int GetSelectedMicBitRate()
    {
        return PlayerPrefs.GetInt("Recorder Bit Rate", 30_000);
    }

    /// <summary>
    /// The frame-duration preference holds an array index, so a stored 1 selects
    /// micFrameDurationValues[1], the 20 ms entry.
    /// </summary>
    public OpusCodec.FrameDuration GetSelectedMicFrameDuration()
    {
        return micFrameDurationValues[PlayerPrefs.GetInt("Recorder Frame Duration", PhotonToUnityOpusCodec.DurationToDefaultInt)];
    }

    /// <summary>
    /// Stores the option index rather than the duration, matching GetSelectedMicFrameDuration, and
    /// pushes it with the saved bit rate.
    /// </summary>
    public void OnMicFrameDurationChanged(int optionIndex)
    {
        var duration = micFrameDurationValues[optionIndex];
        Debug.Log($"Setting mic frame duration to {duration}");
        PlayerPrefs.SetInt("Recorder Frame Duration", optionIndex);
        PlayerPrefs.Save();
        MicController.Instance.PushSetMicProperties(GetSelectedMicBitRate(), duration);
    }

    private void OnAudioConfigurationChanged(bool deviceWasChanged) => Debug.Log("Reload the test Input to check for new mic devices");

    /// <summary>
    /// Dropdown value 1 turns push-to-talk on and any other value turns it off; the controller is
    /// assigned only when its state differs. The value is saved, and the mic toggle blocker is
    /// shown only for value 0.
    /// </summary>
    public void UpdateDropdownInputTypeValue()
    {
        if (inputType == null)
        {
            return;
        }

        var newPushToTalk = inputType.value == 1;
        if (MicController.Instance.PushToTalk != newPushToTalk)
        {
            MicController.Instance.PushToTalk = newPushToTalk;
        }
        PlayerPrefs.SetInt(INPUT_TYPE_KEY, inputType.value);

        // Make sure the mic button is set to the next mode
        micToggleBlocker.SetActive(inputType.value == 0);
    }

    /// <summary>
    /// Copies the dropdown value into mobileMovementType and sends it to the player.
    /// </summary>
    public void UpdateMovementType()
    {
        if (movementType == null)
            return;

        mobileMovementType = movementType.value;
        GTPlayer.Instance.UpdateMovementType(mobileMovementType);
    }

    private void RefreshInputDeviceList()
    {
        PopulateInputDropDown();
    }

    /// <summary>
    /// Disables the dropdown and returns unless the voice client is connected to the master server
    /// and a device list already exists. Otherwise it fetches a fresh device list, rebuilds the
    /// options, stores the default device name when no device key exists yet, and selects the saved
    /// device. When the saved name differs from the focused device, SetInputDevice applies the
    /// selection.
    /// </summary>
    public void PopulateInputDropDown()
    {
        Debug.Log("Populating input devices");
        // Get the config
        if (!PhotonVoiceNetwork.Instance.ClientState.Equals(ClientState.ConnectedToMasterServer) ||
            MicController.devOptions.Count <= 0)
        {
            Debug.Log("Disallowing dropdown changes because we aren't connected to master.");
            inputDevice.enabled = false;
            return;
        }

        //start from scratch
        inputDevice.ClearOptions();
        // Refetched after the emptiness check above, so the count logged and used below is the
        // fresh list's.
        MicController.devOptions = MicController.Instance.GetAvailableDevices();
        //add options to list
        var options = new List<TMP_Dropdown.OptionData>();
        foreach (var i in MicController.devOptions)
        {
            options.Add(new TMP_Dropdown.OptionData(i));
        }
        Debug.Log(
            $"MIC DEBUG: Config is ready. {MicController.devOptions.Count} options to choose from: {string.Join(", ", MicController.devOptions)}");

        //add missing configuration key
        if (!PlayerPrefs.HasKey(INPUT_DEVICE_KEY))
        {
            PlayerPrefs.SetString(INPUT_DEVICE_KEY, MicController.Instance.GetDeviceNamePersistence().GetDefaultDeviceName());
        }

        inputDevice.enabled = true;

        var config = MicController.Instance.GetDeviceNamePersistence().GetSavedDeviceNameSetting();
        Debug.Log($"Try to set dropdown value to config '{config}'");
        // With devices [A, B, C] and a saved C, idx becomes 2. With a saved D, idx stays 0, and
        // SetInputDevice still runs because D is not the focused device.
        var hasConfiguredDevice = config != null && MicController.devOptions.Contains(config);
        var idx = 0;
        //place the config as the current setting
        if (hasConfiguredDevice)
        {
            idx = MicController.devOptions.FindIndex(val => val.Equals(config));
        }

        //mic was found and loaded. set the dropdown to that mic.
        inputDevice.options = options;
        inputDevice.value = idx;
        inputDevice.RefreshShownValue();
        lastDeviceCount = MicController.devOptions.Count;
        if (config != null && !MicController.Instance.FocusedDeviceName.Equals(config))
        {
            SetInputDevice();
        }
    }

    //sets the mic input to the dropdown opption
    public void SetInputDevice()
    {
        if (inputDevice == null)
        {
            return;
        }

        if (GorillaComputer.instance.isConnectedToMaster)
        {
            //check if dropdown is possible
            if (inputDevice.options.Count == 0)
            {
                return;
            }

            var dropdownSelection = inputDevice.options[inputDevice.value].text;
            Debug.Log($"Players selecting a new mic: {dropdownSelection}");

            //check if the mic is already selected
            if (!string.IsNullOrEmpty(inputDevice.options[inputDevice.value].text))
            {
                return;
            }
        }

        // Saves the dropdown index and the device name under separate keys, asks the controller to
        // find that name, then refreshes the test buttons.
        PlayerPrefs.SetInt("audio device", inputDevice.value);
        PlayerPrefs.SetString("audio device Key", inputDevice.options[inputDevice.value].text);

        var micName = inputDevice.options[inputDevice.value].text;
        MicController.Instance.FindMic(micName);

        ReloadTestMicButton();
    }

    /// <summary>
    /// Shows the start or stop button and the level slider according to testingMic.
    /// </summary>
    private void ReloadTestMicButton()
    {
        startMicTestButton.SetActive(!testingMic);
        stopMicTestButton.SetActive(testingMic);

        micTestSliderParent.SetActive(testingMic);
    }

    /// <summary>
    /// Without a master connection, it asks the controller to flip testing directly. With one, only
    /// one request runs at a time: movingToEchoChannel blocks repeats until the controller's
    /// callback flips testingMic, and starting a test also joins the room voice channel. The
    /// buttons are refreshed right away, before any callback, so they still show the previous
    /// state.
    /// </summary>
    public async void ToggleMicTesting()
    {
        if (!GorillaComputer.instance.isConnectedToMaster)
        {
            MicController.Instance.PushTestingMic(!testingMic);
        }
        else
        {
            if (movingToEchoChannel)
            {
                Debug.Log($"New ToggleMicTesting invoked. testingMic is {testingMic}");
            }
            else
            {
                // Set before the request so a second click during the wait takes the logging
                // branch above.
                movingToEchoChannel = true;
                returningToRoomChannel = false;
                Debug.Log($"Moving to echo channel, and will return to room soon");
                MicController.Instance.ToggleMicTesting((-2608f, -15913f), message =>
                {
                    Debug.Log(
                        $"vivox mic testing. we should be in the room echo channel {message}. new test mic state is {!testingMic}");
                    testingMic = !testingMic;
                    movingToEchoChannel = false;
                    returningToRoomChannel = true;
                    if (testingMic)
                    {
                        // if we are waiting until now to join the lobby channel in case `set lobby recording` is false.
                        // because you dont join the vivox channel on lobby join if that is false.
                        // then mic testing this puts you in the channel and you'd stay in the channel indefinitely even being in other lobbies across sessions because you dont rejoin the channel if already joined
                        PhotonNetworkController.Instance.JoinVivoxChannel();
                    }
                    else
                    {
                        returningToRoomChannel = false;
                    }
                });
            }
        }

        ReloadTestMicButton();
    }

    public void ShowStartMicTestUI()
    {
        startMicTestButton.SetActive(false);
        stopMicTestButton.SetActive(true);
        micTestSliderParent.SetActive(true);
    }

    /// <summary>
    /// Besides swapping the buttons, this clears testingMic and reloads saved settings, which
    /// ShowStartMicTestUI does not do.
    /// </summary>
    public void ShowStopMicTestUI()
    {
        startMicTestButton.SetActive(true);
        stopMicTestButton.SetActive(false);
        micTestSliderParent.SetActive(false);
        testingMic = false;
        ApplySettings();
    }

    /// <summary>
    /// The sent level is a random value between 0 and half the slider value: slider 0.8 gives at
    /// most 0.4.
    /// </summary>
    public void OnReleaseMouseTestSound()
    {
        //Just send a random mic test sample
        MicController.Instance.CheckVoiceInput((UnityEngine.Random.value/2) * micTestSlider.value);
    }

    #endregion

    #region Gameplay settings

    /// <summary>
    /// Updates the static flag, writes 1 or 0 under DISABLE_SCREEN_FLASH and saves PlayerPrefs at
    /// once.
    /// </summary>
    public void ScreenFlashChange()
    {
        if (disableScreenFlashToggle == null)
        {
            return;
        }

        ScreenFlashDisabled = disableScreenFlashToggle.isOn;

        bool value = disableScreenFlashToggle.isOn;

        PlayerPrefs.SetInt(DISABLE_SCREEN_FLASH, value ? 1 : 0);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Same pattern for vote banners: static flag first, then HIDE_VOTE_BANNERS as 1 or 0 with an
    /// immediate save.
    /// </summary>
    public void HideVoteBannerChange()
    {
        if (hideVoteBannersToggle == null)
        {
            return;
        }

        HideVoteBanners = hideVoteBannersToggle.isOn;

        bool value = hideVoteBannersToggle.isOn;

        PlayerPrefs.SetInt(HIDE_VOTE_BANNERS, value ? 1 : 0);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// The literal key equals MUTE_NOTIFICATION, which ApplySettings reads back.
    /// </summary>
    public void MuteChatNotification()
    {
        if (muteNotificationsToggle == null)
        {
            return;
        }

        MuteNotifications = muteNotificationsToggle.isOn;

        bool value = muteNotificationsToggle.isOn;

        PlayerPrefs.SetInt("mute notifications", value ? 1 : 0);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Unlike the handlers around it, this has no null check, so hideChatToastsToggle must be
    /// assigned. The literal key equals HIDE_CHAT_TOASTS.
    /// </summary>
    public void HideChatToasts()
    {
        HideChatToast = hideChatToastsToggle.isOn;
        bool value = hideChatToastsToggle.isOn;
        PlayerPrefs.SetInt("hide chat toasts", value ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Also unchecked, so autoSendSTTToggle must be assigned. The literal key equals AUTO_SEND_STT.
    /// </summary>
    public void ToggleAutoSendSTT()
    {
        AutoSendSTT = autoSendSTTToggle.isOn;
        PlayerPrefs.SetInt("auto send stt", AutoSendSTT ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The literal key equals COPY_LINK, which ApplySettings reads back.
    /// </summary>
    public void CopyLinkChange()
    {
        if (copyLinkToggle == null)
        {
            return;
        }

        CopyLink = copyLinkToggle.isOn;

        bool value = copyLinkToggle.isOn;

        PlayerPrefs.SetInt("copy link", value ? 1 : 0);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// The bool argument is not used; SetQualitySettings reads the toggle itself.
    /// </summary>
    public void OnQualitySettingsChanged(bool lowQuality) => SetQualitySettings();

    /// <summary>
    /// Low quality selects index 0 and anything else 1, from the Android or the default pipeline
    /// array. The same number becomes the quality level and the saved LOW_QUALITY value, so a saved
    /// 0 means low quality is on.
    /// </summary>
    private void SetQualitySettings()
    {
        int qualityLevelIndex = lowQualityToggle.isOn ? 0 : 1;
        var pipelineAsset = (Application.platform == RuntimePlatform.Android) ? mobileQualityPipelines[qualityLevelIndex] : qualityPipelines[qualityLevelIndex];

        QualitySettings.renderPipeline = pipelineAsset;
        QualitySettings.SetQualityLevel(qualityLevelIndex);
        PlayerPrefs.SetInt(LOW_QUALITY, qualityLevelIndex);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Applies fullscreen at once and saves the FULLSCREEN key that ApplySettings reads.
    /// </summary>
    public void OnFullscreenChanged()
    {
        Screen.fullScreen = fullscreenToggle.isOn;
        PlayerPrefs.SetInt(FULLSCREEN, fullscreenToggle.isOn ? 1 : 0);
        PlayerPrefs.Save();
    }
    
    public void OnResolutionChanged() => UpdateResolution();

    /// <summary>
    /// Uses the dropdown index directly as an index into Screen.resolutions. Index 0 is ignored
    /// while the option count differs from the resolution count, so a zero value from a dropdown
    /// not yet rebuilt changes nothing. Otherwise it applies the resolution and saves width, height
    /// and index: option 2 of [1280x720, 1600x900, 1920x1080] saves 1920, 1080 and 2.
    /// </summary>
    private void UpdateResolution()
    {
        var value = screenResolutions.value;
        var options = screenResolutions.options;
        if (value == 0 && options.Count != Screen.resolutions.Length)
            return;
        
        var resolution = Screen.resolutions[value];
        Screen.SetResolution(resolution.width, resolution.height, fullscreenToggle.isOn);
        PlayerPrefs.SetInt(WIDTH, resolution.width);
        PlayerPrefs.SetInt(HEIGHT, resolution.height);
        PlayerPrefs.SetInt("resolution", value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Searches the options for the "WxH" label format ApplySettings builds. It returns 0 both for
    /// the first option and when nothing matches.
    /// </summary>
    private int GetResolutionIndex(int width, int height)
    {
        string resText = $"{width}x{height}";
        for (int i = 0; i < screenResolutions.options.Count; i++)
        {
            if (screenResolutions.options[i].text == resText)
                return i;
        }

        return 0;
    }

    /// <summary>
    /// The literal key equals CENSOR_CHAT, which ApplySettings reads back.
    /// </summary>
    public void CensorChatChange()
    {
        if (censorChatToggle == null)
        {
            return;
        }

        CensorChat = censorChatToggle.isOn;
        bool value = censorChatToggle.isOn;

        PlayerPrefs.SetInt("censor chat", value ? 1 : 0);
        PlayerPrefs.Save();
    }
    
    public void EnableGraphy()
    {
        if (graphyToggle == null)
        {
            return;
        }
        
    }
    
    #endregion

    #region Controls Settings

    /// <summary>
    /// isFloating equals isFixed when joyStick is true and its negation otherwise: (true, true)
    /// saves 1, and (false, true) saves 0.
    /// </summary>
    public void SetMobileInputPreference(bool joyStick, bool isFixed)
    {
        var isFloating = joyStick ? isFixed : !isFixed;
        PlayerPrefs.SetInt("isFloatingJoystick", isFloating ? 1 : 0);
    }

    /// <summary>
    /// Maps true to scheme 1 and false to 0, then goes through OnControlsSchemeChanged, which
    /// stores the scheme only if it changed.
    /// </summary>
    public void SetDefaultInput(bool isController)
    {
        chosenControlsScheme = isController ? 1 : 0;
        SetControlsScheme(chosenControlsScheme);
    }

    /// <summary>
    /// Derives the scheme from the rebind manager's current binding: exactly "&lt;Gamepad&gt;"
    /// gives 1, anything else 0. OnControlsSchemeChanged calls this after storing, so the in-memory
    /// value follows the binding rather than the stored number.
    /// </summary>
    private void UpdateControlsSchemePreference()
    {
        var currentBinding = rebindManager.currentBinding;
        chosenControlsScheme = currentBinding == "<Gamepad>" ? 1 : 0;
    }

    public int GetChosenControlsScheme() => chosenControlsScheme;

    public void SetControlsScheme(int scheme) => OnControlsSchemeChanged(scheme);

    /// <summary>
    /// Parameterless overload for UI events. -1 means use the saved scheme, which then equals the
    /// saved value and returns without changes.
    /// </summary>
    public void OnControlsSchemeChanged() => OnControlsSchemeChanged(-1);

    /// <summary>
    /// Scheme numbers other than 0 and 1 become 0, and nothing happens when the result equals the
    /// saved controlScheme. With 0 saved, a call with 5 becomes 0 and returns, while a call with 1
    /// saves 1 and refreshes chosenControlsScheme.
    /// </summary>
    private void OnControlsSchemeChanged(int value)
    {
        int prefValue = PlayerPrefs.GetInt("controlScheme", 0);

        if (value == -1)
            value = prefValue;
        else if (value != 1 && value != 0)
            value = 0;

        if (prefValue == value)
            return;

        PlayerPrefs.SetInt("controlScheme", value);
        chosenControlsScheme = value;

        UpdateControlsSchemePreference();
    }

    /// <summary>
    /// The gamepad layout is used only when a gamepad device is connected and the saved
    /// controlScheme is 1; otherwise the keyboard layout. Each branch sets a fixed local position
    /// and yaw for the content parent and shows one control set.
    /// </summary>
    private void UpdateStandaloneControlsUI()
    {
        if (InputSystem.devices.Any(device => device is Gamepad) && PlayerPrefs.GetInt("controlScheme", 0) == 1)
        {
            standaloneContentParent.transform.localPosition = new Vector3(0, 0.2327f, 2.418f);
            standaloneContentParent.transform.localEulerAngles = new Vector3(0, -28.836f, 0);

            standaloneKbmControls.SetActive(false);
            standaloneGamepadControls.SetActive(true);
        }
        else
        {
            standaloneContentParent.transform.localPosition = new Vector3(0, 0.2848f, 2.289f);
            standaloneContentParent.transform.localEulerAngles = new Vector3(0, -32.363f, 0);

            standaloneKbmControls.SetActive(true);
            standaloneGamepadControls.SetActive(false);
        }
    }

    /// <summary>
    /// The joystickLeftHanded preference chooses which mobile control set is activated. An
    /// isFloatingJoystick value of 0 selects the fixed toggle and 1 the floating one; any other
    /// value deselects both.
    /// </summary>
    private void UpdateMobileControlsUI()
    {
        var prefValue = PlayerPrefs.GetInt("isFloatingJoystick", 0);
        var prefValue2 = PlayerPrefs.GetInt("joystickLeftHanded", 0);

        bool usingGamepad = prefValue2 == 1;
        if (usingGamepad)
        {
            mobileGamepadControls.SetActive(true);
        }
        else
        {
            mobileTouchControls.SetActive(true);
        }

        if (prefValue == 0) joystickFixedToggle.Selected(); else joystickFixedToggle.Deselected();
        if (prefValue == 1) joystickFloatingToggle.Selected(); else joystickFloatingToggle.Deselected();
    }

    #endregion

    #region Player List

    public void UpdatePlayerList() => refreshPlayerList = true;

    public void UpdatePardonButton(bool active)
    {
        pardonKickedPlayersButton.interactable = active;
    }

    /// <summary>
    /// Rebuilds the rows from scratch, in grid layout when the view cycle is at index 1.
    /// </summary>
    public void TogglePlayerListView()
    {
        ClearPlayerList();
        SetUpPlayerList(playerListViewCycle.currentIndex == 1);
    }

    /// <summary>
    /// Grid view is kept only when the received room list has more than five entries. List view
    /// visits indexes 0, 2 and 4 of at most the first 6 entries; grid view starts at index 4 and
    /// takes every entry after it. The local player is skipped. With 9 entries, list view uses
    /// indexes 0, 2 and 4, and with 8 entries grid view uses 4 through 7.
    /// </summary>
    private void SetUpPlayerList(bool gridView)
    {
        if (gridView)
        {
            gridView = RoomSystem.ReceivedRoomList.Length > 5;
        }

        int maxCount = RoomSystem.ReceivedRoomList.Length;
        int startIndex = 0;
        int increaseAmount = 2;

        if (gridView)
        {
            playerListGridRect.localScale = Vector3.one;
            playerListGridRect.localPosition = new Vector3(411, -353, 0);
            startIndex = 4;
            increaseAmount = 1;
        }
        else
        {
            playersListRect.localScale = Vector3.one;
            playersListRect.localPosition = new Vector3(403f, -34.4f, 0f);
            maxCount = Mathf.Min(maxCount, 6);
        }

        for (int i = startIndex; i < maxCount; i += increaseAmount)
        {
            var playerDatum = RoomSystem.ReceivedRoomList[i];
            if (playerDatum.userID.Equals(PlayFabAuthenticator.instance.GetPlayFabPlayerId()))
                continue;

            var playerRowPlayer = gridView
                ? Instantiate(playerRowGrid, playerListGridParent.transform)
                : Instantiate(playerRow, playerListParent.transform);

            Vector3 pos = playerRowPlayer.transform.localPosition;

            // The Y offset divides i by the step: in list view i = 4 gives -150, and in grid view
            // i = 4 gives -300.
            pos.y = -(75 * (i / increaseAmount));
            playerRowPlayer.transform.localPosition = pos;

            var component = playerRowPlayer.GetComponent<PlayerRow>();

            component.Setup(playerDatum);
            // Add throws on a repeated user ID; ClearPlayerList empties the dictionary before each
            // rebuild.
            playerRows.Add(playerDatum.userID, component);
        }

        if (gridView)
            playerListGridParent.transform.localScale = Vector3.one;
        else
        {
            playerListParent.transform.localScale = Vector3.one;
            playerListParent.transform.localPosition = new Vector3(0f, 0f, -0.089f);
        }

        UpdatePlayerList();

        isGridView = gridView;
    }

    /// <summary>
    /// Destroys children by their exact object names PlayerRow and PlayerRowGrid, then empties the
    /// dictionary.
    /// </summary>
    private void ClearPlayerList()
    {
        var lastPlayerRow = playerListParent.GetComponentsInChildren<Transform>().Where(c => c.gameObject.name == "PlayerRow").ToArray();
        // DestroyImmediate removes the rows within this call, so a rebuild that follows does not
        // find the old rows under the parents.
        Array.ForEach(lastPlayerRow, x => DestroyImmediate(x.gameObject));

        var lastPlayerRowGrid = playerListGridParent.GetComponentsInChildren<Transform>()
            .Where(c => c.gameObject.name == "PlayerRowGrid").ToArray();
        Array.ForEach(lastPlayerRowGrid, x => DestroyImmediate(x.gameObject));

        playerRows.Clear();
    }

    /// <summary>
    /// Refreshes player headpieces and backpacks in player list since the player list won't refresh when their cosmetics do.
    /// Called after opening the player list and when entering/leaving rooms.
    /// </summary>
    /// <param name="uid">Updates only player row with this UID. If empty, all headpieces and backpacks are refreshed.</param>
    /// <param name="type">
    /// <see cref="BaseUnlockablePrefabHandler.UnlockableType.Headpiece"/>,
    /// <see cref="BaseUnlockablePrefabHandler.UnlockableType.Backpack"/>,
    /// or <see cref="BaseUnlockablePrefabHandler.UnlockableType.SuitFreeChange"/>
    /// </param>
    public void RefreshPlayerListCosmetics(string uid, BaseUnlockablePrefabHandler.UnlockableType type)
    {
        foreach (var pair in playerRows)
        {
            if (string.IsNullOrEmpty(uid) || pair.Key == uid)
            {
                pair.Value.RefreshUnlockable(type);
                // A suit change also refreshes the row's color, in addition to the unlockable.
                if (type == BaseUnlockablePrefabHandler.UnlockableType.SuitFreeChange)
                    pair.Value.RefreshColor();
            }
        }
    }

    /// <summary>
    /// User IDs without a row are ignored here and in UpdateMicStatusForPlayer.
    /// </summary>
    public void SetMicVolumeForPlayer(string uid, float volume)
    {
        if (!playerRows.TryGetValue(uid, out var result))
            return;

        result.SetPlayerVolume(volume);
    }

    public void UpdateMicStatusForPlayer(string uid, PlayerRow.MicStatus status)
    {
        if (!playerRows.TryGetValue(uid, out var result))
            return;

        result.UpdateMicStatus(status);
    }

    /// <summary>
    /// Also sets the lobby buttons and hides each row's voice-chat arrow unless playerLoadedStatus
    /// records that row's UID as loaded. If the status dictionary is missing, it is created empty,
    /// which hides every arrow.
    /// </summary>
    public void EnablePlayerRowButtonsForLobby(bool b)
    {
        foreach (var (_, value) in playerRows)
        {
            value.EnableVoiceChatCategoryButton(b);
            value.EnableButtonsForLobby(b);

            if (GorillaComputer.instance.playerLoadedStatus == null)
            {
                GorillaComputer.instance.playerLoadedStatus = new Dictionary<string, bool>();
            }
            
            value.VoiceChatArrowSpriteRenderer.forceRenderingOff = (!GorillaComputer.instance.playerLoadedStatus.TryGetValue(value.UID, out var loaded)) || loaded == false;
        }
    }
    
    /// <summary>
    /// Needs playerSettings to be set. Closes that row's popups and hides the shared settings
    /// panel; SetPromptPanel, KickPlayerClicked and PardonPlayersClicked call it first.
    /// </summary>
    public void ClosePopups()
    {
        playerSettings.CloseAllPopups();
        playerSettingsPanel.SetActive(false);
    }

    // Usually from PlayerRow's ReportPlayer method
    public void ReportClicked(string userId, string nickname, string friendId, GameObject lastObject)
    {
        // Switches the support popup to player reporting, shows the reported player's readable
        // name and fills the category dropdown.
        SetSupportPopupActive(SupportPageState.ReportPlayer);
        var readableId = GorillaComputer.instance.OfflineVRRig.playerHashToName(userId);
        supportReportPlayer.gameObject.SetActive(true);
        supportReportPlayer.GetComponent<NameChanger>().SetNameId(readableId);
        SetBugMainCategories();
        
        // On the report tab, only the scroll views named with "Bug Report" stay visible.
        var scrollbars = tabs[(int)EClientSettingsTabs.BugReport].scrollRect;
        foreach (var scrollRect in scrollbars)
        {
            scrollRect.gameObject.SetActive(scrollRect.gameObject.name.Contains("Bug Report"));
        }

        // In case the control device was switched
        gamepadNavHelper.SetupSelectables(true);
        gamepadNavHelper.SetGamepadNavigationActive(gamepadNavHelper.IsUsingGamepad());
        // Needs at least four bug report selectors. For a Button target, "is not" gives false,
        // Equals(false) gives true and the leading ! gives false, so the selector is disabled; any
        // other target type enables it, the same rule OpenBugReport applies.
        var selector = gamepadSelectors.FirstOrDefault(g => g.type == EClientSettingsTabs.BugReport).selectors[3];
        selector.SetSelectableEnabled(!(selector.selectableTarget is not (UnityEngine.UI.Button or UnityEngine.UI.Toggle or TMP_InputField)).Equals(false));
    }

    /// <summary>
    /// Closes the row popups and starts a navigation refresh, then shows or hides the prompt. When
    /// showing, it sets the header and message, rewires both shared buttons (yes runs yesAction, no
    /// closes the prompt) and records playerRow as playerSettings.
    /// </summary>
    public void SetPromptPanel(bool enable, PlayerRow playerRow, string header, string message, System.Action yesAction)
    {
        ClosePopups();
        StartCoroutine(RefreshNavHelper());

        Debug.Log("SetPromptPanel: " + enable);
        promptPanel.SetActive(enable);
        if (!enable) return;
        promptHeader.text = header;
        promptText.text = message;
        promptYesButton.gameObject.SetActive(true);
        promptYesButton.onSelectedEvent.RemoveAllListeners();
        // The wrapper uses ?.Invoke, so a null yesAction makes yes do nothing.
        promptYesButton.onSelectedEvent.AddListener(() => { yesAction?.Invoke(); });
        promptNoButton.gameObject.SetActive(true);
        promptNoButton.onSelectedEvent.RemoveAllListeners();
        promptNoButton.onSelectedEvent.AddListener(() => { ClosePromptPanel(); });
        playerSettings = playerRow;
    }

    public void ClosePromptPanel() => promptPanel.SetActive(false);

    /// <summary>
    /// The message is shown for this prompt, while BlockMicClicked hides it after the same setup.
    /// Both resolve the name with playerHashToName.
    /// </summary>
    public void PromoteClicked(PlayerRow row)
    {
        SetPromptPanel(true, row, "Promote Player",
            $"Are you sure you want to promote {GorillaComputer.instance.OfflineVRRig.playerHashToName(row.UID)} to moderator?",
            () =>
            {
                CustomMapsTerminal.instance.SetModerator(GorillaComputer.instance.OfflineVRRig.playerHashToName(row.UID));
                ClosePromptPanel();
            });
        promptText.enabled = true;
    }

    public void BlockMicClicked(PlayerRow row)
    {
        SetPromptPanel(true, row, "Block Player's Mic",
            $"Are you sure you want to block {GorillaComputer.instance.OfflineVRRig.playerHashToName(row.UID)} from speaking in the room until they leave?",
            () =>
            {
                CustomMapsTerminal.instance.CmdBlockSpeakerMute(GorillaComputer.instance.OfflineVRRig.playerHashToName(row.UID));
                ClosePromptPanel();
            });
        promptText.enabled = false;
    }

    /// <summary>
    /// Shows a cooldown prompt with only the no button when no kick statuses exist and
    /// CanKickPlayer refuses. Otherwise it closes popups, moves the player out of the virtual stump
    /// if there, adds a pending kick and enables pardon while any status is being kicked.
    /// </summary>
    public void KickPlayerClicked(PlayerRow row)
    {
        // Because && short-circuits, CanKickPlayer is evaluated only when kickStatuses is empty;
        // while statuses exist, the kick goes ahead.
        if (!ModdedRoomKickRatification.kickStatuses.Any() && !CanKickPlayer(row.UID))
        {
            SetPromptPanel(true, row, "Kick Request Cooldown",
                $"You must wait {TimeSpan.FromMilliseconds(ModdedRoomKickRatification.CooldownRemaining()).Seconds} seconds before you can request another player kick.",
                () => ClosePromptPanel());
            promptYesButton.gameObject.SetActive(false);
            promptNoButton.gameObject.SetActive(true);
            return;
        }
        ClosePopups();
        StartCoroutine(RefreshNavHelper());

        var userId = GorillaComputer.instance.OfflineVRRig.playerHashToName(row.UID);
        if (RoomSystem.IsPlayerInVirtualStump(userId)) 
            RoomSystem.UnVirtualStumpPlayer(userId);

        ModdedRoomKickRatification.AddPendingKick(row);
        pardonKickedPlayersButton.interactable = ModdedRoomKickRatification.kickStatuses.Any(k => k.BeingKicked);
    }

    /// <summary>
    /// Picks a cooldown by social group. An empty group uses NotInModdedRoomCooldown. #MODDED uses
    /// AdminCooldown when a status was kicked by uid or the local player is an authorized admin,
    /// and PerPersonCooldown otherwise. Any other group uses InModdedRoomCooldown.
    /// </summary>
    private bool CanKickPlayer(string uid)
    {
        return NetworkSystem.Instance.SocialGroup switch
        {
            "" => HandleKickLogic(ModdedRoomKickRatification.NotInModdedRoomCooldown),
            "#MODDED" => HandleKickLogic(ModdedRoomKickRatification.kickStatuses.Any(k =>
                k.KickedBy == uid) ||  // The player that requested the kick can kick again
                CustomMapsTerminal.IsAuthorizedAdmin ? ModdedRoomKickRatification.AdminCooldown : ModdedRoomKickRatification.PerPersonCooldown),
            _ => HandleKickLogic(ModdedRoomKickRatification.InModdedRoomCooldown),
        };
        
        // First prunes the shared kickStatuses list to entries still being kicked, then refuses
        // while the cooldown is running or the pending count has reached KickConcurrency. With
        // KickConcurrency 2 and two active statuses, it returns false.
        bool HandleKickLogic(double cooldown)
        {
            ModdedRoomKickRatification.kickStatuses = ModdedRoomKickRatification.kickStatuses.Where(k => k.BeingKicked).ToList();
            if (ModdedRoomKickRatification.StillOnCooldown(cooldown)
                || ModdedRoomKickRatification.kickStatuses.Count >= ModdedRoomKickRatification.KickConcurrency)
                return false;
            return true;
        }
    }

    /// <summary>
    /// The prompt is anchored to playerRows.First(), so at least one row must exist. The message
    /// depends on whether kicks are pending. On yes, an admin clears the kicked list and takes
    /// every listed player out of the virtual stump, while others remove only the local user ID
    /// from kicked. Every pending status is then marked as not being kicked.
    /// </summary>
    public void PardonPlayersClicked()
    {
        ClosePopups();
        pardonKickedPlayersButton.interactable = false;
        
        // Update also calls this method on the primary button, so the at-least-one-row requirement
        // applies there too.
        SetPromptPanel(true, playerRows.First().Value, "Pardon Kicked Players", 
            ModdedRoomKickRatification.kickStatuses.Any(k => k.BeingKicked)
                ? "Pardon all pending kick requests?"
                : "Allow all previously kicked players to rejoin the room?", () =>
            {
                if (CustomMapsTerminal.IsAuthorizedAdmin)
                {
                    ModdedRoomKickRatification.kicked.Clear();
                    foreach (var pair in playerRows)
                    {
                        var userId = GorillaComputer.instance.OfflineVRRig.playerHashToName(pair.Key);
                        if (!RoomSystem.IsPlayerInVirtualStump(userId)) continue;
                        RoomSystem.UnVirtualStumpPlayer(userId);
                    }
                }
                else
                    ModdedRoomKickRatification.kicked.RemoveAll(k => k == PhotonNetwork.LocalPlayer.UserId);

                foreach (var pendingKick in ModdedRoomKickRatification.kickStatuses)
                    pendingKick.BeingKicked = false;
                ClosePromptPanel();
            });
        promptText.enabled = true;
    }

    /// <summary>
    /// Does nothing while playerSettings is null. The panel stays active when open is true, or when
    /// another row's panel was already active.
    /// </summary>
    public void SetPlayerSettingsPopup(PlayerRow row, bool open)
    {
        if (playerSettings == null) return;

        // When closing with a different row recorded and the panel active, the first term keeps it
        // visible.
        playerSettingsPanel.SetActive((playerSettings != row && playerSettingsPanel.activeSelf) || open);
        
        StartCoroutine(RefreshNavHelper()); 
        
        // Grid view places the panel 167 left of the row at a fixed y of -205. List view offsets x
        // by 402 from the row's parent, y 188 below the row and z 0.07 less than the parent, so a
        // row at y -75 gives -263. When closing or given no row, the old coordinates are kept.
        if (isGridView)
            playerSettingsPanel.transform.localPosition = new Vector3((row is null || !open) ? playerSettingsPanel.transform.localPosition.x : row.transform.localPosition.x - 167f, -205f, 0f);
        else
            playerSettingsPanel.transform.localPosition = new Vector3((row is null || !open) ? playerSettingsPanel.transform.localPosition.x : row.transform.parent.localPosition.x + 402f, (row is null || !open) ? playerSettingsPanel.transform.localPosition.y : row.transform.localPosition.y - 188f, (row is null || !open) ? playerSettingsPanel.transform.localPosition.z : row.transform.parent.localPosition.z - 0.07f);

        selectedRow = (row is null || !open) ? null : row;
    }

    public PlayerRow GetSelectedRow() => selectedRow;

    #endregion

    #region Account Settings

    public void LinkAccount(string accountType)
    {
    }

    /// <summary>
    /// Enabled for a non-empty email with a password of 8 to 100 characters, and only while the
    /// provider container is active in the hierarchy; a 7-character password keeps it disabled.
    /// </summary>
    public void UpdateSignInButton()
    {
        var field = emailIF;
        var field2 = passwordIF;
        var component = SignInButton;

        component.interactable = field.text.Length > 0 && field2.text.Length >= 8 &&
                                 field2.text.Length <= 100;

        if (providerContainer.activeInHierarchy == false)
        {
            component.interactable = false;
        }
    }

    public void LinkingLoadingPanel(bool active) => LinkLoadPanel.SetActive(active);

    #region FriendID

    /// <summary>
    /// Shows the full or masked friend ID and swaps the buttons so index 0 is active while masked
    /// and index 1 while shown.
    /// </summary>
    public void ShowOrHideFriendID(bool show)
    {
        friendId.text = show
            ? PlayFabAuthenticator.instance.GetStatefulFriendId()
            : PlayFabAuthenticator.instance.GetMaskedFriendId();

        FriendIDButtons[0].SetActive(show == false);
        FriendIDButtons[1].SetActive(show);
    }

    public void CopyFriendID()
    {
        GUIUtility.systemCopyBuffer = PlayFabAuthenticator.instance.GetStatefulFriendId();
    }

    #endregion

    #region UserID

    /// <summary>
    /// Masks with a fixed asterisk string instead of a partially masked ID.
    /// </summary>
    public void ShowOrHideUID(bool show)
    {
        userId.text = show ? PlayFabAuthenticator.instance.GetPlayFabPlayerId() : "*************";

        UIDButtons[0].SetActive(show == false);
        UIDButtons[1].SetActive(show);
    }

    public void CopyUID()
    {
        GUIUtility.systemCopyBuffer = PlayFabAuthenticator.instance.GetPlayFabPlayerId();
    }

    #endregion

    #region Email

    /// <summary>
    /// With no signed-in user, or no email on it, the asterisk string is shown in both states.
    /// </summary>
    public void ShowOrHideEmail(bool show)
    {
        var text = FirebaseAuth.DefaultInstance.CurrentUser?.Email;
        if (text == null)
        {
            text = "*************";
        }

        email.text = show ? text : "*************";

        EmailButtons[0].SetActive(show == false);
        EmailButtons[1].SetActive(show);
    }

    /// <summary>
    /// Copies the label text, so copying while masked copies the asterisks.
    /// </summary>
    public void CopyEmail()
    {
        GUIUtility.systemCopyBuffer = email.text;
    }

    #endregion

    /// <summary>
    /// Marks each menu scene item as a MenuSceneObject prefab type, adding the component or
    /// correcting its type, and adds a CoroutineManager where none exists. Repeated calls add
    /// nothing new.
    /// </summary>
    private void SetMenuSceneItemsActive()
    {
        foreach (var gameObject in menuSceneItems)
        {
            if (!gameObject.TryGetComponent(out PrefabType prefabType))
                gameObject.AddComponent<PrefabType>().type = PrefabType.PrefabTypes.MenuSceneObject;
            else if (prefabType.type != PrefabType.PrefabTypes.MenuSceneObject)
                prefabType.type = PrefabType.PrefabTypes.MenuSceneObject;
            
            if (!gameObject.GetComponent<CoroutineManager>())
                gameObject.AddComponent<CoroutineManager>();
        }
    }

    /// <summary>
    /// Activates only the show buttons for friend ID and user ID; the hide buttons and labels stay
    /// as they are.
    /// </summary>
    public void ResetFriendName()
    {
        FriendIDButtons[0].SetActive(true);
        UIDButtons[0].SetActive(true);
    }

    // Shows the Account's Documentation Popups
    public void ShowDocPopup(int index) => docPopup.ShowContent(index);
    
    /// <summary>
    /// Shows the linking overlay. When account functionality is on, it resets the storage bucket
    /// and database URL from the authenticator's staging or production values depending on the app
    /// ID, and falls back to production with an error log for unknown IDs. It then forgets PlayFab
    /// credentials, calls LaunchManager with a platform-dependent value and shows the logout image.
    /// PlayFabAuthenticator must be on this same GameObject.
    /// </summary>
    public void Logout()
    {
        LinkLoadPanel.SetActive(true);
        var component = GetComponent<PlayFabAuthenticator>();
        if (component.enableAccountFunctionality)
        {
            // Both options are cleared before the environment-specific values are assigned.
            FirebaseApp.DefaultInstance.Options.StorageBucket = null;
            FirebaseApp.DefaultInstance.Options.DatabaseUrl = null;

            var firebaseelements = FirebaseManager.Elements;
            if (FirebaseApp.DefaultInstance.Options.AppId == firebaseelements.Staging.AppId)
            {
                FirebaseApp.DefaultInstance.Options.StorageBucket = component.stagingFirebaseBucketHostname;
                FirebaseApp.DefaultInstance.Options.DatabaseUrl = new Uri(component.stagingFirebaseDatabaseUrl);
            }
            else if (FirebaseApp.DefaultInstance.Options.AppId == firebaseelements.Production.AppId)
            {
                FirebaseApp.DefaultInstance.Options.StorageBucket = component.productionFirebaseBucketHostname;
                FirebaseApp.DefaultInstance.Options.DatabaseUrl = new Uri(component.productionFirebaseDatabaseUrl);
            }
            else
            {
                Debug.LogError($"Firebase AppId unknown: {FirebaseApp.DefaultInstance.Options.AppId}");

                FirebaseApp.DefaultInstance.Options.StorageBucket = component.productionFirebaseBucketHostname;
                FirebaseApp.DefaultInstance.Options.DatabaseUrl = new Uri(component.productionFirebaseDatabaseUrl);
            }
        }

        if (component.platform is PlayFabAuthenticator.Platform.Steam or PlayFabAuthenticator.Platform.Oculus or PlayFabAuthenticator.Platform.ViveCosmos)
        {
            Debug.LogError($"Not doing play fab authenticator logout on steam/oculus because its unsupported by our single sign provider. Platform: {component.platform}");
        }

        PlayFabClientAPI.ForgetAllCredentials();
        LaunchManager.LittleSneakyBanana(component.platform switch
        {
            PlayFabAuthenticator.Platform.Quest => 69000000000,
            PlayFabAuthenticator.Platform.Steam => 69000005000,
            PlayFabAuthenticator.Platform.ViveCosmos => 69000006000,
            PlayFabAuthenticator.Platform.Oculus => 69000007000,
            _ => PlayFabAuthenticator.instance.platform == PlayFabAuthenticator.Platform.PlayStation ? 69000008000 : 69000000000,
        }, PlayFabAuthenticator.instance.platform);
        Debug.Log($"New User Id: {PlayFabAuthenticator.instance.platform == PlayFabAuthenticator.Platform.ViveCosmos}, {PlayFabAuthenticator.instance.platform} ");

        // GameObject.Find only returns active objects, so BGCanvas/LogoutImage must be active in
        // the scene for SetActive to work.
        var logoutImage = GameObject.Find("BGCanvas/LogoutImage");
        logoutImage.SetActive(true);
    }

    #endregion

    #region Bug Report

    /// <summary>
    /// Disables the bug report selectors on buttons, toggles and input fields and enables the rest,
    /// then selects the first selector. It resets the form, disables Send, shows the report screen,
    /// fills the categories and reapplies gamepad navigation. The support text depends on whether
    /// both message fields of BugLog.Last2s are non-empty. At least one bug report selector must
    /// exist for First().
    /// </summary>
    public void OpenBugReport()
    {
        var selectors = gamepadSelectors.Where(gs => gs.type == EClientSettingsTabs.BugReport).SelectMany(gs => gs.selectors);
        foreach (var selector in selectors)
        {
            selector.SetSelectableEnabled(selector.selectableTarget is not (UnityEngine.UI.Button or UnityEngine.UI.Toggle or TMP_InputField));
        }
        selectors.First().selectableTarget.GetComponent<GamepadSelector>().Select();
        
        supportReportPlayer.enabled = false;
        ResetBugReportScreen();
        SetBugReportButtonActive(false);
        SetBugReportScreenActive(true);
        SetBugMainCategories();
        
        gamepadNavHelper.SetupSelectables(true);
        gamepadNavHelper.SetGamepadNavigationActive(gamepadNavHelper.IsUsingGamepad());

        // Null-safe: a null Last2s selects the general notice rather than the timeout hint.
        var last2s = BugLog.Last2s;
        var isRecent = last2s != null &&
                       !string.IsNullOrEmpty(last2s.x.msg) &&
                       !string.IsNullOrEmpty(last2s.y.msg);
        supportText.SetText(isRecent
            ? "<b>Recent logs time out after 2 seconds. For best results, reproduce the situation again before opening the logger.</b>"
            : "Please send logs when possible to improve network and native stability. Continued use of this program constitutes acceptance of these terms. No mic chatter is recorded in network operations. Your Device Model is included with reports.");
    }

    /// <summary>
    /// Send is enabled exactly when ValidateBugReport passes, and each passing check also requests
    /// the server log files.
    /// </summary>
    public void CheckValidBugReport()
    {
        var isReportValid = ValidateBugReport();

        sendButton.interactable = isReportValid;
        if (isReportValid)
            RequestServerReportLogFiles();
    }

    /// <summary>
    /// Needs a focused subcategory other than the "Select a Category" placeholder and a description
    /// longer than 10 characters (11 passes, 10 fails). It also needs either no earlier submission
    /// or at least one non-empty message field in BugLog.Last2s.
    /// </summary>
    public bool ValidateBugReport()
    {
        var headline = subCategoryHelper.focused;
        var textbox = description.text;
        var isHeadlineValid = !string.IsNullOrEmpty(headline) && headline != "Select a Category";
        var isDescriptionValid = textbox.Length > 10;
        return isHeadlineValid && isDescriptionValid && (!BugLog.HasSubmitted ||
                                                         (BugLog.Last2s != null &&
                                                          (!string.IsNullOrEmpty(BugLog.Last2s.x.msg) ||
                                                           !string.IsNullOrEmpty(BugLog.Last2s.y.msg))));
    }

    /// <summary>
    /// Empties both dropdowns to the placeholder, clears the description and cached report ID,
    /// refreshes the control scheme from the current binding and hides the no-internet alert.
    /// </summary>
    public void ResetBugReportScreen()
    {
        supportText.SetText(
            "This screen allows you to manually start up the normally crash-initiated logger to accurately understand and<br> rapidly troubleshoot unexpected issues or crashes. Please send logs when abnormal behavior is present.");
        categoryDropdown.PopulateOptions(new List<string>());
        categoryDropdown.SelectOption("Select a Category");
        subCategoryDropdown.PopulateOptions(new List<string>());
        subCategoryDropdown.SelectOption("Select a Category");
        description.text = "";
        description.ForceLabelUpdate();
        cachedReportId = "";
        UpdateControlsSchemePreference();
        UnityInternetConnection.instance.TryHideNoInternetAlert();
    }

    /// <summary>
    /// Initializes localisation when no language is set yet, before translating. It then lists each
    /// main category's translated name and appends a placeholder option.
    /// </summary>
    private void SetBugMainCategories()
    {
        var localLanguage = LocalisationManager.CurrentLanguage;
        if (localLanguage == null)
            LocalisationManager.InitializeIfNeeded(true);
        
        categoryDropdown.PopulateOptions(reportInfos
            .Select(category => category.mainCategory.translation.Translate()).ToList());
        categoryDropdown.AddOption("Select a category");
    }

    /// <summary>
    /// Select a main category to report.
    /// Called from a button within the Category DropDown.
    /// </summary>
    public void SelectCategory()
    {
        // Finds categories by comparing translated names with the shown text. A match without
        // subcategories is chosen directly, the report screen is switched off and on, the
        // reported-player image is hidden and the loop stops. Any other match loads its
        // subcategories through the overload.
        var t = categoryDropdown.DropText.text;
        var category = reportInfos.Where(info => info.mainCategory.translation.Translate() == t);

        foreach (var reportInfo in category)
        {
            // Check whether main category has sub categories. If not, we select it instantly and move on to the next section.
            if (!reportInfo.subCategories.Any())
            {
                chosenMainCategory = reportInfo.mainCategory.categoryType;
                SetBugReportScreenActive(false);
                SetBugReportScreenActive(true);

                supportReportPlayer.gameObject.SetActive(false);
                break;
            }

            SelectCategory(reportInfo.mainCategory.categoryType);
        }
    }

    /// <summary>
    /// Select a main category to report.
    /// </summary>
    /// <param name="selectedCategory">What category we want to select directly.</param>
    public void SelectCategory(IReportCategory selectedCategory)
    {
        // Reset text, so the player doesn't accidentally submit a report with the old text.
        description.text = "";
        description.ForceLabelUpdate();

        chosenMainCategory = selectedCategory;

        // selectedCategory must appear in reportInfos; otherwise FirstOrDefault yields a default
        // struct whose subCategories is null.
        var subcategories = reportInfos.FirstOrDefault(rf => rf.mainCategory.categoryType == selectedCategory)
            .subCategories;

        subCategoryDropdown.PopulateOptions(subcategories.Select(category => category.translation.Translate())
            .ToList());

        subCategoryHelper.ResetScroll();

        ToggleSupportText(false);
    }

    /// <summary>
    /// Selects a sub category to report. Called from a button
    /// within the Subcategory DropDown.
    /// </summary>
    public void SelectSubCategory()
    {
        // Matches with Contains, so the shown text only needs to include a translated name, and
        // the first listed subcategory contained in it wins. When nothing matches, the default
        // struct passes a null subcategory.
        var t = subCategoryDropdown.DropText.text;
        var subCategory = reportInfos.FirstOrDefault(rf => rf.mainCategory.categoryType == chosenMainCategory)
            .subCategories
            .FirstOrDefault(sub => t.Contains(sub.translation.Translate()))
            .categoryType;
        SelectSubCategory(subCategory);
    }

    /// <summary>
    /// Selects a sub category to report.
    /// </summary>
    /// <param name="selectedCategory">What subcategory we want to select directly.</param>
    public void SelectSubCategory(IReportSubCategory selectedCategory)
    {
        // Focusing the helper sets the focused text that ValidateBugReport reads as the headline.
        chosenSubCategory = selectedCategory;

        subCategoryHelper.Focus();
    }

    /// <summary>
    /// Places the Support Text for the current report.
    /// </summary>
    public void ToggleSupportText(bool active)
    {
        // true moves the text to y -300 and false to y -175, leaving x and z unchanged.
        var position = supportText.rectTransform.localPosition;
        position.y = active ? SUPPORT_TEXT_HARASSMENT_Y : SUPPORT_TEXT_DEFAULT_Y;
        supportText.rectTransform.localPosition = position;
    }

    /// <summary>
    /// Sets whether the SendButton can be used.
    /// </summary>
    private void SetBugReportButtonActive(bool active) => sendButton.interactable = active;

    /// <summary>
    /// Switches between the bug report screen and the other bug report tab views.
    /// </summary>
    public void SetBugReportScreenActive(bool active)
    {
        // Screens named with "Bug Report" take the given state and all others the opposite, so the
        // two groups always show opposite states.
        foreach (var screen in tabs[(int)EClientSettingsTabs.BugReport].scrollRect)
        {
            var actualActive = screen.gameObject.name.Contains("Bug Report") ? active : !active;
            screen.gameObject.SetActive(actualActive);
        }
    }

    /// <summary>
    /// Locks in the selected options, for the log file.
    /// </summary>
    public void SubmitBugReport()
    {
        // Builds the report from the chosen categories, the description, the log text (the marker
        // "Embedded" when LogUtils is hooked, recent client log text otherwise), room and device
        // details, voice state and a reduced player list. The reported player's nickname is filled
        // in only while the report-player image is active. The request task is passed to
        // C_SendReportFiles.
        UpdateControlsSchemePreference();

        // Complete the report with the last second of logs.
        var isHooked = LogUtils.isHooked;
        var logs = isHooked ? "Embedded" : ClientLogger.GetLastSeconds();
        
        var levels = isHooked
            ? LogUtils.GetServerLogLevels()
            : "Info, Warning, or Error";

        // Each other player is reduced to actor number, nickname and user ID.
        var netSafePlayerMap = NetworkSystem.Instance.PlayerListOthers.Select(p => new NetPlayerSafety
        {
            ActorNumber = p.ActorNumber,
            NickName = p.NickName,
            UserId = p.UserId,
        }).ToArray();
        StartCoroutine(C_SendReportFiles(BugReporter.ReportC2CHack(new BugReportArgs(0, isHooked)
        {
            category = chosenMainCategory?.ToString(),
            subCategory = chosenSubCategory?.ToString(),
            description = description.text,
            logsUrlText = logs,
            logsMode = levels,
            nickname = supportReportPlayer.gameObject.activeSelf ? supportReportPlayer.GetComponent<NameChanger>().GetName() : "",
            gameId = PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue("gameId", out var gameId)
                ? (string)gameId
                : "",
            peerId = NetworkSystem.Instance.IsInRoom ? NetworkSystem.Instance.LocalPlayer.UserId : "",
            reportRoomCode = NetworkSystem.Instance.IsInRoom ? NetworkSystem.Instance.RoomName : "",
            deviceId = SystemInfo.deviceUniqueIdentifier,
            deviceModel = SystemInfo.deviceModel,
            currentVoiceSubscriptionRoom = VoiceSubscriptions.Instance.CurrentRoom,
            voiceSubscriptionJson = JsonConvert.SerializeObject(VoiceSubscriptions.Instance.State?.Nodes,
                Formatting.Indented),
            rtcStats = VoiceSubscriptions.Instance.PollRTCStats(),
            loudestPlayerSubscribedToAnalyzerLevel = VoiceSubscriptions.Instance.pendingGetAnalyzerLevel,
            netSafePlayerMap = netSafePlayerMap,
            producerVoiceCooldownLeft = GorillaComputer.instance.voiceChatOnCooldownTime,
            lastProducerVoiceSettingChange = GorillaComputer.instance.voiceChatOnTimestamp
        })));
    }

    /// <summary>
    /// Checks the task once per frame until it completes, then shows the report ID on success, or
    /// runs an internet check and shows the error message.
    /// </summary>
    public IEnumerator C_SendReportFiles(Task<RequestResponse<BugReportResponse>> reportResponse)
    {
        yield return new WaitUntil(() => reportResponse.IsCompleted);
        
        if (reportResponse.Result.success)
        {
            SetBugReportSuccessPrompt(reportResponse.Result.response.id);
        }
        else
        {
            UnityInternetConnection.instance.CheckInternetConnection();
            SetBugReportErrorPrompt(reportResponse.Result.message);
        }
    }
    
    public void SetBugReportSuccessPrompt(string reportId)
    {
        supportText.SetText($"<b><color=green>REPORT ID</color></b>: {reportId} \nYour report has been successfully sent!");
    }
    
    /// <summary>
    /// A null or empty error gets a generic message.
    /// </summary>
    public void SetBugReportErrorPrompt(string error)
    {
        if (string.IsNullOrEmpty(error))
        {
            supportText.SetText("Your report could not be sent. Please try again later.");
            return;
        }

        supportText.SetText($"Your report could not be sent: {error}");
    }
    
    public void CopyBugReportId() => GUIUtility.systemCopyBuffer = cachedReportId;

    #endregion

    #region Sensitivity Settings
    
    /// <summary>
    /// Loads both sensitivities, defaulting to 3, and shows each as floor(value × 150/9) percent.
    /// That is about 16.7 percent per unit, so the default 3 lands at about 50%, the value
    /// ResetControllerSensitivitySlider writes directly.
    /// </summary>
    public void UpdateSensitivitySlider()
    {
        var standaloneSensitivity = PlayerPrefs.GetFloat("controllerSensitivity", 3f);
        var mobileSensitivity = PlayerPrefs.GetFloat("controllerSensitivityMobile", 3f);

        standaloneControllerSensitivitySlider.value = standaloneSensitivity;
        standaloneControllerSensitivityValue.text = Mathf.FloorToInt(standaloneSensitivity * (150f / 9f)) + "%";
        mobileControllerSensitivitySlider.value = mobileSensitivity;
        mobileControllerSensitivityValue.text = Mathf.FloorToInt(mobileSensitivity * (150f / 9f)) + "%";
    }

    /// <summary>
    /// Saves only the standalone slider, using the same percent formula for its label; it runs as
    /// the yes action of ShowControllerDisclaimer.
    /// </summary>
    private void SetControllerSensitivitySlider()
    {
        var standaloneSensitivity = standaloneControllerSensitivitySlider.value;
        PlayerPrefs.SetFloat("controllerSensitivity", standaloneSensitivity);

        standaloneControllerSensitivityValue.text =
            Mathf.FloorToInt(standaloneSensitivity * (150f / 9f)) + "%";
    }

    /// <summary>
    /// Restores the default 3 and sets the label text directly to 50%.
    /// </summary>
    public void ResetControllerSensitivitySlider()
    {
        PlayerPrefs.SetFloat("controllerSensitivity", 3f);

        standaloneControllerSensitivityValue.text = "50%";
        standaloneControllerSensitivitySlider.value = 3f;
    }

    public void ShowControllerDisclaimer()
    {
        SetPromptPanel(true, null, "HOLD ON!", "Controller sensitivity is device-wide, which means that it will apply to any game that uses the same controller as this game.\n\nThis is simply a miles-per-hour value, and we are keeping track of no other data.",
            () =>  SetControllerSensitivitySlider());
    }

    #endregion

    #region Gamepad Navigation
    public void SetupGamepad(bool setup)
    {
        gamepadNavHelper.SetupSelectables(setup);
        SetupGamepadNavigationActive(setup);
    }

    /// <summary>
    /// After switching navigation, it returns unless the bug report content is active and either
    /// the SettingsPanel child or this object is active. When activating, it shows the report
    /// screen, submits the bug log and asks GorillaComputer to lock input. Deactivating stops after
    /// the navigation switch, and a SettingsPanel child must exist for Find.
    /// </summary>
    private void SetupGamepadNavigationActive(bool active)
    {
        gamepadNavHelper.SetGamepadNavigationActive(active);

        var bugReport = tabs[(int)EClientSettingsTabs.BugReport].tabContent.activeSelf;
        if (!bugReport)
            return;

        var settingsPanel = transform.Find("SettingsPanel").gameObject.activeSelf || CheckPanelOpen();
        if (!settingsPanel)
            return;
        
        if (active)
            SetBugReportScreenActive(active); // Sets the "Send Bug Report" button as the selected gameobject
        else return;
        
        // CanSubmit is read before Submit, so DelayLockInput receives the state from before
        // submission.
        var locked = BugLog.CanSubmit;
        BugLog.Submit();
        GorillaComputer.instance.StartCoroutine(GorillaComputer.instance.DelayLockInput(0f, locked));
    }

    /// <summary>
    /// Selects the current tab button, then navigates to a selector through the coroutine. The
    /// Account tab forces index 1, and without a gamepad index 1 is always used.
    /// </summary>
    public void SetupNavigationFromCurrentTab(int gamepadIndex = 0)
    {
        gamepadNavHelper.SetupSelectables(true, false);
        var currentTab = this.currentTab;
        if (currentTab == EClientSettingsTabs.Account)
            gamepadIndex = 1;
        GetVerticalTabs()[(int)currentTab].gameObject.GetComponent<GamepadSelector>().SelectWithSelection();
        StartCoroutine(C_SetupNavigationFromCurrentTab(!gamepadNavHelper.IsUsingGamepad() ? 1 : gamepadIndex));
    }

    /// <summary>
    /// Sets up the gamepad navigation selectables from the current setting's tab.
    /// </summary>
    /// <param name="gamepadIndex">The index on the gamepad navigation selectors. 0 is Leave and 1 Tab buttons.</param>
    private IEnumerator C_SetupNavigationFromCurrentTab(int gamepadIndex = 0)
    {
        // currentTab must have an entry in gamepadSelectors with a selector at gamepadIndex.
        var selector = gamepadSelectors.FirstOrDefault(g => g.type == currentTab).selectors;

        // If not using gamepad, we have to wait one more frame so the prompts are changed.
        if (!gamepadNavHelper.IsUsingGamepad())
            yield return null;
        
        selector[gamepadIndex].NavigateTo();
    }

    /// <summary>
    /// Steps through tabs with wraparound, from the last entry to 0 and from 0 to the last. Leave
    /// is always skipped, Account while the custom maps terminal is inactive, and BugReport when in
    /// a room as a non-admin and either the social group is neither empty nor #MODDED or
    /// EnableKIDInput is false. With five tabs, stepping forward from index 4 lands on 0, or on 1
    /// if 0 is skipped.
    /// </summary>
    private void IncreaseTab(bool increase)
    {
        var current = Array.FindIndex(tabs, c => c.tab == currentTab);
        var max = tabs.Length - 1;
        int newValue;

        while (true)
        {
            newValue = current + (increase ? -1 : 1);

            if (newValue > max) newValue = 0;
            if (newValue < 0) newValue = max;

            var t = tabs[newValue];

            if (t.tab == EClientSettingsTabs.Leave)
            {
                current = newValue;
                continue;
            }

            if (t.tab == EClientSettingsTabs.Account && !CustomMapsTerminal.instance.gameObject.activeInHierarchy)
            {
                current = newValue;
                continue;
            }
            
            if (t.tab == EClientSettingsTabs.BugReport && NetworkSystem.Instance.InRoom && !CustomMapsTerminal.IsAuthorizedAdmin &&
                (!(NetworkSystem.Instance.SocialGroup == "" || NetworkSystem.Instance.SocialGroup == "#MODDED") ||
                 !GorillaComputer.instance.EnableKIDInput))
            {
                current = newValue;
                continue;
            }
            
            break;
        }

        // The chosen tab is opened by its handler ID, so each handler's Id must equal its tab's
        // enum value.
        var id = tabs[newValue].tabHandler.Id;
        SetActivePanel(id);
        gamepadNavHelper.SelectSelectables();

        if(playerRows.Any()) UnreadyPlayer();
    }
    #endregion
}
