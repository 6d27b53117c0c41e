using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Assets.Scripts.Networking;
using Beebyte.Obfuscator;
using Cinemachine;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;
using GameAnalyticsSDK;
using Velnodex.Friends;
using Handlers;
using Handlers.CommonHandlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.LoadingSceneHandlers;
using Handlers.QuickPlayHandler;
using Managers.GameManagers;
using Managers.GameManagers.EventsManagers;
using Managers.InfoManagers;
using Managers.PlayerManagers;
using Managers.SettingsManagers;
using Networking;
using Objects;
using Objects.Shared;
using Objects.UI;
using PluginEvents;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using Vector3 = UnityEngine.Vector3;
using Task = System.Threading.Tasks.Task;
using File = System.IO.File;
using Firebase;
using System.Runtime.CompilerServices;
using Application = UnityEngine.Application;
using PhotonNetwork = Photon.Pun.PhotonNetwork;
using PhotonView = Photon.Pun.PhotonView;
using PhotonVoiceNetwork = Photon.Voice.PUN.PhotonVoiceNetwork;
using Random = UnityEngine.Random;
using Steamworks;
using SupportLogger = Photon.Realtime.SupportLogger;

namespace Managers
{
    public partial class MainManager : Singleton<MainManager>
    {
        #region Constants

        public const string GameId = "008";
        public const string RoomIdLink = "https://play.example/goose-goose-duck?action=launch&gid=008&rid=";

        #endregion
        #region Variables
        #region Serialized
        /// GGD Version
        [SeparatorAttribute("GGD Version", true)]
        public string cachedGameId;
        public GGDVersion Version;
        public QuickPlayElements QuickPlayData;

        /// Status
        [SeparatorAttribute("Status", true)]
        public bool isPhotonOnline;
        public bool isFirebaseOnline;
        public int RetryTime;
        public bool ButtonWasOn;
        public bool Disabled;

        [SeparatorAttribute("Debug Settings", true)]
        public string devPlugin;
        public DebugSettingsSetup debugSettings;
        [SerializeField]
        private GameObject Graphy;
        public SROptionsHookup SROptionsHookup;

        /// Quick Swap Accounts
        [Header("Quick Swap Accounts")]
        public bool useQuickSwapAccountFeature;
        
        /// Super Speaker
        [Header("Super Speaker")]
        public bool showSuperSpeaker;
        public bool useSuperSpeaker;
        public Action OnSuperSpeakerChange;
        
        /// Super Listener
        [Header("Super Listener")]
        public bool showSuperListener;
        public bool useSuperListener;
        public Action OnSuperListenerChange;
        
        /// Role Reveal
        [Header("Role Reveal")]
        public bool showRoleReveal;

        /// Settings
        [SeparatorAttribute("Settings", true)]
        public bool enableVoiceInPublicGames;
        public bool disableVoice;
        public bool useRandomNickname;
        public bool randomizeUserIds;
        public bool disableSpriteHashCheck;
        public int spriteDownloadMaxAttempts;
        public bool disableFullscreen;

        public bool displayLagSimulationUI;
        public bool disableVolumeProximity;
        public bool noCooldownsOnClient;

        public float baseMovementSpeed;
        public int masterTransferTrigger;
        public int masterTransferCooldown;
        public int globalVolumesStorageLimit;
        public int globalMicBlockThreshold;
        public int maxChatMessages;
        public int roomCountLimit;

        /// Languages
        [SeparatorAttribute("Languages", true)]
        public List<Language> Languages;
        public List<Language> AdditionalFilterLanguages;

        /// Photon
        [SeparatorAttribute("Photon", true)]
        public string photonSignatureString;
        public string bestRegion;
        public List<string> regionsSortedByPing;
        [SerializeField]
        public List<int> regionsPing = new List<int>();
        public List<KeyValuePair<string, PhotonRegionLookup>> photonRegionsLookup;
        public readonly Dictionary<string, string> PhotonRegionCodeToReadable;

        /// Added Managers
        [SeparatorAttribute("Added Managers", true)]
        public BalanceManager balanceManager;
        public MicInputManager micInputManager;
        public FriendManager friendManager;
        public UISoundHandler uiSoundHandler;
        public QuickPlayHandler qpHandler;
        public ClippyTutorialManager clippyHandler;

        public ChatManager chatManager;
        public UnlockablesManager unlockablesManager;

        /// Game Manager Essentials
        [HideInInspector]
        public RoomManager roomManager;
        [HideInInspector]
        public UserInfoManager userInfoManager;
        [HideInInspector]
        public GameManager gameManager;

        [HideInInspector]
        public PlayerEventsManager playerEventsManager;
        [HideInInspector]
        public PluginEventsModule pluginEvents;
        [HideInInspector]
        public PlayerPropertiesManager playerPropertiesManager;
        [HideInInspector]
        public PlayerRolesManager playerRolesManager;
        [HideInInspector]
        public SpawnedPlayersManager spawnedPlayersManager;
        [HideInInspector]
        public VotesManager votesManager;
        [HideInInspector]
        public TimerManager timerManager;
        [HideInInspector]
        public GlobalTimerManager globalTimerManager;
        [HideInInspector]
        public GeeseLostManager geeseLostManager;
        [HideInInspector]
        public ReportPlayerManager reportPlayerManager;
        [HideInInspector]
        public AckManager ackManager;

        [HideInInspector]
        public PlayerPrefsSetManager playerPrefsSetManager;
        [HideInInspector]
        public AutoKickManager autoKickManager;
        [HideInInspector]
        public PhotonMasterManager photonMasterManager;

        [HideInInspector]
        public DataGenerator dataGenerator;
        [HideInInspector]
        public GiftsManager giftsManager;
        [HideInInspector]
        public AdManager adManager;
        [HideInInspector]
        public OverwolfManager overwolfManager;

        /// Look Ups
        [SeparatorAttribute("Look Ups", true)]
        public PetID[] petIdList;
        public StingerLookup[] stingerLookUp;
        public List<string> mapNameLookup;
        public List<string> gamemodeNameLookup;
        public LevelID[] levelsInBuild;

        [HideInInspector]
        public bool hasLoadedUnlockables = false;

        /// In Game
        [SeparatorAttribute("In-Game", true)]
        public Color placeHolderNormalColor;
        public Color placeHolderSpecialNicknameNormalColor;
        public Color placeHolderErrorColor;
        public float winCount;
        public float gameCount;
        public bool lastGameWasWin;
        public RuntimeAnimatorController yellowDot;
        public RuntimeAnimatorController redDot;
        public RuntimeAnimatorController yellowCircle;
        public RoleIconData roleIconData;
        #endregion
        #region Private
        const int _idTokenUpdateDueTime = 900;

        private Coroutine refreshButtonCoroutine;
        private bool isFocused, pressedRefreshButton;

        /// Cosmetics
        [SeparatorAttribute("Cosmetics", true)]
        public string tempHat;
        public string tempClothes;
        public string tempEyes;
        public string tempFart;
        public string tempPet;
        public string tempStinger;
        public string tempBanner;
        public string tempCard;

        private SupportLoggerExtended supportLogger;

        #endregion
        #region Obscured
        private ObscuredBool chDe;
        #endregion
        #region Internal
        internal string Scene;
        internal Action OnLoadingComplete;
        internal Sprite LoadingSprite;
        #endregion
        #endregion
        #region Events
        public static string AppVersion => I.Version.ToString();
        protected override void Awake()
        {
            base.Awake();
            isFirebaseOnline = false;
            StartCoroutine(Check());
            
            if (debugSettings.enableLeakDetection)
            {
                EnableLeakCheckForAll();
                
                void EnableLeakCheckForAll()
                {
                    ObscuredCheatingDetector.StartDetection(OnCheaterDetected);
                    InjectionDetector.StartDetection(_ => OnCheaterDetected());
                    SpeedHackDetector.StartDetection(OnCheaterDetected);
                    WallHackDetector.StartDetection(OnCheaterDetected);
                }
            }
        }

        void ActivateSRDebuggerIfAdmin()
        {
            if (userInfoManager == null)
            {
                print("User info manager not yet assigned!");
                return;
            }
            
            if (!userInfoManager.CheckIfUserIsAdmin())
            {
                print("User is not admin!");
                return;
            }
            
            // The debug panel's commands are carried out for admins only.
            if (SROptionsHookup == null)
            {
                SROptionsHookup = new SROptionsHookup();
                SROptionsHookup.Init();
            }
            SROptions.Current.ReInitializeCommands();
        }
        
        [Obfuscation(Exclude = false), ReplaceLiteralsWithName]
        private IEnumerator Check()
        {
            yield return new WaitForSeconds(1);
            while (true)
            {
                FirebaseApp app = FirebaseApp.DefaultInstance;
                if (app != null)
                {
                    isFirebaseOnline = true;
                    ActivateSRDebuggerIfAdmin();
                    break;
                }

                yield return new WaitForSeconds(1);
            }
        }

        public async Task RefreshIdToken()
        {
            VerificationHandler.I.SignOut();

            RequestResponse<bool> result = await OverwolfManager.I.TryCatchRequestAsync(VerificationHandler.I.SignInWithPlatform());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Application.quitting += VerificationHandler.I.SignOut;
        }
        
        [Obfuscation(Exclude = false), ReplaceLiteralsWithName]
        public void OnCheaterDetected()
        {
            AbuseManager.I.CheckForAbuse();
            
            GagManager.I.SoftGagAccount();
            
            DataHandler.I.SubmitKillReport($"Detected - {UserInfoManager.I.userName} ({UserInfoManager.I.Id}) was flagged for cheating - account softgaged for next data submission");
        }

        public async void GGDInitCalls(LoadingSceneHandler loadingScene = null)
        {
#if !UNITY_EDITOR
            print($"Steam is running - ({(SteamAPI.IsSteamRunning() ? "YES" : "NO")})");
            bool didSteamInitCorrectly = SteamAPI.Init();
            
            if (didSteamInitCorrectly)
            {
                EGamePlatform gamePlatform = EGamePlatform.Steam;
                DataHandler.I.SetGamePlatform(gamePlatform);
                PlayerStats.SendGamePlatformInfo(gamePlatform, true);
            }
#endif

            RequestResponse<RequestState> response = await OverwolfManager.I.TryCatchRequestAsync(loadingScene.AttemptToLoginConditionally());

            RequestResponse<bool> _response = await OverwolfManager.I.TryCatchRequestAsync(VerificationHandler.I.DidCheckIfPlayerIsAChatBannedPlayer());

            if (_response.Success)
            {
                scr_MenuManager.Instance.SwitchMenu(_response.Data ? 15 : 13);
            }

#if UNITY_EDITOR
            loadingScene.FilterOutHiddenModesClient();
            loadingScene.FinishLoading();
            StartCoroutine(C_GGDInitCalls(loadingScene));
            return;
#endif

            RequestResponse<GGDVersionBackendResponse> requestResponse =
                await OverwolfManager.I.TryCatchRequestAsync(
                    VerificationHandler.I.GetGGDVersion());

            RequestResponse<bool> broadcastResponse =
                await OverwolfManager.I.TryCatchRequestAsync(
                    VerificationHandler.I.GetBroadcastMessage());

            if (!response.Success)
            {
                if (response.Data == RequestState.COOLDOWN ||
                    response.Data == RequestState.WAIT_FOR_GOOGLE ||
                    response.Data == RequestState.ERROR_INVALID_SIGNIN)
                {
                    return;
                }
            }

            if (broadcastResponse is { Success: true, Data: true } == false)
            {
                print("An error occurred while loading broadcast settings, which are needed to load the game.");
                return;
            }
            
            SwitchPhotonHostedService();
            string[] currentVersionWithHotFixArray = GetNormalizedVersionWithHotfix(Version.VersionHotFix);

            bool mustUpdate =
                requestResponse.Data != null &&
                currentVersionWithHotFixArray.Length > 0 &&
                IsUnderVersion(requestResponse.Data.VersionMustUpdate);
            
            if (mustUpdate)
            {
                scr_MenuManager.Instance.SwitchMenu(4);
                
                AbuseManager.I.CheckForAbuse();
                
                return;
            }
            
            Hashtable messageData = null;
            if (broadcastResponse.Success && broadcastResponse.Data)
            {
                 messageData = DataHandler.I.RequestBroadcastMessageData();
                 print($"BroadcastMessageData:-:{messageData}");
                 
                 if (messageData is { Count: > 0 } && messageData["Enabled"] is bool isEnabledMessage)
                 {
                     BroadcastMessageModel broadCastMessage = new BroadcastMessageModel(
                         isEnabled: isEnabledMessage,
                         message: messageData["Message"] as string,
                         hide_back_button: messageData["Hide_Back_Button"].ToString().ToEnum<EHideBackButton>(),
                         hide_version_text: messageData["Hide_Version_Text"].ToString().ToEnum<EHideVersionText>(),
                         remove_timer_on_countdown_finish: (bool)messageData["RemoveTimerOnCountdownFinish"],
                         seconds: (int)messageData["Seconds"],
                         position: JsonUtility.FromJson<Vector4>((string)messageData["Position"]),
                         scale: JsonUtility.FromJson<Vector2>((string)messageData["Scale"]),
                         message_location: messageData["Message_Location"].ToString().ToEnum<EMessageLocation>(),
                         message_transition: messageData["Message_Transition"].ToString().ToEnum<EMessageTransition>()
                     );
                 
                     if (broadCastMessage.isEnabled && broadCastMessage.lastDisplayedMessage != broadCastMessage.message)
                     {
                         broadCastMessage.justDisplayed = true;
 
                         AbuseManager.I.CheckForAbuse();
                         
                         scr_MenuManager.Instance.SwitchMenu(
                             broadCastMessage.message_location switch
                             {
                                 EMessageLocation.Menu => 3,
                                 EMessageLocation.LoadingScreen => 12,
                                 EMessageLocation.Separate => 23,
                                 _ => throw new ArgumentOutOfRangeException()
                             },
                             broadCastMessage);

                         await Task.Delay(1000 + (10 * 1000));
                     }
                 }
            }

            GagManager.I.DidServerGagThePlayer = false;
            
            bool shouldIDisplayMessage = response.Data == RequestState.PLAYER_NOT_USING_SERVER_GAG;
            
            if (broadcastResponse is 
                {
                    Success: true, 
                    Data: true
                } == false || 
                messageData is { Count: > 0 } && 
                messageData["Enabled"] is not true || 
                shouldIDisplayMessage == false
            )
            {
                loadingScene.FilterOutHiddenModesClient();
                loadingScene.FinishLoading();
                StartCoroutine(C_GGDInitCalls(loadingScene));
            }
            else
            {
                print("This should not happen.");
            }
        }
       
        private IEnumerator C_GGDInitCalls(LoadingSceneHandler loadingScene = null)
        {
            yield return new WaitForSeconds(1);
            
            // Installs patches for detected states
            if (debugSettings.enableLeakDetection)
            {
                HarmonyHandler.I.RepairHarmony(this);
            }

            #region PUBLIC_INFO

            DataHandler.I.GetPlayerCountry();

            #endregion

            {
                loadingScene.SetMessageToLoadingScreen("Loading Language Data");
                yield return new WaitWhile(() => LoadLanguageData.I.loaded == false);
                
                loadingScene.SetMessageToLoadingScreen("Loading Unlockables Data");
                yield return new WaitUntil(() => hasLoadedUnlockables == true);
                
                loadingScene.SetMessageToLoadingScreen("Logging in");
                Task balance = balanceManager.GetBalance();
                yield return new WaitUntil(() => balance.IsCompleted);
                balanceManager.RestartWalletListener();
                yield return CommunicationClient.instance.Player.C_LoadFlightPasses();
                
                /// Role Ability Handle
                loadingScene.SetMessageToLoadingScreen("Setting up role abilities");
                RoleAbilitiesManager.I.SetupRoleAbilityInfoAccessor();
                
                /// Photon Cloud Handle
                photonMasterManager.EnablePhoton();
                
                ackManager = new AckManager();
                ackManager.Initialize();
                
                customData = new PlayerCustomProperties();

                loadingScene.SetMessageToLoadingScreen("Fetching latest news");
                scr_MenuManager.Instance.SwitchMenu(0);
                HamburgerMenuManager.I.FetchAnnouncement();

                GagManager.I.GGDInitialized = true;
                
                Task<RequestResponse<bool>> shouldSoftGagPlayerTask = OverwolfManager.I.TryCatchRequestAsync(VerificationHandler.I.ShouldSoftGagPlayer());
                yield return new WaitUntil(() => shouldSoftGagPlayerTask.IsCompleted);
                RequestResponse<bool> shouldSoftGagPlayer = shouldSoftGagPlayerTask.Result;
                
                if (shouldSoftGagPlayer.Success && shouldSoftGagPlayer.Data)
                {
                    GagManager.I.SoftGagAccount();
                }
                
                if (debugSettings.enableLeakDetection)
                {
                    AbuseManager.I.CheckForAbuse();
                    
                    MobiDevelop.GooseStrings2.AppendString(gameObject.name, name);
                    HarmonyHandler.I.hashtablePatch.StartVerifyHashtables(this);
                    
                    // Server request for patching
                    async void ReqPatch()
                    {
                        RequestResponse<bool> resultPatching = await OverwolfManager.I.TryCatchRequestAsync(DataHandler.I.RequestPatching());
                        if (resultPatching is { Success: true })
                        {
                            HarmonyHandler.I.RepairHarmony(this);
                        }
                    }
                    
                    StartCoroutine(RepeatEvery(5, 15, ReqPatch));
                }

                loadingScene.GenerateSearchFilterMaps(new List<GameObject> {
                    loadingScene.testMenu.dropdown_Map.dropdown.gameObject,
                    loadingScene.testMenu.dropdown_Mode.dropdown.gameObject
                });

                loadingScene.SetRoomSearchSettingBaseValues();
                loadingScene.SetPlayerNameBaseValue();
                loadingScene.SetRandomizeSpritesBaseValue();
                loadingScene.SetPlayerColorBaseValue();

                loadingScene.SetLSDImageOnChange();
                loadingScene.SetChatBubbleOnChange();
                loadingScene.FilterOutHiddenModesClient();
                photonMasterManager.LoadOrSetLatestRegion();

                if (GagManager.I.IsAccountSoftGagged())
                {
                    loadingScene.PlayerGaggedChangeName();
                }

                if (debugSettings.enableLeakDetection)
                {
                    StartCoroutine(RepeatEvery(0, 1, LagDetection));
                
                    void LagDetection()
                    {
                        if (GameTime.MomentFretting >= 5.25)
                        {
                             GameTime.MomentFretting = 0f;
                             
                             OnCheaterDetected();
                             
                             AbuseManager.I.SetBanFPS();
                             
                             scr_MenuManager.Instance.SwitchMenu(3);
                        }
                    }
                }
            }

            StreakUtils.I.UpdatePrefs(loadingScene.Role);

            if (debugSettings.enableLeakDetection)
            {
                Hashtable broadcastHashtable = DataHandler.I.RequestPrivateBroadcast();
                print($"BroadcastMessageData:-:{broadcastHashtable}");
                BroadcastMessageModel broadCastMessage = BroadcastMessageModel.FromHashtable(broadcastHashtable);
                
                if (broadCastMessage is
                    {
                        isEnabled: true
                    }
                )
                {
                    scr_MenuManager.Instance.SwitchMenu(3, broadCastMessage);
                    broadCastMessage.justDisplayed = true;
                }
            }
            
            HandleRainbowFlag(true);

            if (isMDaemonEnabled)
                scr_MenuManager.Instance.SwitchMenu(20);
            
#if UNITY_STANDALONE_WIN
            if (Application.platform == RuntimePlatform.WindowsPlayer && loadingScene.onPCReturn != null)
            {
                loadingScene.StartCoroutine(loadingScene.WaitForSeconds(loadingScene.onPCReturn, 1));
            }
#endif
            yield return null;
        }
        private IEnumerator RepeatEvery(float delay, float period, Action action)
        {
            yield return new WaitForSeconds(delay);
            while (true)
            {
                action();
                yield return new WaitForSeconds(period);
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Switches photon signatures and attempts to connect through a different photon hosting option if failed
        /// </summary>
        public void SwitchPhotonHostedService(GGDVersion appliedVersion = null)
        {
            for (int i = 0 ; i < PhotonNetwork.PhotonServerSettings.RpcList.Count ; i++)
            {
                string rpc = PhotonNetwork.PhotonServerSettings.RpcList[i];
                
                if (
                    rpc.Contains(PhotonHostedService._values.SignatureCrypto) ||
                    rpc.Contains(PhotonHostedService._values.SignatureVwMvRW) ||
                    rpc.Contains(PhotonHostedService._values.SignatureVcN8s8F) ||
                    rpc.Contains(PhotonHostedService._values.SignatureJigu4Ig) ||
                    rpc.Contains(PhotonHostedService._values.SignatureUidLkrto) ||
                    rpc.Contains(PhotonHostedService._values.SignatureUid8nyLa) ||
                    rpc.Contains(PhotonHostedService._values.SignatureKxYufAlF)
                )
                {
                    PhotonNetwork.PhotonServerSettings.RpcList[i] = PhotonHostedService.photonSignatureStringWithRPC;
                };
            }
        }

        [Obfuscation(Exclude = false), ObfuscateLiterals, ReplaceLiteralsWithName]
        public static void GenerateAuthenticationSet()
        {
            PhotonNetwork.AuthValues ??= new AuthenticationValues();
            
            switch (VerificationHandler.I.LoginMethodLastUsed)
            {
                case ELoginMethodOptions.Android:
                    PhotonNetwork.AuthValues.AddAuthParameter("userId", AndroidPlatformHandler.UserId);
                    PhotonNetwork.AuthValues.AddAuthParameter("username", AndroidPlatformHandler.UserDisplayName);
                    PhotonNetwork.AuthValues.AddAuthParameter("token", AndroidPlatformHandler.UserTokenId);
                    PhotonNetwork.AuthValues.AddAuthParameter("platform", 1.ToString());
                    break;
                case ELoginMethodOptions.Apple:
                    PhotonNetwork.AuthValues.AddAuthParameter("userId", IOSPlatformHandler.UserId);
                    PhotonNetwork.AuthValues.AddAuthParameter("username", IOSPlatformHandler.UserDisplayName);
                    PhotonNetwork.AuthValues.AddAuthParameter("token", IOSPlatformHandler.UserTokenId);
                    PhotonNetwork.AuthValues.AddAuthParameter("platform", 2.ToString());
                    break;
                case ELoginMethodOptions.PC:
                    PhotonNetwork.AuthValues.AddAuthParameter("userId", PCPlatformHandler.UserId);
                    PhotonNetwork.AuthValues.AddAuthParameter("username", PCPlatformHandler.UserDisplayName);
                    PhotonNetwork.AuthValues.AddAuthParameter("token", PCPlatformHandler.UserTokenId);
                    PhotonNetwork.AuthValues.AddAuthParameter("platform", 3.ToString());
                    break;
                case ELoginMethodOptions.Google:
                    PhotonNetwork.AuthValues.AddAuthParameter("userId", GoogleAccountHandler.UserId);
                    PhotonNetwork.AuthValues.AddAuthParameter("username", GoogleAccountHandler.UserDisplayName);
                    PhotonNetwork.AuthValues.AddAuthParameter("token", GoogleAccountHandler.UserTokenId);
                    PhotonNetwork.AuthValues.AddAuthParameter("platform", 4.ToString());
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void OnDisconnectedFallback(DisconnectCause cause)
        {
            AbuseManager abuseManager = AbuseManager.I;
            
            switch (cause)
            {
                case DisconnectCause.ApplicationQuit:
                    if (GameTime.MomentWacky >= 8.0)
                    {
                        GameTime.MomentWacky = 0.0375f;
                        abuseManager.SetBanForgiveSpeedHack();
                        
                        scr_MenuManager.Instance.SwitchMenu(3);
                    }
                    else if (GameTime.MomentSurreal >= 5.25)
                    {
                        GameTime.MomentSurreal = 0f;
                        abuseManager.SetBanForgiveWallHack();
                        scr_MenuManager.Instance.SwitchMenu(3);
                    }
                    else if (GameTime.MomentFool >= 2.25)
                    {
                        GameTime.MomentFool = 0f;
                        abuseManager.SetBanForgiveFool();
                        scr_MenuManager.Instance.SwitchMenu(3);
                    }
                    break;
                
                default:
                    if (GameTime.MomentWacky >= 8.0)
                    {
                        GameTime.MomentWacky = 0.0375f;
                        abuseManager.SetBanForgiveSpeedHack();
                        
                        scr_MenuManager.Instance.SwitchMenu(3);
                    }
                    else if (GameTime.MomentSurreal >= 5.25)
                    {
                        GameTime.MomentSurreal = 0f;
                        abuseManager.SetBanForgiveWallHack();
                        scr_MenuManager.Instance.SwitchMenu(3);
                    }
                    else if (GameTime.MomentFool >= 2.25)
                    {
                        GameTime.MomentFool = 0f;
                        abuseManager.SetBanForgiveFool();
                        scr_MenuManager.Instance.SwitchMenu(3);
                    }
                    break;
            }
        }

        private void Update()
        {
            if (Keyboard.current != null && Keyboard.current.f12Key.wasPressedThisFrame)
            {
                if (HarmonyHandler.I.IsInstalled)
                {
                    HarmonyHandler.I.RepairHarmony(this);
                }
            }
        }
        
        public async Task<RequestState> AttemptSignInWithGameCenter()
        {
            RequestResponse<bool> response = await OverwolfManager.I.TryCatchRequestAsync(VerificationHandler.I.SignIn(ELoginMethodOptions.Game_Center));

            return !response.Success || response.Data == false ? RequestState.ERROR_INVALID_SIGNIN : RequestState.SUCCESS;
        }
        
        public async Task<RequestState> AttemptSignInWithApple()
        {
            RequestResponse<bool> response = await OverwolfManager.I.TryCatchRequestAsync(VerificationHandler.I.SignIn(ELoginMethodOptions.Apple));

            return !response.Success || response.Data == false ? RequestState.ERROR_INVALID_SIGNIN : RequestState.SUCCESS;
        }

        public async Task<RequestState> KeepAttemptingSignInWithGoogleRemotely(string appSecretGUID)
        {
            RequestResponse<bool> response = await OverwolfManager.I.TryCatchRequestAsync(VerificationHandler.I.SignIn(ELoginMethodOptions.Google, false));

            if (response.Success == false)
            {
                return RequestState.ERROR_INVALID_SIGNIN;
            }

            if (appSecretGUID == null || string.IsNullOrEmpty(appSecretGUID) || string.IsNullOrWhiteSpace(appSecretGUID))
            {
                GGDLogd.I.LogWarning("Looks like you forgot to use an AppSecretGUID when using the RemoteGoogleSignIn() method of MainManager");
            }

            return RequestState.SUCCESS;
        }
        
        void OnFocusedDuringGoogleSignIn(bool isFocused)
        {
            this.isFocused = isFocused;
        }
        
        public void RefreshGoogleSignIn()
        {
            if (pressedRefreshButton) return;
            if (isFocused != true) return;
            
            VerificationHandler.I.SignIn(ELoginMethodOptions.Google);
        }
        
        private IEnumerator ActivateRefreshButton()
        {
            print("Waiting one second before activating refresh button...");
            yield return new WaitForSeconds(1);
            refreshButtonCoroutine = null;
            print("Activate refresh button");
        }

        /// <summary>
        /// Get the normalized region ID, to find padding if full server
        /// </summary>
        public string GetRegionID(RoomAdvancedInfo room = null)
        {
            string regionID;
            
            if (room != null)
            {
                bool AttemptGetRegion()
                {
                    try
                    {
                        regionID = PhotonNetwork.NetworkingClient.RegionHandler.EnabledRegions.First
                        (
                            Region => string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion)
                                ? Region.Code == bestRegion
                                : Region.Code == room.roomData.RoomRegion
                        ).Code;

                        return true;
                    }
                    catch
                    {
                        regionID = null;

                        return false;
                    }
                }

                if (AttemptGetRegion()) return regionID;
            }

            try
            {
                regionID = PhotonNetwork.NetworkingClient.RegionHandler.EnabledRegions.First
                (
                    Region => string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion)
                        ? Region.Code == bestRegion
                        : Region.Code == PhotonNetwork.CloudRegion.Split("/")[0]
                ).Code;
            }
            catch
            {
                regionID = PhotonNetwork.NetworkingClient.RegionHandler.EnabledRegions.First
                (
                    Region => string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion)
                        ? Region.Code == bestRegion
                        : Region.Code == PhotonNetwork.CloudRegion
                ).Code;
            }
            
            return regionID;
        }
        
        public string GetRoomRegionKey(RoomAdvancedInfo room = null)
        {
            string regionID;
            
            if (room != null)
            {
                bool AttemptGetRegion()
                {
                    try
                    {
                        regionID = photonRegionsLookup.Find
                        (
                            r => string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion)
                                ? r.Key == bestRegion
                                : r.Key == room.roomData.RoomRegion
                        ).Key;

                        return true;
                    }
                    catch
                    {
                        regionID = null;

                        return false;
                    }
                }

                if (AttemptGetRegion()) return regionID;
            }

            try
            {
                regionID = photonRegionsLookup.Find
                (
                    r => string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion)
                        ? r.Key == bestRegion
                        : r.Key == PhotonNetwork.NetworkingClient.CloudRegion
                ).Key;
            }
            catch
            {
                regionID = photonRegionsLookup.Find
                (
                    r => string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion)
                        ? r.Key == bestRegion
                        : r.Key == PhotonNetwork.CloudRegion
                ).Key;
            }
            
            return regionID;
        }

        /// <summary>
        /// Set photons regions available for the player
        /// </summary>
        public void SetPhotonRegions(RegionHandler regionHandler)
        {
            List<Region> remoteRegions = regionHandler.EnabledRegions;

            for (int i = 0 ; i < photonRegionsLookup.Count ; i++)
            {
                KeyValuePair<string, PhotonRegionLookup> localRegion = photonRegionsLookup[i];

                bool GetMatchingRegion(Region remoteRegion)
                {
                    return remoteRegion.Code == localRegion.Key;
                }

                Region match = remoteRegions.Find(GetMatchingRegion);

                if (match != null)
                {
                    localRegion.Value.available = true;
                    localRegion.Value.pingLookUpkey = match.Code;
                }
            }

            bestRegion = regionHandler.EnabledRegions[0].Code;
            UserInfoManager.I.bestRegion = bestRegion;

            UserInfoManager.I.ParseIntToString(MainManager.I.Version.Version);

            if (SteamAPI.IsSteamRunning())
                SteamFriends.SetRichPresence("best_region", bestRegion.Sanitize());

            scr_MenuManager.Instance.PopulatePhotonRegionsHolders(UserInfoManager.I.userVersion);
        }

        public void SetRegionsLookupPing(RegionHandler regionHandler)
        {
            UserInfoManager.I.ParseIntToString(MainManager.I.Version.Version);
            
            for (int i = 0 ; i < regionHandler.EnabledRegions.Count ; ++i)
            {
                Region remoteRegion = regionHandler.EnabledRegions[i];
            
                for(int j = 0; j < photonRegionsLookup.Count; ++j)
                {
                    KeyValuePair<string, PhotonRegionLookup> localRegion = photonRegionsLookup[j];

                    bool CheckIfLocalRegionHasAnyPingAppended()
                    {
                        bool hasPingAppended;

                        try
                        {
                            hasPingAppended = localRegion.Key.Split('-').All(s => PhotonHostedService.AllRegions.Contains(s.ToEnum<ERegionOptions>()) == false);
                        
                            hasPingAppended = !(hasPingAppended && string.IsNullOrEmpty(localRegion.Key) || string.IsNullOrWhiteSpace(localRegion.Key));
                        }
                        catch
                        {
                            hasPingAppended = false;
                        }
                        
                        return hasPingAppended;
                    }
                    
                    if (CheckIfLocalRegionHasAnyPingAppended() == false)
                    {
                        GGDLogd.I.LogWarning("The region " + localRegion.Key + " has an invalid id for region ping.");
                        
                        continue;
                    }

                    if (remoteRegion.Code == localRegion.Value.pingLookUpkey &&
                        DataHandler.I.KickVariableManager.I.Stra >= MainManager.I.Version.maxForDeviceInfo)
                    {
                        print("< Initializing Deeply >");

                        // For Debugging
                        if (debugSettings.enableRegionPingInfo)
                            GGDLogd.I.Log("Find Region: " + localRegion.Key);

                        localRegion.Value.ping = remoteRegion.Ping;

                        break;
                    }
                }
            }
        }

        private string[] GetNormalizedVersionWithHotfix(string version)
        {
            string[] arr = new[]
            {
                "7.",
                "3",
                "3"
            };

            try
            {
                arr = version.Split('.', StringSplitOptions.RemoveEmptyEntries);
            }
            catch
            {
                GGDLogd.I.LogWarning("The player version of the game isn't formatted correctly to perform version checks!");
            }
            
            return arr;
        }
        
        public string[] GetNormalizedVersionWithoutHotfix(string version)
        {
            string[] arr = new[]
            {
                "7.",
                "1",
                "3"
            };

            try
            {
                arr = version.Split('.', StringSplitOptions.RemoveEmptyEntries);
            }
            catch
            {
                GGDLogd.I.LogWarning("The player version of the game isn't formatted correctly to perform version checks!");
            }
            
            return arr;
        }
        
        public bool IsMinimumVersionMet(string minimumVersion) 
        {
            string[] minVersion = GetNormalizedVersionWithHotfix(minimumVersion);
            return int.Parse(minVersion[0]) <= int.Parse(GetNormalizedVersionWithHotfix(Version.VersionHotFix)[0]) &&
                   int.Parse(minVersion[1]) <= int.Parse(GetNormalizedVersionWithHotfix(Version.VersionHotFix)[1]) &&
                   int.Parse(minVersion[3]) <= int.Parse(GetNormalizedVersionWithHotfix(Version.VersionHotFix)[3]);
        }
        
        public bool IsUnderVersion(string maxVersion) 
        {
            string[] maxVersionConv = IsCurrentVersionCompatible(DataHandler.I.KickVariableManager.I.hotfixesIgnoreContext) ? GetNormalizedVersionWithoutHotfix(maxVersion) : GetNormalizedVersionWithHotfix(maxVersion);
            
            string[] currentVersion = IsCurrentVersionCompatible(DataHandler.I.KickVariableManager.I.hotfixesIgnoreContext) ? GetNormalizedVersionWithoutHotfix(Version.VersionHotFix) : GetNormalizedVersionWithHotfix(Version.VersionHotFix);
            
            int length = maxVersionConv.Length == currentVersion.Length ? maxVersionConv.Length : Mathf.Min(maxVersionConv.Length, currentVersion.Length);
            
            for (int i = 0; i < length; i++)
            {
                if (int.Parse(currentVersion[i]) < int.Parse(maxVersionConv[i]))
                    return true;
                if (int.Parse(currentVersion[i]) > int.Parse(maxVersionConv[i]))
                    break;
            }
            
            return false;
        }
        
        public bool IsCurrentVersionCompatible(IEnumerable<string> databaseVersions)
        {
            string currentVersion = Version.VersionHotFix;
            
            string[] currentVersionConv = GetNormalizedVersionWithoutHotfix(currentVersion);

            return databaseVersions != null && databaseVersions.Any(version =>
            {
                string[] minVersionConv = GetNormalizedVersionWithoutHotfix(version);

                if (currentVersionConv.Length >= 3 && minVersionConv.Length >= 3)
                    return int.Parse(currentVersionConv[0]) == int.Parse(minVersionConv[0]) && int.Parse(currentVersionConv[1]) == int.Parse(minVersionConv[1]) && int.Parse(currentVersionConv[2]) == int.Parse(minVersionConv[2]);
                return false;
            });
        }
        
        public int GetPlayerCount()
        {
            return PhotonNetwork.CountOfPlayers;
        }


        public EMap GetCurrentMap()
        {
            EMap map = default;

            object cachedMap = roomManager.cachedRoom.CustomProperties[RoomInfoKeys.SELECTED_MAP];
            
            if (cachedMap is EMap emap)
                map = emap;
            else if (cachedMap is int intMap && Enum.IsDefined(typeof(EMap), (EMap)intMap))
                map = (EMap)intMap;

            return map;
        }
        
        public int GetCurrentGamemode()
        {
            return dataGenerator.currentGamemode;
        }
        
        public Language GetCurrentLanguage()
        {
            return Languages.FirstOrDefault(language => 
                    Enum.TryParse(language.id, out ELanguages lang) &&
                    Enum.IsDefined(typeof(ELanguages), lang) &&
                    lang == UserInfoManager.I.UserLanguage
                );
        }

        public string GetCurrentGameId()
        {
            return cachedGameId;
        }

        public bool IsRoomJoinable()
        {
            return (!roomManager.cachedRoom.IsOpen || !roomManager.cachedRoom.IsVisible);
        }
        
        public bool IsFirstGame() => PlayerPrefs.GetInt("HasPlayedGoose", 0) == 0 ? true : false;
        public bool AreSpectatorsDisabled() => ((bool)roomManager.cachedRoom.CustomProperties[RoomInfoKeys.SPECTATORS_DISABLED]);
        public bool ChatTranslationsEnabled() => ((bool)roomManager.cachedRoom.CustomProperties[RoomInfoKeys.CHAT_TRANSLATIONS_ENABLED]);
        public bool SpeechToTextEnabled() => ((bool)roomManager.cachedRoom.CustomProperties[RoomInfoKeys.SPEECH_TO_TEXT_ENABLED]);
        #endregion

        #region Core

        public void DestroyManagersOnDCLeave()
        {
            Destroy(playerRolesManager.gameObject);
            Destroy(playerEventsManager.gameObject);
            Destroy(playerPropertiesManager.gameObject);
            Destroy(micInputManager.gameObject);

            if (roomManager)     Destroy(roomManager.gameObject);
            if (qpHandler) Destroy(qpHandler.gameObject);

            if (timerManager)    Destroy(timerManager.gameObject);
            if (votesManager)        Destroy(votesManager.gameObject);
            if (autoKickManager)      Destroy(autoKickManager.gameObject);

            if (vip4DData)           Destroy(vip4DData.gameObject);
            if (adManager)           Destroy(adManager.gameObject);
            if (GagManager.I != null &&
                GagManager.I.gameObject) Destroy(GagManager.I.gameObject);
            if (chatManager && chatManager.gameObject) Destroy(chatManager.gameObject);
            if (pluginEvents != null) Destroy(pluginEvents);

            if (SroutineTransitionManager.I != null) Destroy(SroutineTransitionManager.I.gameObject);
            if (micInputManager != null) Destroy(micInputManager.gameObject);
            
            if (uiSoundHandler != null) Destroy(uiSoundHandler.gameObject);
            
            if (giftsManager != null) Destroy(giftsManager.gameObject);

            if (UserInfoManager.I != null) Destroy(UserInfoManager.I.gameObject);
            if (Balance.I != null) Destroy(Balance.I.gameObject);
            
            if (friendManager != null) Destroy(friendManager);
            if (balanceManager != null) Destroy(balanceManager.gameObject);
            if (unlockablesManager != null) Destroy(unlockablesManager.gameObject);
            
            if (EventSystem.current) Destroy(EventSystem.current.gameObject);
            
            PluginHandler.I.RemoveLocalCustomPluginSource(0);

            if (geeseLostManager)    Destroy(geeseLostManager.gameObject);
            if (reportPlayerManager) Destroy(reportPlayerManager.gameObject);
            if (ackManager)          Destroy(ackManager.gameObject);

            if (Fade.I)           Destroy(Fade.I.gameObject);
            
            if (qpHandler != null) Destroy(qpHandler.gameObject);
            
            if (clippyHandler != null) Destroy(clippyHandler.gameObject);
        }

        public void LoadScene(string sceneToLoad, Action onLoadComplete = null)
        {
            Scene = sceneToLoad;
            OnLoadingComplete = onLoadComplete;
            
            scr_MenuManager.Instance.SwitchMenu(3);
        }

        public string GetSceneFromEMap(EMap map)
        {
            return map switch
            {
                EMap.Airship => "GameScene_Airship",
                EMap.Outback => "GameScene_Outback",
                EMap.Cabin => "GameScene_Cabin",
                EMap.Moon => "GameScene_Moon",
                _ => null
            };
        }
        
        public string GetSceneFromRoomName(string roomName)
        {
            return GetSceneFromEMap(((MapMode)GetMapModeIntFromDecimal(int.Parse(roomName))).Map);
        }

        public void OnApplicationQuit()
        {
        }

        public IEnumerator WaitForTask(Task task)
        {
            while (task.IsCompleted == false)
            {
                yield return null;
            }
        }
        
        public async Task<Task> WaitForTaskAsync(Task task)
        {
            while (task.IsCompleted == false)
            {
                await task.ContinueWith(r => Task.CompletedTask);
            }

            return Task.CompletedTask;
        }
        
        #endregion
        
        #region Languages
        public Language GetLanguageByIndex(int index)
        {
            if (index == 0)
            {
                return Languages[0];
            }
            
            KeyValuePair<ELanguages, int> baseLanguage = EnumHandler.FindIndex((ELanguages)index, Languages);
            
            Language lang = Languages[baseLanguage.Value];
            
            lang.strings = baseLanguage.Key == ELanguages.EnglishAmerican ? null : LoadLanguageData.I.dict_StringArray[baseLanguage.Key.ToString()];

            return lang;
        }

        public int GetLanguageIndexByLocaleIso(string userIso)
        {
            for (int i = (int) EUserLanguage.Arabic; i < Languages.Count; i++)
            {
                if (Enum.TryParse(Languages[i].id, out ELanguages lang))
                {
                    if (lang is ELanguages.French or ELanguages.FrenchCanadian) lang = ELanguages.French;
                
                    if (lang.ToString().ToLower() is "spanish")
                    {
                        if (userIso is "es-mx" or "es-us") lang = ELanguages.SpanishMexican;
                        else if (userIso is "es-es") lang = ELanguages.Spanish;
                    }

                    if (userIso.Contains(Enumerator.ConvertLocaleIso(lang), StringComparison.OrdinalIgnoreCase))
                    {
                        return EnumHandler.FindIndex((ELanguages)i, Languages).Value;
                    }
                }
            }
            
            return 0;
        }
        
        public List<Language> GetAllLanguageOptions()
        {
            List<Language> langs = new List<Language>();
            
            langs.Add(Languages[0]);

            for (int i = 0; i < LoadLanguageData.I.dict_StringArray.Count; i++)
            {
                langs.Add(GetLanguageByIndex(i));
            }

            return langs;
        }

        #endregion

        #region SFX

        public static void PlaySound(ESoundSFX sound, float _delay = 0f, float _volumeScale = 1f, int _forcedIndex = -1, bool _cutPreviousSfxClips = false, bool _skipCache = false)
        {
            if (AudioClipsManager.I != null) AudioClipsManager.I.PlaySound(sound, _delay, _volumeScale, _forcedIndex, _cutPreviousSfxClips, _skipCache: _skipCache);
        }
        #endregion

        #region Cosmetics
        public void ChangeCosmetics(CosmeticsData cosmeticsData)
        {
            print("Update player cosmetics");
            
            UserInfoManager.I.Cosmetics = cosmeticsData;

            ApplyLocalUserCosmetics();
        }

        public void ApplyLocalUserCosmetics()
        {
            if (UserInfoManager.I == null || UserInfoManager.I.isCosmeticsInitialized == false) return;
            
            GGDLogd.I.Log("Applying local user cosmetics: " + UserInfoManager.I.Cosmetics);
            customData.SetCosmetics(GetLocalUserCosmetics());
        }

        public CosmeticsData GetLocalUserCosmetics()
        {
            UserInfoManager.I.Cosmetics ??= new CosmeticsData(this);
            
            return new CosmeticsData
            (
                Hat: tempHat == "NULL" ? UserInfoManager.I.Cosmetics.Hat : tempHat,
                Clothes: tempClothes == "NULL" ? UserInfoManager.I.Cosmetics.Clothes : tempClothes,
                Eyes: tempEyes == "NULL" ? UserInfoManager.I.Cosmetics.Eyes : tempEyes,
                Fart: tempFart == "NULL" ? UserInfoManager.I.Cosmetics.Fart : tempFart,
                Pet: tempPet == "NULL" ? UserInfoManager.I.Cosmetics.Pet : tempPet,
                Stinger: tempStinger == "NULL" ? UserInfoManager.I.Cosmetics.Stinger : tempStinger,
                Banner: tempBanner == "NULL" ? UserInfoManager.I.Cosmetics.Banner : tempBanner,
                Card: tempCard == "NULL" ? UserInfoManager.I.Cosmetics.Card : tempCard,
                Palette: UserInfoManager.I.Cosmetics.Palette,
                Victories: UserInfoManager.I.Cosmetics.Victories,
                Defeats: UserInfoManager.I.Cosmetics.Defeats,
                Kills: UserInfoManager.I.Cosmetics.Kills,
                Deaths: UserInfoManager.I.Cosmetics.Deaths
            );
        }

        public void OnCosmeticsUpdate(PlayableEntity player, CosmeticsData cosmeticsData, bool isInit, bool changeUnchangedCosmetics)
        {
            if (changeUnchangedCosmetics == false)
            {
                if (cosmeticsData.Hat != UserInfoManager.I.Cosmetics.Hat)
                    player.SpawnedPlayerHandler.ChangeHat(cosmeticsData.Hat, false);

                if (cosmeticsData.Clothes != UserInfoManager.I.Cosmetics.Clothes)
                    player.SpawnedPlayerHandler.ChangeClothes(cosmeticsData.Clothes, false);

                if (cosmeticsData.Eyes != UserInfoManager.I.Cosmetics.Eyes)
                    player.SpawnedPlayerHandler.ChangeEyes(cosmeticsData.Eyes, false);

                if (cosmeticsData.Fart != UserInfoManager.I.Cosmetics.Fart)
                    player.SpawnedPlayerHandler.ChangeFart(cosmeticsData.Fart, false);

                if (cosmeticsData.Pet != UserInfoManager.I.Cosmetics.Pet)
                {
                    player.SpawnedPlayerHandler.ChangePet(cosmeticsData.Pet, false);
                }

                if (cosmeticsData.Palette != UserInfoManager.I.Cosmetics.Palette)
                    player.SpawnedPlayerHandler.ChangeColor(cosmeticsData.Palette, true);

                if (player.SpawnedPlayerHandler)
                {
                    if (cosmeticsData.Banner != UserInfoManager.I.Cosmetics.Banner)
                        player.SpawnedPlayerHandler.ChangeBanner(cosmeticsData.Banner, false);

                    if (cosmeticsData.Card != UserInfoManager.I.Cosmetics.Card)
                        player.SpawnedPlayerHandler.ChangeCard(cosmeticsData.Card, false);
                }
            }
            else
            {
                if (cosmeticsData.Hat != "NULL")
                    player.SpawnedPlayerHandler.ChangeHat(cosmeticsData.Hat, false);
                    
                if (cosmeticsData.Clothes != "NULL")
                    player.SpawnedPlayerHandler.ChangeClothes(cosmeticsData.Clothes, false);

                if (cosmeticsData.Eyes != "NULL")
                    player.SpawnedPlayerHandler.ChangeEyes(cosmeticsData.Eyes, false);

                if (cosmeticsData.Fart != "NULL")
                    player.SpawnedPlayerHandler.ChangeFart(cosmeticsData.Fart, false);

                if (cosmeticsData.Pet != "NULL")
                    player.SpawnedPlayerHandler.ChangePet(cosmeticsData.Pet, false);

                player.SpawnedPlayerHandler.ChangeColor(cosmeticsData.Palette, true);

                if (player.SpawnedPlayerHandler)
                {
                    if (cosmeticsData.Banner != "NULL")
                        player.SpawnedPlayerHandler.ChangeBanner(cosmeticsData.Banner, false);
                
                    if (cosmeticsData.Card != "NULL")
                        player.SpawnedPlayerHandler.ChangeCard(cosmeticsData.Card, false);
                }
            }
        }
        #endregion
        
        #region Color
        public void ChangeColor(int color)
        {
            UserInfoManager.I.bodyColor = color;
            customData.SetBodyColor(color);
        }

        public void ChangeColorOffline(int color)
        {
            UserInfoManager.I.bodyColor = color;
            
            AbuseManager.I.SetBanPropertyDesync();
        }
        #endregion
        #region Fart

        /// <summary>
        /// Changes the local players fart to the provided fart ID.
        /// </summary>
        public void ChangeFart(string fartId, bool apply)
        {
            if (UserInfoManager.I is not null)
                UserInfoManager.I.Cosmetics.Fart = fartId;

            if (apply) customData.SetCosmetics(UserInfoManager.I.Cosmetics);
        }
        #endregion

        #region Pet
        /// <summary>
        /// Changes the local players pet to the provided pet ID.
        /// </summary>
        public void ChangePet(string petId, bool apply)
        {
            if (UserInfoManager.I is not null)
                UserInfoManager.I.Cosmetics.Pet = petId;

            if (apply) customData.SetCosmetics(UserInfoManager.I.Cosmetics);
        }
        #endregion

        #region Customizations

        public void ChangeClothes(string clothesId, bool apply)
        {
            if (UserInfoManager.I != null)
            {
                UserInfoManager.I.Cosmetics.Clothes = clothesId;
            }

            if (apply) customData.SetCosmetics(UserInfoManager.I.Cosmetics);
        }

        public void ChangeHat(string hatId, bool apply)
        {
            if (UserInfoManager.I != null)
            {
                UserInfoManager.I.Cosmetics.Hat = hatId;
            }
            
            if (apply) customData.SetCosmetics(UserInfoManager.I.Cosmetics);
        }

        public void ChangeEyes(string eyesId, bool apply)
        {
            if (UserInfoManager.I is not null)
                UserInfoManager.I.Cosmetics.Eyes = eyesId;

            if (apply) customData.SetCosmetics(UserInfoManager.I.Cosmetics);
        }

        public void ChangeBanner(string bannerId, bool apply)
        {
            if (UserInfoManager.I != null)
            {
                UserInfoManager.I.Cosmetics.Banner = bannerId;
            }

            if (apply) customData.SetCosmetics(UserInfoManager.I.Cosmetics);
        }

        public void ChangeCard(string cardId, bool apply)
        {
            if (UserInfoManager.I != null)
            {
                UserInfoManager.I.Cosmetics.Card = cardId;
            }
            
            if (apply) customData.SetCosmetics(UserInfoManager.I.Cosmetics);
        }
        #endregion
        
        
        
        public void ApplyTempUserProperties()
        {
            bool IsValueWithinRange(int value, int min, int max)
            {
                return value >= min && value <= max;
            }
            
            if (UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].unlocked)
            {
                if
                (
                    UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId is "24" or "25"
                    || IsValueWithinRange(int.Parse(UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId), (int)EStinger.Duck_Cup, (int)EStinger.Duck_Emperor)
                    || IsValueWithinRange(int.Parse(UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId), (int)EStinger.Goose_Cup, (int)EStinger.Goose_Emperor)
                )
                {
                    customData.AddRoleFilter(((int)RoleType.CrabbyGuard).ToString());
                }
                else if
                (
                    UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId is "26" or "27"
                    || IsValueWithinRange(int.Parse(UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId), (int)EStinger.Duck_Emperor, (int)EStinger.Duck_Tournament)
                    || IsValueWithinRange(int.Parse(UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId), (int)EStinger.Goose_Emperor, (int)EStinger.Goose_Tournament)
                )
                {
                    customData.AddRoleFilter(((int)RoleType.BattleGoose).ToString());
                }
                else if
                (
                    UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId is "28" or "29"
                    || IsValueWithinRange(int.Parse(UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId), (int)EStinger.Duck_Tournament, (int)EStinger.Cup_Duck)
                    || IsValueWithinRange(int.Parse(UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId), (int)EStinger.Goose_Tournament, (int)EStinger.Cup_Goose)
                )
                {
                    customData.AddRoleFilter(((int)RoleType.GooseGooseDuck).ToString());
                }
                else if (
                    UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId is "44"
                    || IsValueWithinRange(int.Parse(UnlockablesManager.I.unlockables.Stingers[UnlockablesManager.I.data.Stinger.index].metadataId), (int)EStinger.Cup_Goose, int.MaxValue)
                )
                {
                    customData.AddRoleFilter(((int)RoleType.Auditor).ToString());
                }
                else
                {
                    customData.RemoveRoleFilter();
                }
            }
            else
            {
                customData.RemoveRoleFilter();
            }

            if (UnlockablesManager.I.TryGetEquippedObscuredData(EUnlockables.Username, out ObscuredData usernameData))
            {
                UserInfoManager.I.userName = usernameData.Value;
            }
        }
        public void ClearTempCosmetics()
        {
            tempHat = "NULL";
            tempClothes = "NULL";
            tempEyes = "NULL";
            tempFart = "NULL";
            tempPet = "NULL";
            tempStinger = "NULL";
            tempBanner = "NULL";
            tempCard = "NULL";
        }

        public List<int> TakenColors(bool includeLocal = true)
        {
            List<int> takenColors = new List<int>();
            if (includeLocal) takenColors.Add(UserInfoManager.I.bodyColor);
            
            foreach (PlayableEntityHandle entitySSM in spawnedPlayersManager.geeseEntities)
            {
                takenColors.Add(((int)entitySSM.customData["SelectedColorIndex"]));
            }
            
            foreach (PlayableEntityHandle entitySSM in spawnedPlayersManager.saintsEntities)
            {
                takenColors.Add(((int)entitySSM.customData["SelectedColorIndex"]));
            }
            
            return takenColors;
        }
        
        public List<int> TakenColorsAllEntities(PlayableEntity ignoreEntity = null)
        {
            List<int> takenColors = new List<int>();

            foreach (PlayableEntityHandle entity in spawnedPlayersManager.GetPlayerEntities())
            {
                if (entity.customData["Player"] is PlayableEntity e &&
                    e.PhotonView.IsMine == false &&
                    e != ignoreEntity)
                {
                    takenColors.Add((int)entity.customData["SelectedColorIndex"]);
                }
            }

            return takenColors;
        }
        
        public bool IsColorTaken(int color)
        {
            return spawnedPlayersManager.GetPlayerEntities().Count(entity =>
                    entity.playableComponent.IsInitialized &&
                    entity.customData["SelectedColorIndex"] is int hatID &&
                    hatID == color
                ) > 0;
        }
        #region Super
        public void ToggleSuperSpeaker()
        {
            useSuperSpeaker = !useSuperSpeaker;
            PlayerPrefs.SetInt("SuperSpeakerPlugin", useSuperSpeaker ? 1 : 0);
            
            OnSuperSpeakerChange?.Invoke();
        }
        
        public void ToggleSuperListener()
        {
            useSuperListener = !useSuperListener;
            PlayerPrefs.SetInt("SuperListenerPlugin", useSuperListener ? 1 : 0);
            
            OnSuperListenerChange?.Invoke();
        }
        #endregion
        #region Managing Utility
        public Sprite GetRoleIconSprite(RoleType _type)
        {
            if (roleIconData != null && roleIconData.roleIconSpriteLookUp != null)
            {
                for (int i = 0; i < roleIconData.roleIconSpriteLookUp.Count; i++)
                {
                    if (roleIconData.roleIconSpriteLookUp[i].roleType == _type)
                    {
                        return roleIconData.roleIconSpriteLookUp[i].sprite;
                    }
                }
            }
            
            return null;
        }
        
        public bool TryGetRoleIconSprite(RoleType _type, out Sprite sprite)
        {
            sprite = null;

            if (roleIconData?.roleIconSpriteLookUp == null)
            {
                return false;
            }

            foreach (RoleIconSpriteLookUp lookup in roleIconData.roleIconSpriteLookUp)
            {
                if(lookup.roleType == _type)
                {
                    sprite = lookup.sprite;
                    return true;
                }
            }

            return false;
        }

        public RoleAbilityInfo[] GetRoleAbilities(RoleType type)
        {
            return roleIconData.roleAbilityInfo[(int)type - 1].abilities;
        }
        #endregion
    }
}
