using Managers.GameManagers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Assets.Scripts.Managers;
using Managers.InfoManagers;
using Assets.Scripts.Objects;
using ClawMachine;
using Cinemachine;
using Objects;
using Managers;
using Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class MainDataHandler : Singleton<MainDataHandler>
{
    public const int MaxDownloadAttempts = 5;
    public static bool RefreshInit = false;
    public static DateTime currentRefreshTime;

    [Separator("Options", true)]
    [Header("Downloads")]
    public List<DownloadPackage> prePackages;
    public List<DownloadPackage> postPackages;
    [SerializeField]
    int maxGGDProcessAttempts;
    bool startingDownload;

    [Separator("Cached Data", true), Header("Unlockables")]
    public int globalSilverRateModifier;
    public HashSet<string> ownedUnlockables;
    public Dictionary<string, UserUnlockable> userUnlockables;
    [Header("Pet")]
    public Dictionary<string, PetModifiers[]> petsProperties;
    public Dictionary<string, int> petUsage;
    public PetOfTheWeek petOfTheWeek;
    [Header("Announcements")]
    public Announcements announcements;
    [Header("Banner Data")]
    BannerData bannerData;
    [Header("Early Access")]
    public Dictionary<string, EarlyAccessPackage> earlyAccess;
    [Header("Gifting")]
    public bool enableGifting = false;
    public long minFriendshipPeriodInMs = 0;
    [Header("Daily Rewards")]
    public int remainingTime, rewardIndex = 0;
    [Header("Server Rollback")]
    public long serverRollbackTimeLeft = 0;
    public bool rollbackAsSoonAsPossible = false;

    [Header("XP Boost")]
    public int xpBoostRate;
    public long xpBoostRemainingTime;

    [Header("Offers")]
    public List<PlayerOffers> availableOffers;
    public List<PlayerOffers> unopenedOffers;
    public List<GiftOffers> unopenedGifts;
    public Dictionary<string, SpriteDownload> offerSpriteDictionary;
    public List<string> currentOffers;
    public bool hasNewOffers = false;

    [Header("Dust Shop")]
    public DustShopConfig dustShopConfig;
    [Header("Flight Pass")]
    public FlightPassConfig playerFlights;

    [Header("Player Block List")]
    public List<string> reportedPlayers;
    public Dictionary<string, BlockedPlayer> playerBlockList;

    [Separator("Menu Themes", true)]
    public MenuThemes menuThemesScriptable;

    public MenuThemes.MenuThemeData menuThemeData;
    [NonSerialized]
    public Sprite currentMenuTheme;

    [Separator("Game Data", true)]
    public MapsData mapsData;
    public GameModesData gameModesData;

    public const string GGD_ASSETS_LOCATION = "https://ggdassets.example/ggd-assets/";
    public const string GGD_AWS_ASSETS_LOCATION = "https://s3.us-east-2.amazonaws.com/ggdassets.example/ggd-assets/";
    public const int MAX_OFFER_IDS_TO_HOLD = 30;

    bool isLoadingGGDData;
    UnlockablesManager unlockablesManager;
    
    GGDCodeRedemptionVersion codeRedemptionVersion;

    void Start()
    {
        unlockablesManager = GetComponent<UnlockablesManager>();

        if (unlockablesManager == null)
            unlockablesManager = gameObject.AddComponent<UnlockablesManager>();

        prePackages = new List<DownloadPackage>();
        postPackages = new List<DownloadPackage>();
        ownedUnlockables = new HashSet<string>();
        userUnlockables = new Dictionary<string, UserUnlockable>();
        announcements = new Announcements();
        bannerData = new BannerData();
        playerFlights = new FlightPassConfig();
        earlyAccess = new Dictionary<string, EarlyAccessPackage>();
        petsProperties = new Dictionary<string, PetModifiers[]>();
        petUsage = new Dictionary<string, int>();
        mapsData = new MapsData();
        gameModesData = new GameModesData();
        unopenedOffers = new List<PlayerOffers>();
        unopenedGifts = new List<GiftOffers>();
        availableOffers = new List<PlayerOffers>();
        offerSpriteDictionary = new Dictionary<string, SpriteDownload>();
        currentOffers = new List<string>();
        reportedPlayers = new List<string>();
        playerBlockList = new Dictionary<string, BlockedPlayer>();
        dustShopConfig = new DustShopConfig();

        SceneManager.activeSceneChanged += OnSceneChanged;

        if (ServicesManager.isAuthenticated)
            StartCoroutine(OnSignInLoadCoroutine());
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        SceneManager.activeSceneChanged -= OnSceneChanged;

        foreach (var offer in offerSpriteDictionary)
        {
            foreach (var sprite in offer.Value.sprites)
            {
                Destroy(sprite.Value.texture);
                Destroy(sprite.Value);
            }
        }

        unopenedOffers.Clear();
        offerSpriteDictionary.Clear();
    }

    void Update()
    {
        if (unlockablesManager != null)
        {
            if (unlockablesManager.cageRedemptionDict != null && unlockablesManager.cageRedemptionDict.Count > 0)
            {
                foreach (string key in unlockablesManager.cageRedemptionDict.Keys)
                {
                    if (userUnlockables.ContainsKey(key))
                    {
                        userUnlockables[key].timeLeft = unlockablesManager.cageRedemptionDict[key];
                    }
                }
            }

            if (unlockablesManager.eaCageRedemptionDict != null && unlockablesManager.eaCageRedemptionDict.Count > 0)
            {
                foreach (string key in unlockablesManager.eaCageRedemptionDict.Keys)
                {
                    if (userUnlockables.ContainsKey(key))
                    {
                        userUnlockables[key].eaTimeLeft = unlockablesManager.eaCageRedemptionDict[key];

                        if (earlyAccess.ContainsKey(key))
                        {
                            var accessDays = earlyAccess[key].accessDays;
                            var delta = DateUtil.GetTimeLeft(TimeSpan.FromDays(accessDays));
                            if (delta >= TimeSpan.FromDays(accessDays))
                            {
                                userUnlockables[key].earlyAccessUsable = false;
                            }
                            else
                            {
                                userUnlockables[key].earlyAccessUsable = true;
                            }
                        }
                        else
                        {
                            userUnlockables[key].earlyAccessUsable = true;
                        }
                    }
                }
            }

            if (unlockablesManager.cageRedemptionDict != null && unlockablesManager.cageRedemptionDict.Count > 0)
            {
                foreach (string key in unlockablesManager.cageRedemptionDict.Keys)
                {
                    if (userUnlockables.ContainsKey(key))
                    {
                        userUnlockables[key].timeLeft = unlockablesManager.cageRedemptionDict[key];
                    }
                }
            }
        }

        if (rollbackAsSoonAsPossible)
            StartCoroutine(CheckServerRollback());
    }

    void OnSceneChanged(Scene scene1, Scene scene2)
    {
        if (scene1.name == SceneNames.Title)
        {
            if (!VelnodexInput.Native.actions.enabled)
            {
                if (!VelnodexInput.Native.controlSchemes.GetValueOrDefault(ControlSchemes.Keyboard).isActive)
                    VelnodexInput.SetMainControlScheme(VelnodexInput.controlSchemesOrder[0]);

                VelnodexInput.Enable();
            }
        }
    }

    IEnumerator OnSignInLoadCoroutine()
    {
        var isUserBannedTask = IsUserBanned();

        while (!isUserBannedTask.IsCompleted)
            yield return null;

        if (isUserBannedTask.Result)
            yield break;

        var loadUserDataTask = LoadAllUserGGDData(true);

        while (!loadUserDataTask.IsCompleted)
            yield return null;
    }

    public async Task<RequestResponse<GGDDataBody>> GetGGDData()
    {
        var response = await ServicesManager.client.GetGGDData();

        if (response != null && response.body != null && response.body.getGGD != null)
        {
            var data = response.body.getGGD;

            return new RequestResponse<GGDDataBody>()
            {
                body = data,
                message = response.message,
                requestState = RequestState.SUCCESS
            };
        }

        if (response == null)
            ProjectSettings.knownUnknownTimeStamp = DateTime.UtcNow;

        return new RequestResponse<GGDDataBody>()
        {
            message = response != null ? response.message : "",
            requestState = response != null ? RequestState.FAILED : RequestState.ERROR
        };
    }

    public IEnumerator ReloadGGDDataCoroutine()
    {
        var loadUserDataTask = LoadAllUserGGDData(true);

        yield return new WaitUntil(() => loadUserDataTask.IsCompleted);
    }

    public async Task<RequestState> LoadAllUserGGDData(bool ignoreLoadingDataBool = false, bool downloadFiles = true)
    {
        if (ServicesManager.client == null || !ServicesManager.client.currentSession.IsValid())
            return RequestState.WAITING;

        if (isLoadingGGDData && !ignoreLoadingDataBool)
            return RequestState.PERMISSION;

        if (!ignoreLoadingDataBool)
            isLoadingGGDData = true;

        var ggdDataResponse = await GetGGDData();

        if (ggdDataResponse.requestState != RequestState.SUCCESS)
        {
            Debug.LogError($"Failed to fetch GGD Data: {ggdDataResponse.message}");
            if (!ignoreLoadingDataBool)
                isLoadingGGDData = false;
            return RequestState.PERMISSION;
        }

        GGDDataBody ggddata = ggdDataResponse.body;

        var processState = await ProcessGGDData(ggddata, 0);

        if (processState != RequestState.SUCCESS)
        {
            if (!ignoreLoadingDataBool)
                isLoadingGGDData = false;
            return processState;
        }

        if (ggddata.superBanned == true)
        {
            DisplaySuperBanPopup();
            GameSceneManager.LoadScene(SceneNames.Title, new SceneParameters()
            {
                loadMode = SceneParameters.LoadMode.SINGLE,
                loadSceneMode = LoadSceneMode.Single
            });
            if (!ignoreLoadingDataBool)
                isLoadingGGDData = false;
            return RequestState.BANNED;
        }

        await unlockablesManager.GetUnlockables(ggddata.user != null ? ggddata.user.userUnlockables.items : Array.Empty<UserUnlockableGGDResponse>());

        RunStepsBeforePostDownloads();

        if (downloadFiles)
            StartCoroutine(DownloadCurrentPackages());

        await unlockablesManager.GetMenuTheme();
        await unlockablesManager.GetUnlockableLoadout();
        currentRefreshTime = DateTime.UtcNow;

        if (!ignoreLoadingDataBool)
            isLoadingGGDData = false;

        return RequestState.SUCCESS;
    }

    async Task<RequestState> ProcessGGDData(GGDDataBody ggddata, int attemptNumber)
    {
        if (ggddata.serviceDown)
        {
            if (GameSceneManager.State.currentScene != SceneNames.Title)
                GameSceneManager.TransitionToScene(SceneNames.Title);

            ToastMessage.Display("Game servers offline, try again later.");
            return RequestState.BANNED;
        }

        Debug.Log("Process GGD Data async");
        foreach (var item in ggddata.items)
        {
            int itemId = -1;
            int.TryParse(item.id, out itemId);

            unlockablesManager.AddUnlockableDataFromId(itemId);
        }

        GGDDataBody[] ancestors = ggddata.ancestors;

        if (ggddata.user != null && ancestors != null && ancestors.Length > 0 && ggddata.user.ancestors != null && ggddata.user.ancestors.Any())
        {
            var result = await ProcessGGDDataAndContinue(ggddata, attemptNumber + 1);

            if (result == RequestState.SUCCESS)
                return RequestState.SUCCESS;
            else
                return result;
        }

        bool allowEarlyAccess = ProjectSettings.allowEarlyAccess;

#if UNITY_IOS
    allowEarlyAccess = false;
#endif

        AmazonConfig amazonConfig = ggddata.amazonConfig;

        if (!ProjectSettings.disableGiftingCheck)
            enableGifting = amazonConfig != null ? amazonConfig.giftingActive : false;

        if (enableGifting)
            minFriendshipPeriodInMs = amazonConfig != null ? amazonConfig.minFriendshipPeriodInMs : 0;

        SetTutorialState(ggddata.user == null ? TutorialStatus.NONE : ggddata.user.tutorial);

        if (allowEarlyAccess && ggddata.eaCollection != null)
        {
            UserUnlockableGGDResponse[] eaItems = ggddata.eaCollection.items;

            for (int i = 0; i < eaItems.Length; i++)
            {
                earlyAccess[eaItems[i].item.id] = new EarlyAccessPackage(eaItems[i]);
            }
        }

        xpBoostRate = ggddata.user == null ? 1 : ggddata.user.xpBoostRate;
        xpBoostRemainingTime = ggddata.user == null ? 0 : ggddata.user.xpBoostRemainingTimeMs;

        PetOfTheWeek petOfTheWeek = ggddata.validPetOfTheWeek;

        if (petOfTheWeek != null)
        {
            this.petOfTheWeek = new PetOfTheWeek()
            {
                active = petOfTheWeek.active,
                expiresIn = petOfTheWeek.expiresIn,
                petId = petOfTheWeek.petId,
                vipPeriodDays = petOfTheWeek.vipPeriodDays
            };
        }

        if (ggddata.user == null || GameManager.StatsHandler.statsMultiplier == 0)
            globalSilverRateModifier = ggddata.globalIncreasedSilverRate;

        if (ggddata.user != null)
        {
            serverRollbackTimeLeft = ggddata.user.serverRollbackTimeLeft;

            unlockablesManager.cageRedemptionDict.Clear();
        }

        return RequestState.SUCCESS;
    }

    async Task<RequestState> ProcessGGDDataAndContinue(GGDDataBody ggddata, int attemptNumber)
    {
        if(attemptNumber == 2)
            ownedUnlockables = new HashSet<string>();
        else
            availableOffers.Clear();

        if (attemptNumber > maxGGDProcessAttempts)
            return RequestState.ERROR;

        var loadedGGD = await unlockablesManager.GetGGDDataById(ggddata.user.ancestors[0].id);

        if (!loadedGGD.IsNewObject)
            maxGGDProcessAttempts = 30;
        else
            maxGGDProcessAttempts = 10;

        return await ProcessGGDData(loadedGGD.Object, attemptNumber);
    }

    async Task<bool> IsUserBanned()
    {
        var userUuidResponse = await ServicesManager.client.GetUserUuid();

        if (userUuidResponse.requestState == RequestState.SUCCESS)
        {
            var progName = ProjectSettings.GetName();

#if UNITY_IOS
        bool isByoMod = false;
#else
            var isByoMod = BYOManager.GetBYOMod(progName) != null;
#endif

            var banStatusResponse = await ServicesManager.client.GetBanStatus(ServicesManager.cachedPlayFabID.ToLower(), userUuidResponse.body.uid.ToLower(), Application.version, progName,

#if UNITY_ANDROID
            GameAnalyticsManager.GetAndroidAdId(),
#else
            Utils.GetPlatform().ToString(),
#endif
            isByoMod);

            if (banStatusResponse.body != null && banStatusResponse.body.isBanned)
            {
                DisplayBanPopup(banStatusResponse.body);

                return true;
            }
        }

        return false;
    }

    public void DisplaySuperBanPopup()
    {
       if (SuperManager.IsPlaying)
           YandereGame.StopStreamingReplay("Game is network-terminated");

        PopupManager.ShowActionPopup(
            LocalizationManager.Localize("banned.message"),
        LocalizationManager.Localize("button.ok"),
        LocalizationManager.EmptyDefault,
        LocalizationManager.Localize("banned.header_text"),
        LocalizationManager.Localize("banned.text"),
        null,
        () =>
            {
#if UNITY_ANDROID || UNITY_IOS
            Application.Quit();
#else
                HostManager.RestartGame();
#endif
            }, null
        );
    }

    public void DisplayBanPopup(BanStatusResponseBody banStatus)
    {
        var sb = new System.Text.StringBuilder();

        sb.Append(LocalizationManager.Localize("device_banned.banned_type_label"));

        switch (banStatus.banType)
        {
            case BanStatusResponseBody.BanType.PLAYFABID:
            case BanStatusResponseBody.BanType.PLAYFABID_TEMPORARY:
                sb.Append(LocalizationManager.Localize("device_banned.banned_playfabid"));
                break;
            case BanStatusResponseBody.BanType.IPADDRESS:
            case BanStatusResponseBody.BanType.IPADDRESS_TEMPORARY:
                sb.Append(LocalizationManager.Localize("device_banned.banned_ipaddress"));
                break;
            case BanStatusResponseBody.BanType.INVOKEDE2EBAN:
            case BanStatusResponseBody.BanType.INVOKEDE2EBAN_TEMPORARY:
                PopupManager.IsSwitchingUser = false;
                sb.Append(LocalizationManager.Localize("device_banned.banned_invokede2eban"));
                break;
            case BanStatusResponseBody.BanType.DEVICEID:
            case BanStatusResponseBody.BanType.DEVICEID_TEMPORARY:
                sb.Append(LocalizationManager.Localize("device_banned.banned_deviceid"));
                break;
            case BanStatusResponseBody.BanType.ANDROIDADVERTISING:
            case BanStatusResponseBody.BanType.ANDROIDADVERTISING_TEMPORARY:
                sb.Append(LocalizationManager.Localize("device_banned.banned_androidad"));
                break;
            case BanStatusResponseBody.BanType.IOSADVERTISING:
            case BanStatusResponseBody.BanType.IOSADVERTISING_TEMPORARY:
                sb.Append(LocalizationManager.Localize("device_banned.banned_iosad"));
                break;
            case BanStatusResponseBody.BanType.BYO_MOD:
                sb.Append(LocalizationManager.Localize("device_banned.banned_byomod"));
                break;
            default:
                sb.Append(LocalizationManager.Localize("device_banned.banned_unknown"));
                break;
        }

        if(banStatus.banType != BanStatusResponseBody.BanType.INVOKEDE2EBAN && banStatus.banType != BanStatusResponseBody.BanType.INVOKEDE2EBAN_TEMPORARY)
        {
            PopupManager.ShowActionPopup(
                LocalizationManager.Localize("register_failed.bottom_message"),
                LocalizationManager.Localize("device_banned.discord_button"),
                LocalizationManager.Localize("button.ok"),
                LocalizationManager.Localize("device_banned.banned_type_label"),
                sb.ToString(),
                null,
                () =>
                {
                    Application.OpenURL("https://discord.com/invite/example");
                },
                () =>
                    {
#if UNITY_ANDROID || UNITY_IOS
                        Application.Quit();
#else
                        HostManager.RestartGame();
#endif
                    }
            );
        }
        else
        {
            PopupManager.ShowActionPopup(
                LocalizationManager.Localize("register_failed.bottom_message"),
                LocalizationManager.Localize("button.ok"),
                LocalizationManager.EmptyDefault,
                LocalizationManager.Localize("device_banned.banned_type_label"),
                sb.ToString(),
                null,
                () =>
                    {
#if UNITY_ANDROID || UNITY_IOS
                        Application.Quit();
#else
                        HostManager.RestartGame();
#endif
                    },
                null
            );
        }
        GameSceneManager.LoadScene(SceneNames.Title, new SceneParameters()
        {
            loadMode = SceneParameters.LoadMode.SINGLE,
            loadSceneMode = LoadSceneMode.Single
        });
    }

    public void ClearCachedData()
    {
        petsProperties = new Dictionary<string, PetModifiers[]>();
        userUnlockables = new Dictionary<string, UserUnlockable>();
        ownedUnlockables = new HashSet<string>();
        announcements = new Announcements();
        earlyAccess = new Dictionary<string, EarlyAccessPackage>();
        petUsage = new Dictionary<string, int>();
        prePackages = new List<DownloadPackage>();
        postPackages = new List<DownloadPackage>();
        mapsData = new MapsData();
        gameModesData = new GameModesData();
        globalSilverRateModifier = 0;
        xpBoostRate = 0;
        xpBoostRemainingTime = 0;
        petOfTheWeek = null;
        playerFlights = new FlightPassConfig();
    }

    public IEnumerator RefreshCurrencyAndUnlockables(Action additionalCallBack = null)
    {
        while (isLoadingGGDData)
        {
            yield return null;
        }

        isLoadingGGDData = true;
        announcements = new Announcements();

        var loadUserDataTask = LoadAllUserGGDData(true);

        yield return new WaitUntil(() => loadUserDataTask.IsCompleted);

        unlockablesManager.cageRedemptionDict.Clear();
        isLoadingGGDData = false;
        additionalCallBack?.Invoke();
    }

    public IEnumerator DownloadCurrentPackages()
    {
        yield return DownloadPackages(prePackages);

        GameSceneManager.OnSceneChange += DownloadCurrentPackagesFinished;
    }

    void RunStepsBeforePostDownloads()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.CleanOldAPK();
        }
    }

    void DownloadCurrentPackagesFinished(bool inDownloadScene)
    {
        GameSceneManager.OnSceneChange -= DownloadCurrentPackagesFinished;

        if (postPackages.Count == 0)
            return;

        StartCoroutine(DownloadPackages(postPackages));
    }

    IEnumerator DownloadPackages(List<DownloadPackage> packages)
    {
        startingDownload = true;

        while (packages != null && packages.Count > 0)
        {
            packages.RemoveAt(0);
            yield return null;
        }

        startingDownload = false;
    }

    public void ClearPackages()
    {
        prePackages.Clear();
        postPackages.Clear();
    }

    public bool HasEarlyAccess(string mapId, bool promptPurchase = false)
    {
        return false;
    }

    public PetModifiers[] GetPetModifiers(string unlockableId)
    {
        return petsProperties.ContainsKey(unlockableId) ? petsProperties[unlockableId] : new PetModifiers[0];
    }

    public void UpdatePetUsage(string petId)
    {
        var time = TimestampService.instance.GetTime().ToUnixTimeSeconds();
        System.DateTime offset = System.DateTimeOffset.FromUnixTimeSeconds(time).DateTime;
        var yearDay = string.Format("{0}_{1}", offset.Year, offset.DayOfYear);

        petUsage[petId] = petUsage.TryGetValue(petId, out var petCount) ? petCount + 1 : 1;
        petUsage[yearDay] = petUsage.TryGetValue(yearDay, out var dayCount) ? dayCount + 1 : 1;
    }

    public BannerData GetBannerData()
    {
        return bannerData;
    }

    public void SetBannerData(BannerData data)
    {
        bannerData = data;
    }

    public void LoadBanners(BannerData banners)
    {
        AssetBundlesHandler.GetAssetsFromBundle(bannerData.assetBundleName, new string[banners.mainBanners.Length], asset =>
        {
            for (var index = 0; index < banners.mainBanners.Length; index++)
            {
                var banner = banners.mainBanners[index];

                if (banner.bannerAssetId == asset.content.name)
                    Singleton<SpecialBannersHandler>.Instance.FillBanners(banner, asset);
            }
        });
    }

    public void UnloadBannerSprites()
    {
        Singleton<SpecialBannersHandler>.Instance.ClearCreatedSprites(man =>
        {
            return man.mediaType != UnityWebTextureFetch.MediaType.STATIC;
        }, mediaType =>
        {
            if (mediaType != UnityWebTextureFetch.MediaType.STATIC)
                return;

            AssetBundlesHandler.HandleAsset(bannerData.assetBundleName);
        });
    }

    public async Task FetchAvailableOffers(bool refresh, PlayerOffers[] offers = null, PlayerOffers[] unclaimedOffers = null, GiftOffers[] unclaimedGifts = null)
    {
        if (ServicesManager.client == null || ServicesManager.client.currentSession == null || !ServicesManager.client.currentSession.IsValid())
            return;

        if (userUnlockables == null || ownedUnlockables == null) return;

        var playerOfferRequest = await ServicesManager.client.FetchAvailableOffers(refresh);

        if (playerOfferRequest.requestState == RequestState.SUCCESS)
        {
            var playerOfferResponseBody = playerOfferRequest.body;
            foreach (var refreshedOffers in playerOfferResponseBody.getAvailableOffers.availableOffers.Select(playerOffers => playerOffers.copyAndCheck(userUnlockables, false)))
            {
                var index = availableOffers.FindIndex(offer => offer.offerId == refreshedOffers.offerId);
                if (index == -1)
                {
                    availableOffers.Add(refreshedOffers);
                }
                else
                {
                    availableOffers[index] = refreshedOffers;
                }
            }

            unopenedOffers = playerOfferResponseBody.getAvailableOffers.unclaimedOffers;
            unopenedGifts = playerOfferResponseBody.getAvailableOffers.unclaimedGifts;

            SortOffers();
            CheckForNewOffers();
        }
        else if (offers != null)
        {
            foreach (var playerOffers in offers)
            {
                var index = availableOffers.FindIndex(offer => offer.offerId == playerOffers.offerId);
                var refreshedOffers = playerOffers.copyAndCheck(userUnlockables, false);

                if (index == -1)
                {
                    availableOffers.Add(refreshedOffers);
                }
                else
                {
                    availableOffers[index] = refreshedOffers;
                }
            }

            unopenedOffers = unclaimedOffers != null ? unclaimedOffers.ToList() : new List<PlayerOffers>();
            unopenedGifts = unclaimedGifts != null ? unclaimedGifts.ToList() : new List<GiftOffers>();

            SortOffers();
            CheckForNewOffers();
        }
    }

    public void UnloadOfferSprites(bool clearDictionary)
    {
        foreach (var offer in offerSpriteDictionary)
        {
            foreach (var sprite in offer.Value.sprites)
            {
                Destroy(sprite.Value.texture);
                Destroy(sprite.Value);
            }
        }

        if (clearDictionary)
            offerSpriteDictionary.Clear();
    }

    public IEnumerator ReloadOfferSprites()
    {
        foreach (var offer in offerSpriteDictionary)
        {
            foreach (var sprite in offer.Value.sprites)
            {
                yield return offer.Value.ReloadSprite(sprite.Key);
            }
        }
    }

    private void SortOffers()
    {
        int sortLTO(PlayerOffers x, PlayerOffers y)
        {
            return x.Price.CompareTo(y.Price);
        }

        for (var i = 0; i < availableOffers.Count; i++)
        {
            var offer = availableOffers[i];
            if (HasAllUnlockablesForOffer(offer))
            {
                availableOffers.RemoveAt(i);
                i -= 1;
            }
        }

        for (var i = 0; i < availableOffers.Count; i++)
        {
            var offer = availableOffers[i];

            if (offer.isBestDeal)
            {
                availableOffers.RemoveAt(i);
                i -= 1;

                continue;
            }

            if (offer.Offer.offerTypeEnum == OfferType.BUDGET && offer.Price <= ProjectSettings.ultraBudgetMax)
            {
                availableOffers.RemoveAt(i);
                i -= 1;
            }
        }

        availableOffers.Sort((s1, s2) =>
        {
            if (!s1.HasLongestTimeObject().HasValue)
            {
                if (s2.HasLongestTimeObject().HasValue)
                {
                    return s2.timeLength.CompareTo(s1.timeLength);
                }
                else
                {
                    return sortLTO(s1, s2);
                }
            }
            else if (!s2.HasLongestTimeObject().HasValue)
            {
                if (s1.HasLongestTimeObject().HasValue)
                {
                    return s2.timeLength.CompareTo(s1.timeLength);
                }
                else
                {
                    return sortLTO(s1, s2);
                }
            }
            else
            {
                return s2.timeLength.CompareTo(s1.timeLength);
            }
        });

        int owned = 0;
        List<FE_PlayerOffers> fePlayerOffers = availableOffers.OfType<FE_PlayerOffers>().ToList();
        foreach (FE_PlayerOffers feGoldOffers in fePlayerOffers)
        {
            if (feGoldOffers.Price > ProjectSettings.ultraBudgetMax)
            {
                if (feGoldOffers.Items.Length > 1)
                {
                    for (int j = 0; j < feGoldOffers.Items.Length; j++)
                    {
                        string id = feGoldOffers.Items[j].itemId;
                        if (ownedUnlockables.Contains(id)) owned += 1;
                    }

                    if (owned != 0)
                    {
                        if (owned >= feGoldOffers.Items.Length)
                            feGoldOffers.noAvailableUnlockables = true;

                        owned = 0;
                    }
                }
                else
                {
                    availableOffers.Remove(feGoldOffers);
                }
            }
        }

        if (fePlayerOffers.Count != availableOffers.OfType<FE_PlayerOffers>().ToList().Count)
        {
            Debug.Log("Removed  " + (fePlayerOffers.Count - availableOffers.OfType<FE_PlayerOffers>().ToList().Count) + " gold offers");
            availableOffers.Sort((s1, s2) =>
            {
                if (!s1.HasLongestTimeObject().HasValue)
                {
                    if (s2.HasLongestTimeObject().HasValue)
                    {
                        return s2.timeLength.CompareTo(s1.timeLength);
                    }
                    else
                    {
                        return sortLTO(s1, s2);
                    }
                }
                else if (!s2.HasLongestTimeObject().HasValue)
                {
                    if (s1.HasLongestTimeObject().HasValue)
                    {
                        return s2.timeLength.CompareTo(s1.timeLength);
                    }
                    else
                    {
                        return sortLTO(s1, s2);
                    }
                }
                else
                {
                    return s2.timeLength.CompareTo(s1.timeLength);
                }
            });
        }
    }

    private int SortFixedAndGoldOffers(PlayerOffers x, PlayerOffers y)
    {
        if (!x.HasLongestTimeObject().HasValue || !y.HasLongestTimeObject().HasValue)
        {
            return x.Offer.value.CompareTo(y.Offer.value);
        }

        return y.HasLongestTimeObject().Value.Item2.CompareTo(x.HasLongestTimeObject().Value.Item2);
    }

    private bool HasAllUnlockablesForOffer(PlayerOffers offer)
    {
        var untradeables = 0;

        offer.itemIdToOwnership.Clear();
        offer.timeUntilExpirationDict.Clear();
        var itemCount = offer.Items.Length;
        for (var i = 0; i < itemCount; i++)
        {
            var item = offer.Items[i];
            var itemId = item.itemId;
            var userUnlockable = userUnlockables.ContainsKey(itemId) ? userUnlockables[itemId] : null;

            if (userUnlockable != null)
            {
                frNFT freeReward = offer.Offer.frNFTs.Where(x => x.item.id == itemId).ElementAtOrDefault(0);
                if (freeReward != null)
                {
                    offer.Items[i].bonusAmount = freeReward.amount;
                }

                offer.itemIdToOwnership[itemId] = userUnlockable;
                if (!userUnlockable.doublePurchase)
                {
                    offer.timeUntilExpirationDict[itemId] = userUnlockable.timeLeft;
                    untradeables += 1;
                }
            }
        }

        return untradeables >= itemCount;
    }

    public List<string> GetAllAvailableOfferIds(bool excludeCurrencyPacks)
    {
        var offerItemIDs = new List<string>();
        var itemId = "0";

        for (var i = 0; i < availableOffers.Count; i++)
        {
            var offer = availableOffers[i];

            if (excludeCurrencyPacks && offer.OfferType == OfferType.BANK)
                continue;

            if (offer.active)
            {
                for (var items = 0; items < offer.Items.Length; items++)
                {
                    itemId = offer.Items[items].itemId;
                }

                offerItemIDs.Add(itemId);
            }
        }

        return offerItemIDs;
    }

    private void CheckForNewOffers()
    {
        var foundIds = GetAllAvailableOfferIds(true);

        hasNewOffers = false;

        if (currentOffers.Count > 0)
        {
            var size = currentOffers.Count;
            for (var i = 0; i < size; i++)
            {
                if (i >= currentOffers.Count)
                    break;

                var id = currentOffers[i];
                if (!foundIds.Contains(id))
                {
                    currentOffers.RemoveAt(i);
                    i--;
                }
            }
        }

        foreach (var id in foundIds)
        {
            if (!currentOffers.Contains(id))
            {
                currentOffers.Add(id);
                hasNewOffers = true;
            }
        }

        if (currentOffers.Count == 0)
        {
            SaveOffers(foundIds);
            return;
        }

        LoadCurrentOffers();
    }

    private void LoadCurrentOffers()
    {
        var obtainedOffers = new List<string>();

        var time = TimestampService.instance.GetTime().ToUnixTimeSeconds();
        var offset = System.DateTimeOffset.FromUnixTimeSeconds(time).DateTime;

        foreach (var currentOfferId in currentOffers)
        {
            var foundOffer = availableOffers.Find(offer =>
                offer.offerId == currentOfferId || offer.Items.Any(item => item.itemId == currentOfferId));
            if (foundOffer != null)
            {
                foreach (var item in foundOffer.itemIdToOwnership.Values.Where(item => item.NewCagesAvailable && !item.timeOver(offset)))
                {
                    obtainedOffers.Add(item.unlockableId);
                }
            }
        }

        foreach (var unopenedOffer in unopenedOffers.Where(unopenedOffer => !obtainedOffers.Contains(unopenedOffer.offerId)))
        {
            obtainedOffers.Add(unopenedOffer.offerId);
        }

        foreach (var unopenedGift in unopenedGifts.Where(unopenedGift => !obtainedOffers.Contains(unopenedGift.Id)))
        {
            obtainedOffers.Add(unopenedGift.Id);
        }

        foreach (var earlyItem in userUnlockables.Values.Where(x => x.earlyAccessUsable && !x.isEarlyAccessTimeOver &&
                                                                    x.eaCages != null && x.eaCages.Count > 0 && x.eaCages.Count(y => y.collected) == 0))
        {
            obtainedOffers.Add(earlyItem.unlockableId);
        }

        if (obtainedOffers.Count > 0 && MenuManager.instance.HasFirstTimeSetup())
        {
            SaveOffers(obtainedOffers);
        }
    }

    private void SaveOffers(List<string> offers)
    {
        PlayerPrefs.SetString(PrefKeys.OFFERED_CONDITION, JsonUtility.ToJson(new SerializableStringList() { offers = offers }));
        PlayerPrefs.Save();
    }

    public void SaveCurrentOffersIfNew()
    {
        if (hasNewOffers)
        {
            SaveOffers(GetAllAvailableOfferIds(true));
        }
    }

    public async Task FetchDustShopItemList(bool refresh, DustShopConfig config = null)
    {
        if (!refresh && config != null)
        {
            dustShopConfig = config;
            return;
        }

        if (ServicesManager.client == null || ServicesManager.client.currentSession == null || !ServicesManager.client.currentSession.IsValid())
            return;

        var dustShopConfigResponse = await ServicesManager.client.GetDustShopConfig();

        if (dustShopConfigResponse.requestState == RequestState.SUCCESS)
        {
            dustShopConfig = dustShopConfigResponse.body.getDustShopConfig;
        }
    }

    public async Task LoadFlightPasses(FlightPassConfig flights = null, FlightAutoClaimResult autoGrantResult = null)
    {
        if (flights != null)
        {
            playerFlights = flights;
        }
        else
        {
            if (ServicesManager.client == null || ServicesManager.client.currentSession == null || !ServicesManager.client.currentSession.IsValid())
                return;

            var flightResponse = await ServicesManager.client.GetFlightPasses();

            if (flightResponse.requestState == RequestState.SUCCESS)
            {
                playerFlights = flightResponse.body.flights;
            }
        }

        LoadFlightPass(playerFlights.currentTitle, playerFlights.current);
        LoadFlightPass(playerFlights.nextTitle, playerFlights.next);
        LoadFlightPass(playerFlights.lastTitle, playerFlights.last);

        if (autoGrantResult == null || autoGrantResult.given.Length <= 0)
            return;

        var freePoints = autoGrantResult.given;
        foreach (var point in freePoints)
        {
            unlockablesManager.AddUnlockableDataFromId(point.item.id);
        }

        var unclaimed = autoGrantResult.unclaimed;

        foreach (var unclaim in unclaimed)
        {
            unlockablesManager.AddUnlockableDataFromId(unclaim.item.id);
        }
    }

    private void LoadFlightPass(string title, FlightPass[] passes)
    {
        if (title == null || passes == null || passes.Length == 0)
        {
            return;
        }

        var startUnixDate = passes.OrderByDescending(pass => pass.startDate).ToArray()[0].startDate;

        var claimableLevelToRewardsMap = new Dictionary<int, List<FlightPassReward>>();
        var claimablePremiumLevelToRewardsMap = new Dictionary<int, List<FlightPassReward>>();

        var restriction = passes[0].restriction;
        var typeToClaimablesMap = new Dictionary<FlightPassRestriction, List<FlightPassReward>>();
        foreach (var type in Enum.GetValues(typeof(FlightPassRestriction)))
        {
            typeToClaimablesMap.Add((FlightPassRestriction)type, new List<FlightPassReward>());
        }

        foreach (var pass in passes)
        {
            claimableLevelToRewardsMap[pass.claimableLevel] = pass.claimables;
            claimablePremiumLevelToRewardsMap[pass.claimableLevel] = pass.claimablesPremium;

            for (var index = 0; index < pass.claimables.Count; index++)
            {
                var claimable = pass.claimables[index];
                typeToClaimablesMap[pass.claimableType].Add(claimable);
            }
        }

        var flightPass = new FlightPassConfig.ActiveFlightPass
        {
            utcEndTime = passes[0].endDate,
            claimableLevelToRewardsMap = new SerializableDictionary<int, List<FlightPassReward>>(claimableLevelToRewardsMap.OrderBy(kvp => kvp.Key).ToDictionary(x => x.Key, x => x.Value)),
            claimablePremiumLevelToRewardsMap = new SerializableDictionary<int, List<FlightPassReward>>(claimablePremiumLevelToRewardsMap.OrderBy(kvp => kvp.Key).ToDictionary(x => x.Key, x => x.Value)),
            restriction = restriction,
            typeToClaimablesMap = new SerializableDictionary<FlightPassRestriction, List<FlightPassReward>>(typeToClaimablesMap)
        };

        if (title == playerFlights.currentTitle)
        {
            playerFlights.currentFlightPass = flightPass;
        }
        else if (title == playerFlights.nextTitle)
        {
            playerFlights.nextFlightPass = flightPass;
        }
        else if (title == playerFlights.lastTitle)
        {
            playerFlights.lastFlightPass = flightPass;
        }
        else
        {
            Debug.Log("CANNOT LOAD FLIGHT PASS INVALID TITLE: " + title);
        }
    }

    #region Blocking
    public async Task GetOrSetPlayerBlockList(BlockedPlayer[] blockList = null)
    {
        if (ServicesManager.client == null || !ServicesManager.client.currentSession.IsValid())
            return;

        if (blockList == null)
        {
            var getBlocksResponse = await ServicesManager.client.GetBlockedPlayers();

            if (getBlocksResponse.requestState == RequestState.SUCCESS)
            {
                blockList = getBlocksResponse.body.blockList;
            }
        }

        playerBlockList = new Dictionary<string, BlockedPlayer>();

        if (blockList != null)
        {
            foreach (var block in blockList)
                playerBlockList[block.targetUid] = block;
        }
    }
    #endregion

    #region Tutorial
    public async Task<bool> IncreaseTutorialState(EClippyTutorialState newState, bool ignoreFinishedCheck = false)
    {
        if (ServicesManager.client == null || ServicesManager.client.currentSession == null || !ServicesManager.client.currentSession.IsValid())
            return false;

        if (!ignoreFinishedCheck && Clippy.hasCompletedTutorial)
        {
            return false;
        }

        if (newState > Clippy.currentTutorialState)
        {
            var backendTutorialState = await ServicesManager.client.GetTutorialStatus();

            if (backendTutorialState.requestState == RequestState.SUCCESS)
            {
                PlayerPrefs.SetInt(PrefKeys.TUTORIAL_STATE, (int)newState);

                await ServicesManager.client.SetTutorialStatus((TutorialStatus)PlayerPrefs.GetInt(PrefKeys.TUTORIAL_STATE));

                Clippy.currentTutorialState = newState;
            }
        }

        return true;
    }
    
    private void SetTutorialState(TutorialStatus status)
    {
        var previousTutorialState = PlayerPrefs.HasKey(PrefKeys.TUTORIAL_STATE) ? (EClippyTutorialState) PlayerPrefs.GetInt(PrefKeys.TUTORIAL_STATE) : EClippyTutorialState.None;

        var tutorialState = (EClippyTutorialState) status;
        if (previousTutorialState < tutorialState)
        {
            PlayerPrefs.SetInt(PrefKeys.TUTORIAL_STATE, (int) tutorialState);
        }
    }

    #endregion
    
    #region Menu Themes
    public void SetCurrentMenuTheme(Action completed)
    {
        var themePref = PlayerPrefs.GetString(PrefKeys.MENU_THEME, menuThemesScriptable.none.name);

        var firstThemePref = PlayerPrefs.GetString(PrefKeys.FIRST_MENU_THEME, menuThemesScriptable.firstTheme.sprite.name);

        menuThemeData = new MenuThemes.MenuThemeData()
        {
            themeIndex = GetMenuThemeIndex(
                themePref,
                firstThemePref,
                theme: menuThemesScriptable.none.name,
                firstTheme: menuThemesScriptable.firstTheme.sprite.name,
                possibleValues: null
            ),

            firstsThemeIndex = GetMenuThemeIndex(
                themePref,
                firstThemePref,
                theme: menuThemesScriptable.none.name,
                firstTheme: menuThemesScriptable.firstTheme.sprite.name,
                possibleValues: null
            )
        };

        if (unlockablesManager.menuThemeData != null)
        {
            try
            {
                var ourThemeIndex = GetMenuThemeIndex(
                    themePref,
                    firstThemePref,
                    theme: menuThemesScriptable.none.name,
                    firstTheme: menuThemesScriptable.firstTheme.sprite.name,
                    possibleValues: unlockablesManager.menuThemeData.killFeedMenuThemes
                                .Select(killFeedMenuTheme => killFeedMenuTheme.ggdGetUuid)
                                .Intersect(unlockablesManager.menuThemeData.killFeedKillCondition.Keys)
                                .ToArray()
                            );

                var firstThemeIndex = GetMenuThemeIndex(
                    firstThemePref,
                    themePref,
                    theme: menuThemesScriptable.firstTheme.sprite.name,
                    firstTheme: menuThemesScriptable.none.name,
                    possibleValues: unlockablesManager.menuThemeData.killFeedMenuThemes
                                .Select(killFeedMenuTheme => killFeedMenuTheme.ggdGetUuid)
                                .Intersect(unlockablesManager.menuThemeData.killFeedKillCondition.Keys)
                                .ToArray()
                            );

                menuThemeData = new MenuThemes.MenuThemeData()
                {
                    themeIndex = ourThemeIndex,
                    firstsThemeIndex = firstThemeIndex,
                    killFeedMenuThemes = unlockablesManager.menuThemeData.killFeedMenuThemes,
                    killFeedKillConditions = unlockablesManager.menuThemeData.killFeedKillCondition
                };

                if (ourThemeIndex != firstThemeIndex)
                {
                    for (var i = Mathf.Min(ourThemeIndex, firstThemeIndex);
                         i < Mathf.Max(ourThemeIndex, firstThemeIndex);
                         i++)
                    {
                        var gggetUuid = unlockablesManager.menuThemeData.killFeedMenuThemes[i].ggdGetUuid;

                        if (SuperManager.IsInSuper && !SuperManager.GetManager().DesyncOccurred &&
                            menuThemeData.killFeedKillConditions.ContainsKey(gggetUuid))
                           continue;

                        StartCoroutine(AssetBundlesHandler.GetAssetsFromId<Sprite>(
                            unlockablesManager.cachedThemes[gggetUuid], 0,
                            sprite => Instance.currentMenuTheme = sprite.content
                        ));
                    }
                }
            }
            catch (Exception e)
            {
                PlayerAnalyticsManager.LogException("Setting menu themes", e);
            }
        }

        completed?.Invoke();
    }

    public static
        int GetMenuThemeIndex(string themePref, string firstThemePref, string theme, string firstTheme,
            string[] possibleValues)
    {
        var isOurTheme = themePref == theme;

        var idx = -1;

        foreach (var value in possibleValues ?? Array.Empty<string>())
        {
            if (PlayerPrefs.GetInt(value, 0) == -1)
                continue;

            idx += 1;
            if (UnlockablesManager.GetManager().cageAdTemporaryUnlocked.Contains(value) || UnlockablesManager.GetManager().IsGGDAssetOwned(value) ||
                (YandereGame.LobbyPetID == value))
                continue;

            idx -= 1;
        }

        return Mathf.Clamp(!isOurTheme
            ? possibleValues == null
                ? themePref == firstTheme
                    ? 0
                    : themePref == theme
                        ? 0
                        : 1
                : idx
            : possibleValues == null
                ? themePref == firstTheme
                    ? 1
                    : themePref == theme
                        ? 0
                        : 1
                : ++idx, 0, Mathf.Max(1, possibleValues != null ? possibleValues.Length : 1));
    }
    #endregion

    #region GGD Helpers
    public void SetCodeRedemptionVersion(GGDCodeRedemptionVersion version)
    {
        codeRedemptionVersion = version;
    }

    public bool IsCodeRedemptionVersionValid()
    {
        Version appVersion;
        Version marketVersion;

        bool validVersion = Version.TryParse(Application.version, out appVersion);
        bool validVersion2 = Version.TryParse(codeRedemptionVersion.GetVersionToCheck(), out marketVersion);

        if (!validVersion || !validVersion2)
            return false;

        return appVersion >= marketVersion;
    }
    #endregion

    #region ServerRollback
    IEnumerator CheckServerRollback()
    {
        yield return StartCoroutine(ServerRollbackCoroutine());
    }

    IEnumerator ServerRollbackCoroutine()
    {
        if (!rollbackAsSoonAsPossible)
            yield break;

        rollbackAsSoonAsPossible = false;

        var reloadTask = LoadAllUserGGDData(true);

        while (!reloadTask.IsCompleted)
            yield return null;
    }
    #endregion
}
