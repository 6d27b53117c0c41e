/*
 * Runs the main menu scene through one MonoBehaviour that other code reaches by its static
 * Instance. Start launches InitCoroutine, which waits for the language, finishes setup as online
 * or offline, sets up sign-in handling, queues a handler on
 * CreateRoomHandler.CreateHandlerReadyOnceAction and then raises OnMenuAndPlayerAreLoaded.
 * CreateRoomNew, StartLounge, CreateRoom and JoinRoom fill GameCreator.Instance.CreateHandler, may
 * open the public or mature warning popups, then poll with ILooper until a room is joined and drop
 * the other room connection. PlayerPrefs hold the menu toggles and warning-skip flags that these
 * paths share. Menu items switch between a dimmed offline look and the full online look through
 * SetPhotonOffline, SetFirebaseOffline and SetToOnline.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Handlers.LoadingSceneHandlers;
using Managers;
using Objects;
using Photon.Realtime;
using Photon.Pun;

namespace Handlers.MenuSceneHandlers
{
    public partial class MenuSceneHandler : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after
        /// it is destroyed; Start and InitCoroutine call through it.
        /// </summary>
        public static MenuSceneHandler Instance;
        
        /// <summary>
        /// FinalizeInit passes its negation to WearOutfitButton.NextCharacter when it fills the
        /// costume list with no account loaded.
        /// </summary>
        public bool isLicensed;

        //Containers and Canvas
        [Header("Containers and Canvas")]
        public List<Canvas> allOverlayCanvases;

        [SerializeField]
        private GameObject BGContainer;

        [SerializeField]
        private CanvasGroup mainCanvasAlpha;
        [SerializeField]
        private CanvasGroup mainObjCanvasAlpha;
        [SerializeField]
        private CanvasGroup startGameCanvas;

        //Loading
        [Header("Loading")]
        public LoadingPanelHandler loadingPanel;
        public GameObject refreshLoadingPanel;

        [SerializeField]
        private Animator[] startingAnimators;
        [SerializeField]
        private Animator samsungGiftAnim;
        public TextMeshProUGUI loadingText;

        //Sign-in/Sign-out
        [Header("Sign-In/Sign-Out")]
        public TextMeshProUGUI signedInInfoText;
        [SerializeField]
        private GameObject signIn;
        [SerializeField]
        private GameObject signOut;
        public GameObject signOutPanel;
        [SerializeField]
        private GameObject signOutButton;

        [SerializeField]
        private UserDataRefreshButton userDataRefreshButton;

        //Panel Handlers
        [Header("Panel Handlers")]
        public GameObject mainPanel;
        public StartGamePanelHandler startGamePanel;
        public QuickPlayPanelHandler quickPlayPanel;
        public FindGameHandler findGamePanel;
        public CreateGameHandler createGamePanel;
        public TutorialPanelHandler tutorialPanel;
        public TutorialHandler tutorialBox;
        public HangingOutInfoHandler hangingOutInfoHandler;
        public PrivatePublicHandler privatePublicHandler;
        public ExpPopUpHandler expPopupHandler;
        public RoomsListHandler roomsListHandler;

        //Selected Map Handlers
        public MapSelectionHandler[] MainMapSelect;

        //Misc Handlers
        public GiftboxEffects giftboxEffects;
        [SerializeField]
        private PremiumAccountList accountList;

        //Timers
        [Header("Main Menu Timers")]
        public MenuTimersHandler menuTimersHandler;

        //Create Game Options
        [Header("Create Game Options")]
        [SerializeField]
        private GameObject micOnCreateGameObj;
        public Toggle voiceChatToggle;
        public Toggle liveTranslationsToggle;
        public bool isPrivateGame;
        /// <summary>
        /// A text copy of maxPlayerText, written by UpdateRoomText and UpdateMaxPlayerCount; it is
        /// kept as a string and never parsed here.
        /// </summary>
        public string maxPlayersIF;
        public TextMeshProUGUI maxPlayerText;
        /// <summary>
        /// PlayerPrefs key under which UpdateRoomText stores the player cap text.
        /// </summary>
        public static readonly string MAX_PLAYERS = "MaxPlayers";
        
        //Languages
        [Header("Languages")]
        public GameObject languagesSelect;
        public TMP_Dropdown languagesDropdown;
        /// <summary>
        /// Holds the same text as the private LOBBY_LANGUAGE_KEY below, so both name one
        /// PlayerPrefs entry.
        /// </summary>
        public static readonly string LANGUAGE_KEY = "LobbyLanguage";

        //Regions
        [Header("Regions")]
        public TMP_Dropdown regionsQuickPlayDropdown;
        public TMP_Dropdown regionsDropdown;

        //Announcements
        [Header("Announcements")] 
        public GameObject announcementPanel;
        public TextMeshProUGUI announcementContentText;
        public TextMeshProUGUI announcementDateText;

        //Level Gate
        [Header("Level Gate")]
        [SerializeField] private int levelGateRequirement;
        /// <summary>
        /// Stored as 1 (on) or 0 (off). UpdateMaxPlayerCount reads it and turns the cap text red
        /// when it is 1.
        /// </summary>
        public static readonly string LEVEL_GATE_KEY = "LevelGate";
        
        //Streamer Mode
        [Header("Streamer Mode")]
        [SerializeField] private Toggle streamerModeToggle;
        [SerializeField] private GameObject streamerModeParent;

        /// <summary>
        /// Stored by UpdateStreamerModeChoice as 1 or 0.
        /// </summary>
        public static readonly string STREAMER_MODE_KEY = "StreamerMode";
        
        //Mature
        [Header("Mature")]
        [SerializeField] private Toggle matureToggle;
        /// <summary>
        /// Stored by UpdateMatureChoice as 1 or 0; it is a separate key from
        /// MATURE_WARNING_SKIP_KEY.
        /// </summary>
        public static readonly string MATURE_KEY = "MatureMode";
        
        //Online/Offline
        [Header("Online/Offline")]
        [SerializeField] private GameObject[] onlineMenuItems;
        [SerializeField] private GameObject[] offlinePhotonMenuItems;
        [SerializeField] private GameObject[] firebaseRelatedMenuItems;
        /// <summary>
        /// TryOnline and WhyAmIOffline reset it to 30. Explore and FinalizeInit take their other
        /// branch once it has dropped to zero or below.
        /// </summary>
        private float onlineCheckTime = 30f;
        private const string LOBBY_LANGUAGE_KEY = "LobbyLanguage";
        /// <summary>
        /// A value of 1 means the user chose to skip the mature warning. The callback in
        /// AttachMatureWarning writes it, and CreateRoomNew, CreateRoom and JoinRoom read it.
        /// </summary>
        private const string MATURE_WARNING_SKIP_KEY = "MatureWarningSkip";
        /// <summary>
        /// A value of 1 means the public-room warning is skipped. The callback in
        /// AttachPublicGameWarning writes it. ShowAnnouncement reads both skip keys through literal
        /// strings of the same text.
        /// </summary>
        private const string PUBLIC_WARNING_SKIP_KEY = "PublicWarningSkip";
        /// <summary>
        /// FinalizeInit and WhyAmIOffline show or hide its fireButtonPress object.
        /// </summary>
        public MainUIButtonHandler TryOnlineButton;

        /// <summary>
        /// FinalizeInit overwrites this from the equipped costume, or sets Classic when no account
        /// or costume is present.
        /// </summary>
        [SerializeField] private EGameMode selectedGamemode = EGameMode.Classic;
        /// <summary>
        /// Stays None until CreateRoomNew or ChangeLevelSelected sets it; ReturnLevelSelectedScene
        /// maps it to a scene.
        /// </summary>
        private EMap selectedMap = EMap.None;

        //Tutorial
        [Header("Tutorial")]
        [SerializeField] private TutorialButtonHandler[] availableTutorials;
        [SerializeField] private GameObject tutorialNewIcon;

        //Deeplinks
        public static string LinkRoomCode;
        /// <summary>
        /// Holds a room code from a blocked deeplink, so that the OK callback registered in
        /// CheckDeeplinks can still join after LinkRoomCode is cleared.
        /// </summary>
        public static string RoomFailedCode;

        //Daily Rewards
        public static string LinkRedeemCode;

        /// <summary>
        /// Gates CheckDeeplinks as a whole. It is cleared as soon as a redeem code or a room code
        /// is acted on, and one call can act on both codes.
        /// </summary>
        public static bool Deeplink;
        
        //NickName
        [Header("NickName")]
        public string onlineNickname;
        public string playerNickName;
        public TMP_InputField playerNameIF;
        /// <summary>
        /// Set only when GetCurrencyBalancesCoroutine succeeds; GetXp returns it.
        /// </summary>
        private long xp;

        //Debug
        [Header("Debug")]
        public Transform quickSwapAccountParent;
        public GameObject quickSwapAccountPrefab;
        private GameObject quickSwapAccountInstance;
        
        //Quick Play
        [Header("Quick Play")]
        public GameObject QuickPlayButton;

        //Tutorial
        [Header("Tutorial")]
        public ClippyTutorialArrows tutorialArrows;

        /// <summary>
        /// Keeps RefreshRooms from starting a second loop while one runs. It is reset in that
        /// loop's finish callback.
        /// </summary>
        private bool isIterativelyRefreshing;
        /// <summary>
        /// The loop's stop test. StopRefreshing sets it, and so does the 60-second timeout started
        /// by RefreshRooms.
        /// </summary>
        private bool stopIterativeRefresh;
        
        public int GetLevelGateRequirement() => levelGateRequirement;
        public Toggle GetStreamerModeToggle() => streamerModeToggle;
        public Toggle GetMatureToggle() => matureToggle;
        public long GetXp() => xp;

        /// <summary>
        /// Callbacks queued by StopRefreshingRooms. The refresh loop's finish callback invokes them
        /// once and then clears them, so each one fires a single time.
        /// </summary>
        private Action onStoppedRefreshingRooms;

        /// <summary>
        /// Raised once, at the end of InitCoroutine, after the sign-in branch has run.
        /// </summary>
        public event Action OnMenuAndPlayerAreLoaded;
        
        /// <summary>
        /// Assigning in Awake means the reference exists before this object's Start calls through
        /// it.
        /// </summary>
        private void Awake()
        {
            Instance = this;
        }

        //Entry point
        public void Start()
        {
            Instance.TransitionToMainMenuCanvas();

            // The quick play button is shown only when the NewMainMenu flag is off.
            QuickPlayButton.SetActive(!EditorHandler.Instance.NewMainMenu);
            userDataRefreshButton.Init();
            
            // Uses the locally saved name when no PlayFab manager exists or no account info is
            // loaded yet. UpdateSignedInInfoText overwrites it with the account name once the
            // account loads.
            playerNickName = PlayFabManager.Instance == null || PlayerData.Instance.AccountInfo == null ? PlayerSettings.GetSavedPlayerName() : PlayerData.Instance.AccountInfo.User.Name;

            StartCoroutine(nameof(InitCoroutine));
        }
        /// <summary>
        /// Polls the balance task once per frame. On an error or missing data it logs the message
        /// and zeroes the xp held in PlayerData, leaving the xp field untouched. On success it
        /// replaces the whole currency data and copies its xp into the field.
        /// </summary>
        private IEnumerator GetCurrencyBalancesCoroutine()
        {
            var task = PlayFabManager.Instance.GetCurrencyBalances();

            while (!task.IsCompleted)
                yield return null;

            if (task.Result.IsError || task.Result.Data is null)
            {
                Debug.LogError(task.Result.Message);
                //It's only XP, i don't care.
                PlayerData.Instance.CurrencyData.xp = 0;
            }
            else
            {
                PlayerData.Instance.CurrencyData = task.Result.Data;
                Instance.xp = PlayerData.Instance.CurrencyData.xp;
            }
        }
        
        /// <summary>
        /// Saves the choice and then recomputes the cap display, so the text colour follows the
        /// gate at once.
        /// </summary>
        public void UpdateLevelGateChoice(bool on)
        {
            PlayerPrefs.SetInt(MenuSceneHandler.LEVEL_GATE_KEY, on ? 1 : 0);
            UpdateMaxPlayerCount();
        }
        
        public void UpdateStreamerModeChoice(bool on)
        {
            PlayerPrefs.SetInt(MenuSceneHandler.STREAMER_MODE_KEY, on ? 1 : 0);
        }

        public void UpdateMatureChoice(bool on)
        {
            PlayerPrefs.SetInt(MenuSceneHandler.MATURE_KEY, on ? 1 : 0);
        }

        public void UpdateRoomText()
        {
            // The room's player cap as its text reads, kept for the next room made.
            maxPlayersIF = maxPlayerText.text;
            // Stored as raw text; a read of MAX_PLAYERS gets back whatever the label showed.
            PlayerPrefs.SetString(MAX_PLAYERS, maxPlayersIF);
        }

        public void UpdateVoiceChatEnabled(bool x) => VoiceChat.Instance.UpdateVoice(x);

        /// <summary>
        /// Returning on an unchanged value avoids sending a duplicate state message. The message
        /// goes out only while a chat room exists, carrying the serialized translation state.
        /// </summary>
        public void UpdateLiveTranslationsEnabled(bool x)
        {
            if (x == LiveTranslations.Instance.LiveTranslationsEnabled) return;

            LiveTranslations.Instance.LiveTranslationsEnabled = x;
            
            if (PhotonChatManager.Instance.CurrentChatRoom != null)
                PhotonChatManager.Instance.SendStateMessage(x ? MatchState.EnableLiveTranslations : MatchState.DisableLiveTranslations,
                    LiveTranslations.Instance.Serialize());
        }

        public void UpdateGamemode(EGameMode gamemode)
        {
            selectedGamemode = gamemode;
        }
        /// <summary>
        /// Sets up CreateHandler and creates a room, then polls until the join completes and keeps
        /// only the connection chosen for the room's visibility. Warnings are considered only when
        /// doWarning is set. For example, a public room on the lounge with no skips opens the
        /// public warning only. A private room on another map with maturity unskipped opens the
        /// mature warning only. A private room on the lounge opens neither and takes the plain
        /// path.
        /// </summary>
        public void CreateRoomNew(bool doWarning, bool isPrivate, EGameMode gamemode, EMap map, Objects.HangingOutInfo hangingOutInfo = null, Objects.SandboxInfo sandboxInfo = null, Objects.TutorialInfo tutorialInfo = null)
        {
            // Changes both the loop's done test and its final stop test for tutorial and sandbox
            // rooms.
            var isTutorialOrSandbox = sandboxInfo != null || tutorialInfo != null;
            
            var doNotCheckMaturity = PlayerPrefs.GetInt(MATURE_WARNING_SKIP_KEY, 0) == 1;
            var doNotCheckPublicity = PlayerPrefs.GetInt(PUBLIC_WARNING_SKIP_KEY, 0) == 1;
            
            // Every room connection is dropped before any creation state is written.
            DisconnectRooms.Instance.DisconnectAll();

            // The region is fixed here; StartLounge instead picks a random join region.
            GameCreator.Instance.CreateHandler.CreateGameRegion = "eu";
            GameCreator.Instance.CreateHandler.LocationIndex = (int)map;
            GameCreator.Instance.CreateHandler.GameMode = gamemode;
            GameCreator.Instance.CreateHandler.IsSandbox = sandboxInfo != null;
            GameCreator.Instance.CreateHandler.IsTutorial = tutorialInfo != null;

            // CreateHandler is given empty instances for null infos so that it never holds null.
            // The sandbox and tutorial infos themselves stay as given, as the closures below test them.
            hangingOutInfo ??= new Objects.HangingOutInfo(null);
            GameCreator.Instance.CreateHandler.HangingOutInfo = hangingOutInfo;

            GameCreator.Instance.CreateHandler.SandboxInfo = sandboxInfo ?? new Objects.SandboxInfo(null, null, null, null);

            GameCreator.Instance.CreateHandler.TutorialInfo = tutorialInfo ?? new Objects.TutorialInfo(null);

            // An empty value means "not joined yet"; the polling loops below finish once a join
            // writes a room name here.
            GameCreator.LastJoinedRoom = "";

            selectedMap = map;

            //Create Normal Room
            if (doWarning && (!doNotCheckPublicity && !isPrivate || !doNotCheckMaturity && map != EMap.Lounge))
            {
                var createPublic = AttachPublicGameWarning(true, () =>
                {
                    // The connection is picked before CreateRoom runs and is the only one
                    // DisconnectExcept keeps later. A private room picks PublicConnected, and a
                    // public room picks PrivateConnected.
                    var connection = isPrivate ? DisconnectRooms.Instance.PublicConnected : DisconnectRooms.Instance.PrivateConnected;
                    CreateRoom(false);
                    
                    // The done test waits for LastJoinedRoom to be non-empty for normal and
                    // tutorial rooms. For a sandbox it waits for GameCreator.IsPlaying to be
                    // false. The test runs at an interval of 1/60.
                    StartCoroutine(ILooper.LoopUntil(
                        () =>
                        {
                            if (!isTutorialOrSandbox) return GameCreator.LastJoinedRoom != "";
                            return tutorialInfo != null ? GameCreator.LastJoinedRoom != "" : !GameCreator.IsPlaying;
                        }, 
                        1 / 60f,
                        () =>
                        {
                            // Drops every connection other than the one chosen above, once the
                            // done test passes.
                            DisconnectRooms.Instance.DisconnectExcept(connection);
                    
                            if (tutorialInfo == null && sandboxInfo == null) return;
                                
                            if (tutorialInfo != null)
                            {
                                // A tutorial only flags the lobby as exiting; no travel or message
                                // follows.
                                PhotonNetworkController.Instance.ExitingLobby = true;
                                return;
                            }
                    
                            PhotonNetworkController.Instance.ExitingLobby = true;
                            // A sandbox flags the lobby exit, travels, and then sends a
                            // join-public message for the room just joined.
                            SpecialButton.Travel(() => SendStreamerMessage.SendJoinPublicMessage(GameCreator.LastJoinedRoom));
                        },
                        () => PhotonNetworkController.Instance.ExitingLobby && !isTutorialOrSandbox
                    ));
                });
                // Same body as createPublic; only the popup opened after the body differs.
                var createMature = AttachMatureWarning(true, () =>
                {
                    var connection = isPrivate ? DisconnectRooms.Instance.PublicConnected : DisconnectRooms.Instance.PrivateConnected;
                    CreateRoom(false);
                    
                    StartCoroutine(ILooper.LoopUntil(
                        () =>
                        {
                            if (!isTutorialOrSandbox) return GameCreator.LastJoinedRoom != "";
                            return tutorialInfo != null ? GameCreator.LastJoinedRoom != "" : !GameCreator.IsPlaying;
                        }, 
                        1 / 60f,
                        () =>
                        {
                            DisconnectRooms.Instance.DisconnectExcept(connection);
                    
                            if (tutorialInfo == null && sandboxInfo == null) return;
                                
                            if (tutorialInfo != null)
                            {
                                PhotonNetworkController.Instance.ExitingLobby = true;
                                return;
                            }
                    
                            PhotonNetworkController.Instance.ExitingLobby = true;
                            SpecialButton.Travel(() => SendStreamerMessage.SendJoinPublicMessage(GameCreator.LastJoinedRoom));
                        },
                        () => PhotonNetworkController.Instance.ExitingLobby && !isTutorialOrSandbox
                    ));
                });
                
                // A public room on a map other than the lounge runs both delegates. Each one
                // calls CreateRoom and starts its own polling loop, so the room creation path runs
                // twice here. A public room on the lounge, which asks no maturity, runs the public one.
                if (!doNotCheckPublicity && !isPrivate && map != EMap.Lounge)
                {
                    createPublic();
                    createMature();
                }
                else if (!doNotCheckMaturity && map != EMap.Lounge)
                    createMature();
                else
                    createPublic();
            }
            else
            {
                // No warning is needed, so the same create, poll and drop steps run directly.
                var connection = isPrivate ? DisconnectRooms.Instance.PublicConnected : DisconnectRooms.Instance.PrivateConnected;
                CreateRoom(false);
                
                StartCoroutine(ILooper.LoopUntil(
                    () =>
                    {
                        if (!isTutorialOrSandbox) return GameCreator.LastJoinedRoom != "";
                        return tutorialInfo != null ? GameCreator.LastJoinedRoom != "" : !GameCreator.IsPlaying;
                    }, 
                    1 / 60f,
                    () =>
                    {
                        DisconnectRooms.Instance.DisconnectExcept(connection);
                            
                        if (tutorialInfo == null && sandboxInfo == null) return;
                            
                        if (tutorialInfo != null)
                        {
                            PhotonNetworkController.Instance.ExitingLobby = true;
                            return;
                        }
                            
                        PhotonNetworkController.Instance.ExitingLobby = true;
                        SpecialButton.Travel(() => SendStreamerMessage.SendJoinPublicMessage(GameCreator.LastJoinedRoom));
                    },
                    () => PhotonNetworkController.Instance.ExitingLobby && !isTutorialOrSandbox
                ));
            }
        }
        /// <summary>
        /// Creates a hanging-out room on the lounge map in a randomly chosen join region and keeps
        /// only the public connection once it is joined.
        /// </summary>
        public void StartLounge()
        {
            DisconnectRooms.Instance.DisconnectAll();

            // Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1
            // can be picked. JoinGameRegions must hold at least one region.
            var r = GameCreator.Instance.CreateHandler.JoinGameRegions[UnityEngine.Random.Range(0, GameCreator.Instance.CreateHandler.JoinGameRegions.Count)];
            GameCreator.Instance.CreateHandler.CreateGameRegion = r;
            GameCreator.Instance.CreateHandler.LocationIndex = (int)EMap.Lounge;
            // The lounge's room is for hanging out (the mode its info is for), neither a tutorial nor a sandbox.
            GameCreator.Instance.CreateHandler.GameMode = EGameMode.HangingOut;
            // Both flags are cleared in one chained assignment.
            GameCreator.Instance.CreateHandler.IsTutorial = GameCreator.Instance.CreateHandler.IsSandbox = false;

            var hangingOutInfo = new Objects.HangingOutInfo(null);
            GameCreator.Instance.CreateHandler.HangingOutInfo = hangingOutInfo;

            var sandboxInfo = new Objects.SandboxInfo(null, null, null, null);
            GameCreator.Instance.CreateHandler.SandboxInfo = sandboxInfo;

            GameCreator.LastJoinedRoom = "";
            
            // Only PublicConnected is kept. The loop's extra test is constantly false, so only a
            // joined room ends it.
            var connection = DisconnectRooms.Instance.PublicConnected;
            CreateRoom(false);
            
            StartCoroutine(ILooper.LoopUntil(
                () => GameCreator.LastJoinedRoom != "", 
                1 / 60f,
                () => DisconnectRooms.Instance.DisconnectExcept(connection),
                () => false
            ));
        }
        
        /// <summary>
        /// With warnings, the public delegate's body calls the mature delegate, whose body is
        /// CreateRoom(false). So the room starts first, then the mature popup opens, then the
        /// public popup. Both popups open whichever check triggered. This method tests the
        /// isPrivateGame field and the current LocationIndex, not parameters.
        /// </summary>
        public void CreateRoom(bool doWarning)
        {
            DisconnectRooms.Instance.DisconnectAll();
            
            QuickSwapAccountCleanup.Instance.UpdateQuitQuick(false);
            var doNotCheckMaturity = PlayerPrefs.GetInt(MenuSceneHandler.MATURE_WARNING_SKIP_KEY, 0) == 1;
            var doNotCheckPublicity = PlayerPrefs.GetInt(MenuSceneHandler.PUBLIC_WARNING_SKIP_KEY, 0) == 1;

            if (doWarning && (
                    !doNotCheckPublicity && !isPrivateGame ||
                    !doNotCheckMaturity && GameCreator.Instance.CreateHandler.LocationIndex != (int)EMap.Lounge
                ))
            {
                AttachPublicGameWarning(true, () => 
                {
                    AttachMatureWarning(true, () => 
                    {
                        CreateRoom(false);
                    })();
                })();
            }
            else
            {
                // Cleared so that callers polling LastJoinedRoom see no join until this new room
                // is joined.
                GameCreator.LastJoinedRoom = "";

                // Waits on CreateHandler.AbleToCreateGame and then calls
                // RoomManager.Instance.StartGame.
                StartCoroutine(ILooper.LoopUntil(
                    100,
                    () => GameCreator.Instance.CreateHandler.AbleToCreateGame,
                    RoomManager.Instance.StartGame));
            }
        }

        /// <summary>
        /// Joins either the first quick play room or the room selected from search results. It
        /// needs a non-empty list at that index.
        /// </summary>
        public void JoinRoom()
        {
            var roomInfo = GameCreator.Instance.CreateHandler.InQuickPlay ?
                GameCreator.Instance.CreateHandler.ExploreGameRooms[0] :
                GameCreator.Instance.RoomsFromSearch[GameCreator.Instance.CreateHandler.RoomSelected];

            //Mature
            var maturityCheckNeeded = GameCreator.JoinGameData.Data["location_index"] != (int)EMap.Lounge;
            //Voice Chat
            var voiceChatSkip = GameCreator.JoinGameData.Data["lobby_type"] != 0;

            var doNotCheckMaturity = PlayerPrefs.GetInt(MenuSceneHandler.MATURE_WARNING_SKIP_KEY, 0) == 1;
            
            // The warning path needs every one of these: a map other than the lounge, a mature
            // room, online mode, a room not from quick play, an unset skip flag and a lobby_type
            // of 0. For example, the same mature room with lobby_type 1 joins directly with no
            // popup.
            if (maturityCheckNeeded && (roomInfo.Mature && PhotonNetwork.OfflineMode == false && !GameCreator.Instance.CreateHandler.InQuickPlay && !doNotCheckMaturity && !voiceChatSkip))
            {
                // The join runs as the delegate's body, so it starts before the popup opens; the
                // popup only records the skip choice.
                AttachMatureWarning(true, () =>
                {
                    DisconnectRooms.Instance.Disconnect(DisconnectRooms.Instance.PrivateConnected);
                    DisconnectRooms.Instance.Disconnect(DisconnectRooms.Instance.PublicConnected);

                    GameCreator.IsCreating = false;

                    // When CreateHandler handles the join without an owner, the player is treated
                    // as playing at once. The xp is written to score slot MyPlayerID - 1, so an ID
                    // of 1 writes slot 0.
                    if (GameCreator.Instance.CreateHandler.HandleJoinLobbyWithoutOwner())
                    {
                        GameCreator.IsPlaying = true;
                        RPCStassets.Instance.Score[EntityMine.MyPlayerID - 1] = PlayerData.Instance.CurrencyData.xp;
                        FinalizeInit(!PhotonNetwork.OfflineMode);
                    }
                    else if (roomInfo.LobbyType == 1 && roomInfo.Private)
                    {
                        PhotonNetworkController.Instance.JoinPrivateGame(roomInfo.Name);
                    }
                    else
                    {
                        PhotonNetworkController.Instance.JoinPublicGame(roomInfo.Name);
                    }
                });
                return;
            }
            
            DisconnectRooms.Instance.Disconnect(DisconnectRooms.Instance.PrivateConnected);
            DisconnectRooms.Instance.Disconnect(DisconnectRooms.Instance.PublicConnected);

            GameCreator.IsCreating = false;

            if (GameCreator.Instance.CreateHandler.HandleJoinLobbyWithoutOwner())
            {
                GameCreator.IsPlaying = true;
                RPCStassets.Instance.Score[EntityMine.MyPlayerID - 1] = PlayerData.Instance.CurrencyData.xp;
                FinalizeInit(!PhotonNetwork.OfflineMode);
            }
            else if (GameCreator.Instance.CreateHandler.InQuickPlay)
            {
                // Reads the same first explore room that the selection above chose in quick play.
                roomInfo = GameCreator.Instance.CreateHandler.ExploreGameRooms[0];

                if (roomInfo.LobbyType == 1 && roomInfo.Private)
                {
                    PhotonNetworkController.Instance.JoinPrivateGame(roomInfo.Name);
                }
                else
                {
                    PhotonNetworkController.Instance.JoinPublicGame(roomInfo.Name);
                }
            }
            else if (roomInfo.LobbyType == 1 && roomInfo.Private)
            {
                PhotonNetworkController.Instance.JoinPrivateGame(roomInfo.Name);
            }
            else
            {
                PhotonNetworkController.Instance.JoinPublicGame(roomInfo.Name);
            }
        }
        /// <summary>
        /// Drops both room connections and hands the raw gamemode number to CreateMystery.
        /// </summary>
        public void JoinRandomRoom(int gamemode)
        {
            DisconnectRooms.Instance.Disconnect(DisconnectRooms.Instance.PrivateConnected);
            DisconnectRooms.Instance.Disconnect(DisconnectRooms.Instance.PublicConnected);
            GameCreator.Instance.CreateHandler.CreateMystery(gamemode);
        }

        
        /// <summary>
        /// Returns a multicast delegate that runs the given action first and then opens the public
        /// warning popup. The caller's action does not wait for the popup. The popup's answer only
        /// saves the skip flag as 1 or 0. Combining with a null action leaves only the popup
        /// opener.
        /// </summary>
        public UnityAction AttachPublicGameWarning(bool create, UnityAction action)
        {
            UnityAction result = action;
            result += () => 
            {
                PublicGameWarning.Instance.Open(create, skipped => 
                {
                    PlayerPrefs.SetInt(MenuSceneHandler.PUBLIC_WARNING_SKIP_KEY, skipped ? 1 : 0);
                });
            };
            return result;
        }
        /// <summary>
        /// Built the same way as AttachPublicGameWarning, but it opens the mature popup and saves
        /// MATURE_WARNING_SKIP_KEY.
        /// </summary>
        public UnityAction AttachMatureWarning(bool create, UnityAction action)
        {
            UnityAction result = action;
            result += () => 
            {
                MatureWarning.Instance.Open(create, skipped => 
                {
                    PlayerPrefs.SetInt(MenuSceneHandler.MATURE_WARNING_SKIP_KEY, skipped ? 1 : 0);
                });
            };
            return result;
        }


        /// <summary>
        /// Creates a public Classic room on the given map with warnings. It returns at once when
        /// the region dropdown has no options. When onlineCheckTime has gone below zero, it first
        /// drops the private connection's rooms and applies the dropdown's region and index.
        /// </summary>
        public void Explore(EMap map)
        {
            if (regionsDropdown.options.Count <= 0) return;

            // The region name is the selected option's label in lower case.
            var r = regionsDropdown.options[regionsDropdown.value].text.ToLower();
            GameCreator.Instance.CreateHandler.LocationIndex = (int)map;
            
            if (onlineCheckTime >= 0)
            {
                CreateRoomNew(true, false, EGameMode.Classic, map);
            }
            else
            {
                //Disconnect all regions
                DisconnectRooms.Instance.PrivateConnected.DisconnectAll();
                //Establish connection to the selected region. Offline only.
                GameCreator.Instance.CreateHandler.CreateGameRegion = r;

                PhotonNetworkController.Instance.PreferredRegion = regionsDropdown.value;

                CreateRoomNew(true, false, EGameMode.Classic, map);
            }  
        }

        /// <summary>
        /// Runs a tutorial as a lounge room with no warnings. Its loop ends once LastJoinedRoom is
        /// set and then only flags the lobby exit.
        /// </summary>
        public void Tutorial(ETutorialType tutorial)
        {
            CreateRoomNew(false, false, EGameMode.Classic, EMap.Lounge, null, null, new TutorialInfo(tutorial));
        }

        //Login button press.
        public void Login()
        {
            // Hides the old error status, toggles the login panel, and closes the create-user
            // panel if it is open, so that at most one of the two shows.
            var createu = CreateUsername.Instance;

            createu.errorStatus.enabled = false;

            createu.loginPanel.SetActive(!createu.loginPanel.gameObject.activeSelf);
            if (createu.createUserPanel.gameObject.activeSelf)
                createu.createUserPanel.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            // Clears the static reference so that no caller reaches a destroyed object.
            Instance = null;
        }

        public void StopRefreshing()
        {
            // Read by the refresh loop's stop test. It has no effect when no loop is running until
            // RefreshRooms clears it again.
            stopIterativeRefresh = true;
        }

        public void RefreshRooms()
        {
            // The loading panel and the sort cooldown delay apply on every call, even when a loop
            // is already running and the call returns below.
            refreshLoadingPanel.SetActive(true);

            menuTimersHandler.DelayRoomSortCoolDown();

            if (isIterativelyRefreshing) return;
            
            isIterativelyRefreshing = true;
            stopIterativeRefresh = false;
            
            // Caps one refresh session at 60 seconds by setting the stop flag.
            StartCoroutine(Helpers.SetTimeout(() => stopIterativeRefresh = true, 60f));
            //Coroutine to look better
            StartCoroutine(ILooper.LoopOverSeconds(1.5f, 1 / 60f, RefreshRegionPingsAndRooms, () => 
            {
                menuTimersHandler.DelayRoomSortCoolDown();

                roomsListHandler.SortRoomsList();
                onStoppedRefreshingRooms?.Invoke();
                onStoppedRefreshingRooms = null;
                isIterativelyRefreshing = false;
                refreshLoadingPanel.SetActive(false);
            }, () => stopIterativeRefresh, true));
        }
        
        /// <summary>
        /// The callback fires when the running loop finishes. If no loop is running, it waits in
        /// the queue until a later refresh finishes.
        /// </summary>
        public void StopRefreshingRooms(Action onStopped)
        {
            StopRefreshing();
            onStoppedRefreshingRooms += onStopped;
        }
        
        //Gets pings for all rooms.
        private void RefreshRegionPingsAndRooms()
        {
            // Does nothing until DisconnectRooms reports it is ready to ping, or while the timers
            // handler has no room set.
            if (!DisconnectRooms.Instance.ReadyToPing) return;

            var allRooms = menuTimersHandler.GetAllRooms();
            
            if (allRooms == null)
            {
                return;
            }
            
            // A null room value becomes a null entry in the array passed to UpdateRoomsList.
            var allRoomsAsInfoObjects = allRooms.Select(r => r.Value?.ConvertToRoomInfo()).ToArray();
            
            roomsListHandler.UpdateRoomsList(allRoomsAsInfoObjects);

            //Request the current online region list, this will call the method uponCompletion (Called RegionPingCompletedCallback)
            RegionPinger.Instance.StartPing();
        }

        /// <summary>
        /// Fetches the account, polling the task each frame. An error or a missing account runs
        /// WhyAmIOffline and then ShowErrorPanel, which also runs FinalizeInit(false). On success
        /// it stores the account and its name. It fills the name field only when no name was saved
        /// locally, and writes the display name only when the ban end time is null.
        /// </summary>
        public IEnumerator UpdateSignedInInfoText()
        {
            var task = PlayFabManager.Instance.GetUserAccountInfoAsync();
            
            while (!task.IsCompleted)
                yield return null;

            if (task.Result.IsError)
            {
                WhyAmIOffline();

                ShowErrorPanel("Was unable to reach PlayFab", task.Result.Message);
            }
            else if (task.Result.Data is null)
            {
                WhyAmIOffline();

                ShowErrorPanel("Was unable to find account", task.Result.Message);
            }
            else
            {
                PlayerData.Instance.AccountInfo = task.Result.Data;
                
                playerNickName = PlayerData.Instance.AccountInfo.User.Name;
                
                if (PlayerPrefs.GetString(PlayerSettings.playerPrefNameKey, "") == "")
                {
                    playerNameIF.SetTextWithoutNotify(playerNickName);
                }

                if (PlayerData.Instance.AccountInfo.User.BanData.EndTime == null)
                {
                    //Info Test
                    signedInInfoText.text = $"Display Name: <color=#9eedff>{PlayerData.Instance.AccountInfo.User.Name}</color>";
                }
            }
        }
        
        //Update Max Players based on Billboard Settings
        public void UpdateMaxPlayerCount()
        {
            // Applies only under the NewMainMenu flag.
            if (!EditorHandler.Instance.NewMainMenu) return;

            maxPlayerText.color = PlayerPrefs.GetInt(LEVEL_GATE_KEY, 0) == 1 ? Color.red : Color.white;

            // Maps the account rank to a cap label. For example, rank 2 gives 12, ranks 4 and 6
            // give 30, and a missing account or rank falls to the default 8.
            switch (PlayerData.Instance?.AccountInfo?.AccountRank)
            {
                case 2:
                    maxPlayerText.text = "12";
                    break;
                case 3:
                    maxPlayerText.text = "16";
                    break;
                case 6:
                case 4:
                    maxPlayerText.text = "30";
                    break;
                case 8:
                    maxPlayerText.text = "24";
                    break;
                case 7:
                    maxPlayerText.text = "100";
                    break;
                default:
                    maxPlayerText.text = "8";
                    break;
            }

            // Keeps the text copy in step with the label that was just set.
            maxPlayersIF = maxPlayerText.text;
        }
        
        public void AccountSettings()
        {
            // Run at each account settings pass: the review check, the loading version bump, the
            // room property clear, the cap update and the signed-in text refresh.
            CheckWinRatioForReview();
            
            //Always trigger this.
            AccountManager.loadingVersion++;
        
            PhotonMatchmakingRules.ClearPropertyOnAllRooms(0);
            
            UpdateMaxPlayerCount();
            StartCoroutine(UpdateSignedInInfoText());

            // Without GameSparks available the method ends here. Past this point AccountInfo must
            // be loaded, since its rank is read with no null check.
            if (!GameSparksManager.GameSparksAvailable) return;

            //Check for hard reset with each sign-in.
            if (PlayerData.Instance.AccountInfo.AccountRank >= GameSparksManager.ModeratorLevel)
                GameSparksManager.Instance.Debug_IsHardReset();
        }
        
        /// <summary>
        /// As an async void method, any exception from LogOut surfaces on the synchronization
        /// context rather than to the caller.
        /// </summary>
        public async void SignOut()
        {
            await UserAccountManager.Instance.LogOut();
        }
        
        public void ShowBannedMessage(long remainingTime, string banReason)
        {
            // Opens a countdown panel formatted by TimeStringBuilder.BuildAccurateString. Its
            // callback re-enables the close button and shows the reason. The doubled braces leave
            // a literal {0} in the text.
            ErrorPanelHandler.Instance.OpenWithTimer(remainingTime, TimeStringBuilder.BuildAccurateString, null, 
                () => 
                {
                    ErrorPanelHandler.Instance.hideCloseButton = false;
                    
                    ErrorPanelHandler.Instance.Error("BANNED", $"{banReason}{Environment.NewLine}{Environment.NewLine}Remaining Time: {{0}}");
                }
            );
            // Appends to whatever the signed-in text already shows.
            signedInInfoText.text += " (BANNED)";
        }

        public void ShowErrorPanel(string title, string description)
        {
            // A title equal to the user-facing tag is shown blank.
            if (title == EditorHandler.UserfacingErrorTag)
            {
                title = "";
            }
            
            ErrorPanelHandler.Instance.Error(title, description);
            // Each error shown through here also reruns the offline branch of FinalizeInit.
            FinalizeInit(false);
        }

        /// <summary>
        /// Shows the announcement only when its UpdatedAt is more than two hours past the last one
        /// seen. With no seen value stored, the baseline is DateTime.FromBinary(0). For example,
        /// one updated an hour after the last seen one is skipped, while one three hours later is
        /// shown. Closing it saves its UpdatedAt under the key "UpdatedAt".
        /// </summary>
        public void ShowAnnouncementIfNew(Announcements announcement)
        {
            var result = announcement.Localization;
            
            // An announcement with no localizations is ignored. Otherwise an "en" entry is read.
            if (!result.Any()) return;
            
            var (titleContent, content) = result["en"];
            var date = DateTime.FromBinary(Convert.ToInt64(announcement.UpdatedAt));
            
            var currentSeenDate = !PlayerPrefs.HasKey(nameof(announcement.UpdatedAt))
                ? DateTime.FromBinary(default)
                : DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(nameof(announcement.UpdatedAt))));
            
            // Don't show as announcement, should have been mitigated in a normal popup.
            if (date - currentSeenDate <= TimeSpan.FromHours(2))
                return;

            AnnouncementButton.Announcement.Instance.Show(true, () =>
            {
                PlayerPrefs.SetString(nameof(announcement.UpdatedAt), announcement.UpdatedAt.ToString());
            });
        }

        // Show announcements
        public void ShowAnnouncement(bool isPressed)
        {
            // Releasing the button only hides the announcement.
            if (!isPressed)
            {
                AnnouncementButton.Announcement.Instance.Hide();
                return;
            }

            if (AnnouncementButton.Announcement.Instance.Shown) return;
            
            if (PlayerData.Instance.AccountInfo is null) return;
            
            // Opens only after both warning-skip flags are 1; these literals match the private key
            // constants.
            if (PlayerPrefs.GetInt("MatureWarningSkip", 0) != 1 || PlayerPrefs.GetInt("PublicWarningSkip", 0) != 1)
                return;
            
            if (!PlayFabHelpers.TryGetAnnouncementsData(out var announcement)) return;

            var result = announcement.Localization;
            
            if (!result.Any()) return;
            
            var (titleContent, content) = result["en"];
            var date = DateTime.FromBinary(Convert.ToInt64(announcement.UpdatedAt));
            
            var currentSeenDate = !PlayerPrefs.HasKey(nameof(announcement.UpdatedAt))
                ? DateTime.FromBinary(default)
                : DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(nameof(announcement.UpdatedAt))));
            
            // Don't show as announcement, should have been mitigated in a normal popup.
            if (date - currentSeenDate <= TimeSpan.FromHours(2))
                return;

            // Opens with no callback, so viewing it this way does not record it as seen.
            AnnouncementButton.Announcement.Instance.Show(false, null);
        }

        public void ChangeLevelSelected(EMap _mapSelected)
        {
            selectedMap = _mapSelected;
        }
        public string ReturnLevelSelectedScene()
        {
            // With no map chosen this maps EMap.None.
            return Extensions.MapToScene(selectedMap);
        }

        /// <summary>
        /// Saves the region index and sets the rooms list filter, where index 0 gives an empty
        /// filter and any other index gives the dropdown's lower-cased item text. It then aligns
        /// both dropdowns with SetValueWithoutNotify, which fires no onValueChanged events, and
        /// sets Photon's preferred region.
        /// </summary>
        private void SyncRegionDropdowns(int value)
        {
            PlayerPrefs.SetInt(PhotonNetworkController.RegionKey, value);
            roomsListHandler.preferredRegion = (value == 0 ? "" : regionsDropdown.itemText.text).ToLower();
            
            if (regionsQuickPlayDropdown.value != value)
                regionsQuickPlayDropdown.SetValueWithoutNotify(value);
            
            if (regionsDropdown.value != value)
            {
                regionsDropdown.SetValueWithoutNotify(value);
            }

            PhotonNetworkController.Instance.PreferredRegion = value;
        }
        /// <summary>
        /// Runs in this order: wait for the language, finish setup as online or offline, wait for
        /// localization, set up announcements, wait for CreateUsername, hook sign-in updates, run
        /// the signed-in or login branch, queue the ready handler and raise the loaded event.
        /// </summary>
        private IEnumerator InitCoroutine()
        {
            //Wait for language to be read from gamesparks.
            while (LanguageHandler.Instance.Language == SystemLanguage.Unknown)
                yield return null;
            
            // FinalizeInit runs before the sign-in branch below, so it sees the login state as it
            // stands at this frame.
            if (!PlayFabManager.Instance.IsUserLoggedIn())
            {
                FinalizeInit(false);
            }
            else
            {
                FinalizeInit(true);
            }
            
            //Wait for localization to be read from gamesparks.
            while (PlayerData.Instance.LocalizationData is null)
                yield return null;

            //wait to initialize news panel automation
            AnnouncementButton.Announcement.Instance.Setup();
            
            PhotonNetwork.MinimalTimeScaleToDispatchInFixedUpdate = 9999f;
            
            while (CreateUsername.Instance == null)
                yield return null;
            
            // Each UpdatedByGameSparks event starts a fresh UpdateSignedInInfoText coroutine by
            // name.
            CreateUsername.Instance.UpdatedByGameSparks.AddListener(() => StartCoroutine(nameof(UpdateSignedInInfoText)));
            StartCoroutine(nameof(UpdateSignedInInfoText));
            // Signed In or Saved Online Account
            // Sets Quick Swap and just sets up the username/sign-in with google.
            // The attached events to these signed in attempts will call the remaining logic to allow online.
            if (PlayFabManager.Instance.IsUserLoggedIn())
            {
                // A logged-in user only has listeners and registration set up here; the login
                // callback drives the rest of the online setup.
                UserAccountManager.Instance.ListenToAutomaticSignInSignOut();
                PlayFabManager.Instance.TryRegisterUser(PlayFabManager.Instance.OnUserLogin);
            }
            // Prompts the username or to sign-in
            else
            {
                Instance.WhyAmIOffline();

                PlayFabManager.Instance.OnUserLogout();
                
                var login = UserAccountManager.Instance.Login();

                // The login is yielded on. Registration follows only when it returns a non-blank
                // PlayFabId.
                yield return login;

                if (!string.IsNullOrWhiteSpace(login.Data?.PlayFabId))
                    yield return UserAccountManager.Instance.Register();
                
                StartGGD.Instance.onGGDLogout?.Invoke();
            }
            
            // Adds a handler rather than replacing one. FinalizeInit has already invoked this
            // action through TryOnline, so the handler runs on a later invocation from TryOnline
            // or from WhyAmIOffline's timeout. It reapplies the saved level gate and cap and
            // clears the private flag.
            CreateRoomHandler.CreateHandlerReadyOnceAction += () =>
            {
                // == This potentially breaks the entire online flow if ping does not work ==
                UpdateLevelGateChoice(PlayerPrefs.GetInt(LEVEL_GATE_KEY, 0) == 1);
                
                UpdateMaxPlayerCount();
                
                isPrivateGame = false;
            };
            
            OnMenuAndPlayerAreLoaded?.Invoke();
        }

        /// <summary>
        /// Sets the quick play gamemode, applies the offline look when isOnline is false, handles
        /// an after-game return and deeplinks, reactivates both connection objects and ends with
        /// TryOnline.
        /// </summary>
        private void FinalizeInit(bool isOnline)
        {
            //Load gamemode for quick play
            if (PlayerData.Instance.AccountInfo != null)
            {
                // The equipped gamemode falls back to Classic when no outfit resolves to a
                // costume, and that fallback is written back to the snapshot and the account.
                selectedGamemode = PlayerData.Instance.AccountInfo.CostumeInfo.GamemodeInEquipment;
                
                if (PlayerData.GetOutfitAsCostume() == null)
                {
                    selectedGamemode = EGameMode.Classic;
                    
                    PlayerData.Instance.SnapshotInfo.Gamemode = selectedGamemode;
                    PlayerData.Instance.AccountInfo.CostumeInfo.GamemodeInEquipment = selectedGamemode;
                }
            }
            else
            {
                selectedGamemode = EGameMode.Classic;
                
                PlayerData.Instance.SnapshotInfo.Gamemode = selectedGamemode;
                
                // This loop ends only if each NextCharacter call adds to CostumeList, until it
                // holds three entries.
                while (PlayerData.Instance.CostumeList.Count < 3)
                    WearOutfitButton.NextCharacter(!isLicensed);
            }
            
            if (!isOnline)
            {
                // GameObject.Find returns only active objects, and this line has no null check, so
                // an active WorkshopEntranceButton must exist when going offline.
                GameObject.Find("WorkshopEntranceButton").SetActive(false);
                GameObject.Find("WorkshopButton")?.GetComponent<WorkshopButton>().DisableWorkshopEntrance();
                
                SetPhotonOffline();
                SetFirebaseOffline();
            }

            var hasToken = PlayFabManager.PlayFabToken.IsNonNullAndNonWhiteSpace();

            // When onlineCheckTime has run out, the try-online button is shown only if no PlayFab
            // token exists. Otherwise GameSparks tries to go online, but only for the new menu
            // when online with a token.
            if (onlineCheckTime <= 0)
            {
                TryOnlineButton.fireButtonPress.SetActive(!hasToken);
            }
            else
            {
                GameSparksManager.Instance.TryOnline(EditorHandler.Instance.NewMainMenu && isOnline && hasToken);
            }
            
            //Account/Players Review Crit
            if (!LaunchGoogleReview.WasInit)
                LaunchGoogleReview.ReviewAsk();
            else
                LaunchGoogleReview.WasInit = true;
            
            CheckDeeplinks();

            //sandbox
            if (CustomizationMenuHandler.Instance != null)
                CustomizationMenuHandler.Instance.CheckBelow10NicknameChanges();

            if (PlayerNetworkingHelper.Instance != null)
            {
                GameCreator.IsPlaying = PlayerNetworkingHelper.Instance.ReadyToPlay = false;

                // After a game, the flags are cleared, player instances are rebuilt and win/loss
                // is checked. The room-closed callback fires once and is then cleared.
                if (RoomManager.JustPlayed)
                {
                    //Controls running the end game flow.
                    RoomManager.JustPlayed = false;
                    //Controls running the game
                    GameCreator.IsPlaying = false;
                    
                    PlayerNetworkingHelper.CleanupPlayerInstances();
                    PlayerNetworkingHelper.RecreatePlayerInstances();
                    
                    AccountManager.Instance.CheckWinLoss();

                    RoomManager.OnRoomClosedOrGamePlayed?.Invoke();
                    RoomManager.OnRoomClosedOrGamePlayed = null;
                }
            }

            // SetActive on the object itself cannot make it active in the hierarchy while a parent
            // is inactive.
            if (!DisconnectRooms.Instance.PrivateConnected.gameObject.activeInHierarchy)
                DisconnectRooms.Instance.PrivateConnected.gameObject.SetActive(true);
            if (!DisconnectRooms.Instance.PublicConnected.gameObject.activeInHierarchy)
                DisconnectRooms.Instance.PublicConnected.gameObject.SetActive(true);

            //Update language dropdown
            UpdateLanguageDropdown();
            
            //Daily Rewards
            if (DailyLoginManager.Instance != null) DailyLoginManager.Instance.OpenPanels();
            // Runs last, after every other step of finishing setup.
            TryOnline();
        }

        /// <summary>
        /// Enables every starting animator. It opens the privacy policy when it has not been
        /// accepted and a handler exists, and accepting it sets AcceptedPrivacy. It stops and
        /// restarts the review-check coroutine by name, so at most one copy runs.
        /// </summary>
        private void StartingAnimations()
        {
            foreach (var anim in startingAnimators)
            {
                anim.enabled = true;
            }

            if (!PlayerData.Instance.AcceptedPrivacy)
            {
                if (PrivacyPolicyHandler.Instance != null)
                {
                    PrivacyPolicyHandler.Instance.Open(new PrivacyPolicyData
                        {
                            WriteToPlayfab = PlayFabManager.Instance.WritePrivacyData,
                            ProceedAfterPrivacyCheck = () => { PlayerData.Instance.AcceptedPrivacy = true; },
                            OnlyShowNewPolicies = PlayFabManager.Instance.PlayerIDExists
                        }
                    );
                }
            }

            StopCoroutine(nameof(GoogleReviewCheck));
            StartCoroutine(nameof(GoogleReviewCheck));
        }

        /// <summary>
        /// Shows the gift animator's object and rebuilds its first child with a new copy of the
        /// grabpack model named "Ape". Destroy is deferred to the end of the frame, so old children
        /// stay briefly beside the new one.
        /// </summary>
        public void ShowSamsungGiftPanel()
        {
            samsungGiftAnim.gameObject.SetActive(true);
            var giftModelParent = samsungGiftAnim.transform.GetChild(0).gameObject;
            var apeGrabpack = MarketplaceHandler.Instance.GetItemByName("Ape", MarketplaceHandler.Instance.ItemsPurchasableGrabpacks);

            foreach (Transform t in giftModelParent.transform)
            {
                Destroy(t.gameObject);
            }

            var prefab = Instantiate(apeGrabpack.model, giftModelParent.transform);

            // Turns off the model's animator and camera-following rotation, so it holds the fixed
            // yaw of -225 degrees set next.
            prefab.transform.GetChild(0).GetComponent<Animator>().enabled = false;
            prefab.GetComponentInChildren<BodyRotationFollowCamera>().enabled = false;
            prefab.transform.eulerAngles = new Vector3(0, -225, 0);
            prefab.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Shows the lock screen text, stops play, reveals the first tutorial and fades the second
        /// tutorial's button. It needs at least two entries in availableTutorials.
        /// </summary>
        private void SetPhotonOffline()
        {
            loadingText.text = LanguageHandler.Instance.lockScreenText;
            GameCreator.IsPlaying = false;
            
            //swap to tutorials
            availableTutorials[0].gameObject.SetActive(true);

            if (tutorialNewIcon) tutorialNewIcon.SetActive(false);

            var buttonObject = availableTutorials[1].gameObject;
            var buttons = buttonObject.GetComponentInChildren<Button>();
            var images = buttonObject.GetComponentsInChildren<RawImage>();

            foreach (var img in images) img.color = Color.white + Color.black * 0.4f;

            //disable play all button color from click.
            var colors = buttons.colors;
            var normalColor = colors.normalColor;
            // 100/255 is about 0.39 alpha, used for both the normal and highlighted states.
            normalColor.a = 100 / 255f;

            colors.normalColor = normalColor;
            colors.highlightedColor = normalColor;

            buttons.colors = colors;
        }

        /// <summary>
        /// For each item it blocks input on its CanvasGroup, which must be present, then hides
        /// buttons and tints images and texts. Items of tutorial buttons also hide their "Tip"
        /// texts and tint those texts' siblings. An item with no buttons, qualifying images or
        /// nested texts is deactivated entirely. Each item's group alpha is then set to 0.02.
        /// </summary>
        private void SetFirebaseOffline()
        {
            if (firebaseRelatedMenuItems == null) return;
            
            foreach (var o in firebaseRelatedMenuItems)
            {
                var buttons = o.GetComponentsInChildren<Button>();
                var images = o.GetComponentsInChildren<RawImage>();
                var texts = o.GetComponentsInChildren<TMP_Text>();
                
                // Setting visible state alpha to min when finished to block interaction.
                // See: https://forum.unity.com/threads/canvasgroup-ignores-setting-alpha-to-zero-when-used-through-animator-you-need-a-workaround.1232481/
                var cGroup = o.GetComponent<CanvasGroup>();
                
                cGroup.interactable = false;
                cGroup.blocksRaycasts = false;
                
                var (aButton, aRaw, aText) = (false, false, false);
                
                // Disable all the visuals, buttons should be blocked from interactions already
                // from the above code. Again, if elements that're disabled are main buttonhandlers,
                // extra checks need to be attached to make it interactable.
                //
                // Use images are not disabled because it breaks the dimensions. IDK why.
                
                var components = o.GetComponents<Component>();

                var data = new List<(GameObject, TMP_Text[])>();

                // Tips are collected before any objects are deactivated, so parents hidden later
                // still contribute their texts.
                if (components.Any(c => c is TutorialButtonHandler))
                {
                    var tips = o.GetComponentsInChildren<TMP_Text>().Where(tmp => tmp.name == "Tip");

                    foreach (var tip in tips)
                    {
                        var parent = tip.transform.parent;
                        var children = parent.GetComponentsInChildren<TMP_Text>();
                            
                        data.Add((tip.gameObject, children));
                    }
                }
                
                foreach (var b in buttons)
                {
                    aButton = true;
                    
                    // A button below the item hides its parent; a button on the item itself hides
                    // only its first child, so the item stays active.
                    if (b.gameObject != o)
                        b.gameObject.transform.parent.gameObject.SetActive(false);
                    else
                        b.transform.GetChild(0).gameObject.SetActive(false);
                }

                // Keeps only images whose parent, or anything under that parent, has a TMP_Text or
                // a Button; GetComponentInChildren also checks the parent itself.
                foreach (var img in from img in images let parent = img.gameObject.transform.parent where parent.GetComponentInChildren<TMP_Text>() || parent.GetComponentInChildren<Button>() select img)
                {
                    aRaw = true;
                    img.color = Color.white + Color.black * 0.6f;
                }

                foreach (var t in texts)
                {
                    // Texts sitting directly under the item keep their colour; only deeper texts
                    // are dimmed.
                    if (t.transform.parent.gameObject != o)
                    {
                        aText = true;
                        
                        t.color = Color.white + Color.black * 0.6f;
                    }
                }
                
                foreach (var (parent, children) in data)
                {
                    parent.SetActive(false);

                    foreach (var child in children)
                    {
                        if (child.gameObject == parent) continue;
                        
                        child.color = Color.white + Color.black * 0.6f;
                    }
                }
                
                // An item with none of these elements is hidden outright, since there was nothing
                // to dim.
                if (!aButton && !aRaw && !aText)
                {
                    o.SetActive(false);
                }

                cGroup.alpha = 0.02f;
            }
        }

        /// <summary>
        /// Reverses the offline look for offlinePhotonMenuItems and firebaseRelatedMenuItems.
        /// Blocked input is re-enabled and hidden buttons and their parents are reshown. Dimmed
        /// images, texts and input fields get their online colours. Only the latter set of items
        /// has its alpha restored to 1.
        /// </summary>
        public void SetToOnline()
        {
            foreach (var o in offlinePhotonMenuItems)
            {
                var buttons = o.GetComponentsInChildren<Button>();
                var images = o.GetComponentsInChildren<RawImage>();
                var texts = o.GetComponentsInChildren<TMP_Text>();
                var inFields = o.GetComponentsInChildren<TMP_InputField>();

                // Setting visible state alpha to min when finished to block interaction.
                // See: https://forum.unity.com/threads/canvasgroup-ignores-setting-alpha-to-zero-when-used-through-animator-you-need-a-workaround.1232481/
                var cGroup = o.GetComponent<CanvasGroup>();
                
                cGroup.interactable = true;
                cGroup.blocksRaycasts = true;

                // A non-blank online nickname makes name labels show the account name, so
                // AccountInfo must be loaded in that case.
                var applyNickname = onlineNickname.IsNonNullAndNonWhiteSpace();

                foreach (var b in buttons)
                {
                    // A button named "SubmitButton" gets its first child reshown, and any other
                    // button gets its parent reshown.
                    if (b.gameObject.name != "SubmitButton")
                        b.gameObject.transform.parent.gameObject.SetActive(true);
                    else
                        b.transform.GetChild(0).gameObject.SetActive(true);
                }

                foreach (var img in from img in images let parent = img.gameObject.transform.parent where parent.GetComponentInChildren<TMP_Text>() || parent.GetComponentInChildren<Button>() select img)
                {
                    img.color = Color.white;
                }

                foreach (var inField in inFields)
                {
                    var colors = inField.colors;
                    colors.normalColor = Color.white;
                    
                    inField.colors = colors;
                }

                foreach (var t in texts)
                {
                    if (applyNickname && t.transform.parent.gameObject.name == "NameContainer")
                    {
                        t.text = TextTranslator.Translate("Lobby_Player_Name") + $": {PlayerData.Instance.AccountInfo.User.Name}";
                        continue;
                    }
                    
                    // Without an online nickname, the label uses playerNickName, or the locally
                    // saved name when that is blank.
                    if (t.transform.parent.gameObject.name == "NameContainer")
                    {
                        if (playerNickName.IsNullOrWhiteSpace())
                        {
                            t.text = TextTranslator.Translate("Lobby_Player_Name") + $": {PlayerSettings.GetSavedPlayerName()}";
                        }
                        else
                        {
                            t.text = TextTranslator.Translate("Lobby_Player_Name") + $": {playerNickName}";
                        }
                        continue;
                    }
                    
                    // Any text other than a name label is set to black.
                    t.color = Color.black;
                }
                
            }

            foreach (var o in firebaseRelatedMenuItems)
            {
                var buttons = o.GetComponentsInChildren<Button>();
                var images = o.GetComponentsInChildren<RawImage>();
                var texts = o.GetComponentsInChildren<TMP_Text>();
                
                // Setting visible state alpha to min when finished to block interaction.
                // See: https://forum.unity.com/threads/canvasgroup-ignores-setting-alpha-to-zero-when-used-through-animator-you-need-a-workaround.1232481/
                var cGroup = o.GetComponent<CanvasGroup>();
                
                cGroup.interactable = true;
                cGroup.blocksRaycasts = true;
                
                foreach (var b in buttons)
                {
                    if (b.gameObject != o)
                        b.gameObject.transform.parent.gameObject.SetActive(true);
                    else
                        b.transform.GetChild(0).gameObject.SetActive(true);
                }

                foreach (var img in from img in images let parent = img.gameObject.transform.parent where parent.GetComponentInChildren<TMP_Text>() || parent.GetComponentInChildren<Button>() select img)
                {
                    img.color = Color.white;
                }

                foreach (var t in texts)
                {
                    // As in SetFirebaseOffline, texts directly under the item are left unchanged.
                    if (t.transform.parent.gameObject != o)
                    {
                        t.color = Color.white;
                    }
                }

                cGroup.alpha = 1f;
            }
        }

        /// <summary>
        /// Resets the check timer and fires the ready action. A logged-in user gets the online
        /// look. Otherwise StopAllCoroutines stops every coroutine on this component, InitCoroutine
        /// and the refresh loop included, and a coroutine that called this runs on only until its
        /// next yield. With onlineCheck set, it then starts a room refresh.
        /// </summary>
        public void TryOnline(bool onlineCheck = false)
        {
            StopCoroutine(GetCurrencyBalancesCoroutine());

            // This is the initial assignment; if ping for any reason does not work, this will not assign.
            onlineCheckTime = 30f;
            //Enables this is not getting it from an online source.
            CreateRoomHandler.CreateHandlerReadyOnceAction?.Invoke();

            if (PlayFabManager.Instance.IsUserLoggedIn())
            {
                SetToOnline();
            }
            else
            {
                StopAllCoroutines();
            }

            if (onlineCheck)
                RefreshRooms();
        }

        //Initial call starts a 30 second check that must be met.
        //If success, normal functionality unlocks
        //Textbox gets displayed that says why the lobby is offline and checks cannot be met.
        public void WhyAmIOffline()
        {
            // Whether to refresh is decided from the timer before it is reset on the next line.
            var refreshRooms = onlineCheckTime <= 0;

            onlineCheckTime = 30f;

            // Both room connections are dropped before the login state selects the online or
            // offline look.
            DisconnectRooms.Instance.Disconnect(DisconnectRooms.Instance.PublicConnected);
            DisconnectRooms.Instance.Disconnect(DisconnectRooms.Instance.PrivateConnected);

            if (PlayFabManager.Instance.IsUserLoggedIn())
            {
                SetToOnline();
            }
            else
            {
                SetPhotonOffline();
                SetFirebaseOffline();
            }

            if (onlineCheckTime <= 0)
            {
                TryOnlineButton.fireButtonPress.SetActive(true);
            }
            else
            {
                TryOnlineButton.fireButtonPress.SetActive(false);

                //This is honestly a fail safe for reach timeout on ping client get desired properties.
                StartCoroutine(Helpers.SetTimeout(() =>
                {
                    CreateRoomHandler.CreateHandlerReadyOnceAction?.Invoke();
                }, 30));
            }
            
            AchievementsHandler.Instance.MinMaxCheck(null, null);
            
            if (refreshRooms)
            {
                RefreshRooms();
            }
        }
        
        private void CheckWinRatioForReview()
        {
            // A player who has won more games than lost is asked for a review, once.
            if (!LaunchGoogleReview.WasInit && AccountManager.Instance.Wins > AccountManager.Instance.Losses)
                LaunchGoogleReview.ReviewAsk();
        }

        private IEnumerator GoogleReviewCheck()
        {
            yield break;
        }

        //don't execute this when it is just reclaiming reward.
        void CheckDeeplinks()
        {
            // A redeem code is claimed straight away. A room code is blocked right after a game,
            // on a sandbox, or during a tutorial with no editor in use. A room that is not blocked
            // is left, and then LinkRoomCode is created or joined with a generated name. A blocked
            // code is kept for the error panel's OK callback, and LinkRoomCode is cleared.
            if (Deeplink)
            {
                if (!string.IsNullOrWhiteSpace(LinkRedeemCode))
                {
                    Debug.Log($"Deeplink daily rewards code: {LinkRedeemCode}");
                    
                    Deeplink = false;
                    
                    DailyRewards.IsPressed = true;
                    DailyRewardsSystem.Instance.ClaimReward(LinkRedeemCode);
                }
                if (!string.IsNullOrWhiteSpace(LinkRoomCode))
                {
                    Debug.Log($"Deeplink room Id: {LinkRoomCode}");

                    Deeplink = false;

                    var check = RoomManager.JustPlayed || RoomManager.IsOnSandbox;
                    
                    // The tutorial case shows its own error and then falls into the blocked branch
                    // below.
                    if (!check && TutorialBox.CIsInTutorial() && EditorHandler.Instance.TutorialExistingEditorPresent.Using==null)
                    {
                        ErrorPanelHandler.Instance.Error("Impossible to Join", "This player is currently in a tutorial!");
                        check = true;
                    }

                    if (!check)
                    {
                        if (PhotonNetwork.InRoom)
                        {
                            PhotonNetwork.LeaveRoom();
                            Destroy(GameObject.Find("MarketplaceHandler"));
                            Destroy(GameObject.Find("EditorHandler"));
                        }
                        // The room name joins rank, the current time, "False", a random integer
                        // from 0 to 10 (the upper bound is excluded) and "PUBLIC" with
                        // underscores.
                        GameCreator.Instance.CreateRoom(LinkRoomCode, $"{PlayerData.GetProfileData().Rank}_{DateTime.Now}_False_{UnityEngine.Random.Range(0,11)}_PUBLIC");
                        if (PhotonNetwork.InRoom)
                        {
                            Debug.Log("Destroyed good!");
                        }
                    }
                    else
                    {
                        RoomFailedCode = LinkRoomCode;
                        // Uses += on a static event, so each blocked deeplink adds another handler
                        // that sends the join message for the code stored at that moment.
                        ErrorPanelHandler.OnPressedOk += () => SendStreamerMessage.SendJoinPublicMessage(RoomFailedCode);
                        ErrorPanelHandler.Instance.Error("Join Deeplink", "You are about to join a Public Room that could have mature content." +
                                                                           "If you leave, you will need to join again using the same link." +
                                                                           "Click OK to join and understand that it's a risk or Cancel to leave this screen.");

                        LinkRoomCode = null;
                    }
                }
            }
        }
    }
}
