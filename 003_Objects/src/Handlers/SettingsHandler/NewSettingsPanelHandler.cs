/*
 * Drives the lobby settings panel. It flattens a GameSettings object into a dictionary keyed by
 * setting name, pushes those values into the panel's setting handler objects, and collects them
 * back into the room's GameSettings with SendSettings. OnRoomReady, or Load when settings come
 * from the backend, leads to InitializeSettings, which spawns the role tiles, switches the current
 * game mode with ChangeSelectedGameMode and refreshes map and team views.
 * allSettingsObjectHandlers, allRoles, currentGameModeHandler and
 * RoomClient.CurrentRoom.GameSettings are shared state read by nearly every method. Gamepad
 * navigation and layout rebuilds run in coroutines that wait a few frames so freshly activated UI
 * has settled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Velnodex;
using Photon.Pun;
using Photon.Realtime;
using Steamworks;
using TMPro;
using UnityEngine;
using Utilities;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Objects;
using Data;
using Schemas;

namespace Handlers.SettingsHandler
{
    public partial class NewSettingsPanelHandler : Singleton<NewSettingsPanelHandler>
    {
        /// <summary>
        /// Subscribers are kept in the private onGamemodeChanged delegate. Adding the same handler
        /// twice registers it twice, and each remove drops one registration.
        /// </summary>
        public event GamemodeChanged OnGamemodeChanged
        {
            add { onGamemodeChanged += value; }
            remove { onGamemodeChanged -= value; }
        }

        /// <summary>
        /// SortRoles compares the integer value of this enum (0 Faction, 1 Name, 2 Difficulty) to
        /// choose comparers, so reordering the members changes which sort runs.
        /// </summary>
        public enum ERoleSort
        {
            Faction,
            Name,
            Difficulty,
        }

        /// <summary>
        /// Full re-marks the mode buttons, refreshes every setting and rebuilds the role tiles for
        /// the room. Partial swaps the current handler and category, then runs the
        /// recommended-settings pass in ChangeSelectedGameMode.
        /// </summary>
        public enum EChangeGameModeWorkflow
        {
            Full, Partial
        }

        /// <summary>
        /// Signature of the subscribers held by OnGamemodeChanged.
        /// </summary>
        public delegate void GamemodeChanged(EGameMode gameMode);

        #region GameSettingsData
        [Separator("Game Settings Data")]
        [SerializeField] private GameModesData gameModesData;
        /// <summary>
        /// Snapshot taken in InitializeSettings, copied from the room's settings for the host and
        /// from the player's saved settings otherwise. The Partial path of ChangeSelectedGameMode
        /// writes role values back into it.
        /// </summary>
        public GameSettings oldGmeSettings;
        /// <summary>
        /// Its CustomTLC team keys decide which role tiles InitializeSettings spawns under
        /// rolesContent.
        /// </summary>
        public GameSettings gameSettings;
        /// <summary>
        /// Selects the description text. When SendSettings runs with applyAllSettings, inactive
        /// settings take their recommended value while this is set.
        /// </summary>
        public bool recommendedSettings;
        /// <summary>
        /// Stays false from the start of OnRoomReady until settings have been applied, which can be
        /// a later frame when Load waits for the backend. CheckSharedCustomConditions and the
        /// gamepad index tracking in ChangeSelectedGameMode do nothing while it is false.
        /// </summary>
        private bool isLoaded;
        #endregion

        #region MapSettings
        /// <summary>
        /// Indexed by the integer value of EGameMap in Update and ChangeMap, so the array order
        /// must follow the enum values.
        /// </summary>
        [Separator("Map Settings")]
        [Header("This array defines the game modes for every map.")]
        [Space(-10f)][Header("Each element has an array of game modes which are the ones")]
        [Space(-10f)][Header("that will be accessible when you are playing")]
        [Space(-10f)][Header("on that specific map.")]
        public MapSettings[] mapSettings;
        #endregion

        #region Settings
        /// <summary>
        /// Filled at runtime. SpawnRoleSetting appends every role tile that is not parented under
        /// rolesContent, and the Full workflow removes role entries again.
        /// </summary>
        [System.NonSerialized]
        public List<SettingObjectHandler> allSettingsObjectHandlers;
        /// <summary>
        /// Used to collapse categories and to find the category whose categoryGroup matches the
        /// Host mode's role categories.
        /// </summary>
        private List<CategoryHandler> allCategoryHandlers;
        #endregion

        #region MainSettingsUI
        [Separator("Main Settings UI")]
        [SerializeField] private Animator panelAnimator;
        public TextMeshProUGUI titleText;
        public TextMeshProUGUI descriptionText;
        public Image notHostBlocker;
        /// <summary>
        /// Cleared at the start of ChangeSelectedGameMode and set again at the end of SendSettings,
        /// so it stays off while a mode switch pushes values.
        /// </summary>
        public bool enableClickySound;
        #endregion

        #region RoleSettings
        [Separator("Role Settings")]
        [Header("Role Settings")]
        [SerializeField] public RoleDescriptionBoxHandler roleDesc;
        [SerializeField] private CategoryHandler rolesCategory;
        [SerializeField] public Sprite[] specialRoleSprites;
        [SerializeField] public Sprite[] starSprites;
        [SerializeField] private Transform rolesContent;
        [SerializeField] private RectTransform rolesContentParent;
        [SerializeField] private ScrollRect rolesScroll;
        [SerializeField] private SettingGroupHandler rolesGroup;
        [SerializeField] private RoleSquareSettingsHandler roleSettingPrefab;
        /// <summary>
        /// Sorted in place by SortRoles, so its order follows the chosen sort rather than the
        /// inspector order.
        /// </summary>
        [SerializeField] private List<RoleSquareSettingsHandler> allRoles;
        #endregion

        #region BannedRoleSettings
        [Header("Banned Role Settings")]
        public BannedDraftRolesHandler bannedDraftRolesHandler;
        [SerializeField] private RectTransform bannedRolesParent;
        [SerializeField] private ScrollRect bannedRolesScroll;
        #endregion

        #region RoleSorting
        [Header("Role Sorting")]
        [SerializeField] private GameObject topFilterBar;
        [SerializeField] private CycleSettingHandler roleSortingHandler;
        [SerializeField] private TMP_InputField roleSearchInput;
        [SerializeField] private Image roleSearchInputHighlight;
        [SerializeField] private Image clearSearchIcon;
        /// <summary>
        /// Starts at Faction, so the first SortRoles call groups tiles by faction.
        /// </summary>
        private ERoleSort roleSort = ERoleSort.Faction;
        #endregion

        #region TLC Settings
        [Separator("TLC")]
        [SerializeField] private TLCTeamsPanelHandler manageTeamsContentPanel;
        [SerializeField] private RectTransform manageTeamsParent;
        [SerializeField] private ScrollRect manageTeamsScroll;
        #endregion

        #region PresetSettings
        [Separator("Presets")]
        [SerializeField] public PresetPanelHandler PresetsPanelHandler;
        #endregion

        #region SpecialSettings
        [Separator("Special Settings")]
        [Header("Auto Ducks/Neutrals")]
        public CounterSliderSettingValueHandler numberOfDucksSlider;
        public CounterSliderSettingValueHandler numberOfNeutralsSlider;

        [Header("Prox Chat")]
        public Toggle proximityChatToggle;
        public Velnodex.Translation.TranslationHelper proximityChatTranslation;

        [Header("Role Reveal")]
        public SettingObjectHandler roleRevealSetting;
        public Toggle roleRevealToggle;
        public Velnodex.Translation.TranslationHelper roleRevealTranslation;

        [Header("Disable Spectators")]
        public SettingObjectHandler disableSpectatorsSetting;
        public Toggle disableSpectatorsToggle;
        public Velnodex.Translation.TranslationHelper disableSpectatorsTranslation;

        [Header("Auto Kick")]
        public SettingObjectHandler autoKickSetting;
        public Toggle autoKickToggle;
        public Velnodex.Translation.TranslationHelper autoKickTranslation;

        [Header("Max Players")]
        public SliderSettingValueHandler maxPlayerSetting;

        [Header("Opening Statements")]
        public Toggle openingStatementsToggle;
        public Velnodex.Translation.TranslationHelper openingStatementsTranslation;

        [Header("Draft Timer")]
        public Slider draftTimerSetting;
        public TextMeshProUGUI draftTimerSettingDescription;
        #endregion

        #region Gamepad
        [Separator("Gamepad")]
        [SerializeField] private GamepadNavHelper gamepadNavHelper;
        /// <summary>
        /// C_SetupNavigationForCurrentTab reads the entry for currentTab, so each tab index that
        /// can become current needs an entry here.
        /// </summary>
        [SerializeField] private SerializableDictionary<int, ExtraGamepadSettingsObjects> extraObjects;
        [SerializeField] private GameObject[] controllerUIs;
        /// <summary>
        /// Set to -1 while C_SetupNavigationForCurrentTab waits to retry, which makes
        /// SetupNavigationForCurrentTab ignore calls until the retry restores it.
        /// </summary>
        private int currentTab;

        [Serializable]
        public struct ExtraGamepadSettingsObjects
        {
            public Transform[] extras;
        }
        #endregion

        /// <summary>
        /// Fill colour for the Image components that GetGridElementFromSetting adds to star and
        /// banned toggles.
        /// </summary>
        private Color32 transparentColor;
        [System.NonSerialized]
        public Dictionary<EGameMode, GameModeHandler> allGameModeHandlers;
        [System.NonSerialized]
        public GameModeHandler currentGameModeHandler;
        [System.NonSerialized]
        public GameMapHandler currentGameMapHandler;
        [System.NonSerialized]
        public CategoryHandler currentCategoryHandler;
        /// <summary>
        /// Backing delegate of the OnGamemodeChanged event.
        /// </summary>
        private GamemodeChanged onGamemodeChanged;

        /// <summary>
        /// Chooses which mode's recommended lists the Partial path of ChangeSelectedGameMode reads.
        /// When it is set, SendSettings leaves lastValidSetting untouched and the Check*Conditions
        /// methods lock their toggles.
        /// </summary>
        private bool currentGameModeChanged;
        /// <summary>
        /// Two of the three entries are fractions worked out inline: 2.5 / 5 gives 0.5 and 3.5 / 5
        /// gives 0.7.
        /// </summary>
        public readonly float[] ViewDistanceArray = {ExtraGameModeSettings.NORMAL_VIEW_DISTANCE, 2.5f / 5f, 3.5f / 5f};
        /// <summary>
        /// Set together with currentDisableDelayOverlay (to 2) when a Forced13 map exists or the
        /// host moves into or out of Host mode.
        /// </summary>
        private bool disableDelayOverlay;
        private float currentDisableDelayOverlay;

        /// <summary>
        /// Toggled by F1 in Update. While it is set, ChangeMap returns early so map changes do not
        /// overwrite the master-mode values.
        /// </summary>
        private bool currentlyInMasterMode = false;
        private string[] jailModes = null;

        /// <summary>
        /// Holds the single pending layout rebuild, so a new RebuildLayout call can cancel the
        /// previous one.
        /// </summary>
        private Coroutine RebuildLayoutCoroutine;

        #region Event sub/unsub handling.
        /// <summary>
        /// F1 switches the current room in or out of master mode. F2 hides the online panel's child
        /// named from nameof(Velnodex) plus "Online" (which gives "VelnodexOnline"), but only for
        /// an online room while connected to a Photon room.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.F1))
            {
                if (RoomClient.CurrentRoom == null)
                {
                    Utils.Log("[Settings] No CurrentRoom, ignoring.", Utils.LogTarget.Console);
                    return;
                }

                GameSettings settings = RoomClient.CurrentRoom.GameSettings;

                // Entering master mode forces the mode, 9 max players and 2 citizen team roles. It
                // then rewrites the reveal and jail settings of every game mode listed for the
                // Pennywall map.
                if (!currentlyInMasterMode)
                {
                    Utils.Log("[Settings] Switching to master mode", Utils.LogTarget.Console);
                    currentlyInMasterMode = true;
                    settings.CurrentGameMode = EGameMode.Master;
                    settings.MaxPlayers = 9;
                    settings.NumberOfCitizenTeamRoles = 2;
                    MapSettings masterModeSettings = mapSettings[(int) EGameMap.Pennywall];

                    // Modes listed for the map that have no registered handler are skipped,
                    // because indexing allGameModeHandlers with them would throw.
                    foreach (var gmh in masterModeSettings.GameModes)
                    {
                        if (!allGameModeHandlers.ContainsKey(gmh.GameMode))
                            continue;
                            
                        allGameModeHandlers[gmh.GameMode].SetSetting("RoleRevealDay", 0);
                        allGameModeHandlers[gmh.GameMode].SetSetting("RoleRevealStart", 3);
                        // The same sixteen names are rebuilt on each pass of the outer loop. Only
                        // the last array remains in the field afterwards.
                        jailModes = new string[] { "EnableImpJail", "ImpJailDurationLimit", "ImpJailDurationModifierAdd", "ImpJailDurationModifierMult", 
                            "EnableJekyllHydeJail", "JekyllHydeJailDurationLimit", "JekyllHydeJailDurationModifierAdd", "JekyllHydeJailDurationModifierMult",
                            "EnableAlienJail", "AlienJailDurationLimit", "AlienJailDurationModifierAdd", "AlienJailDurationModifierMult",
                            "EnableJasonJail", "JasonJailDurationLimit", "JasonJailDurationModifierAdd", "JasonJailDurationModifierMult"
                        };

                        foreach (var jm in jailModes)
                        {
                            Utils.Log($"[Settings] We mapping for gamemode {gmh.name}, for setting {jm}.", Utils.LogTarget.Console);
                            // Enable flags and additive modifiers are set to 0 and multipliers to
                            // 2. A name such as "ImpJailDurationLimit" contains none of the three
                            // markers, so every DurationLimit setting keeps its value.
                            if (jm.Contains("Enable"))
                                allGameModeHandlers[gmh.GameMode].SetSetting(jm, 0.0f);
                            else if (jm.Contains("DurationModifierAdd"))
                                allGameModeHandlers[gmh.GameMode].SetSetting(jm, 0.0f);
                            else if (jm.Contains("DurationModifierMult"))
                                allGameModeHandlers[gmh.GameMode].SetSetting(jm, 2.0f);
                        }
                    }
                    // Pushes the changed settings, then queues a layout rebuild of the gamepad
                    // grid so the new values are laid out.
                    ManageSettingWithTweens(settings);
                    RebuildLayout(gamepadNavHelper.GetComponent<RectTransform>());
                } 
                else
                {
                    Utils.Log("[Settings] Switching back from master mode", Utils.LogTarget.Console);
                    currentlyInMasterMode = false;
                    // The flag is cleared before ChangeMap because ChangeMap returns early while
                    // master mode is on. The current mode's handler then reloads the room's own
                    // settings.
                    ChangeMap();
                    allGameModeHandlers[settings.CurrentGameMode].ApplySettings(RoomClient.CurrentRoom.GameSettings.Settings);
                }
            } 
            else if (Input.GetKeyDown(KeyCode.F2) && RoomClient.CurrentRoom != null && RoomClient.CurrentRoom.RoomMode == ERoomMode.Online)
            {
                if (PhotonNetwork.InRoom)
                {
                    Utils.Log("[Settings] Hiding Online Settings...", Utils.LogTarget.Console);
                    // Only a direct child of the online handler with that exact name is looked up,
                    // and nothing happens if none is found.
                    var x = RoomClient.Instance.OnlineHandler.transform.Find($"{nameof(Velnodex)}Online");
                    if (x != null)
                        x.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Unhooks the popup callbacks from every registered setting so none of them keep calling
        /// into this destroyed panel.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            foreach (var setting in allSettingsObjectHandlers)
            {
                setting.OnPopupOpened -= OnSettingPopupOpened;
                setting.OnPopupClosed -= OnSettingPopupClosed;
            }
        }
        #endregion

        /// <summary>
        /// Runs only for online rooms. Guests, and anyone not yet in a room, go through Load. A
        /// host in a room applies the passed settings, or the room's current ones if none are
        /// passed, synchronously and marks the panel loaded at once.
        /// </summary>
        public void OnRoomReady(Dictionary<string, float> _settings = null)
        {
            if (RoomClient.Me is not { Mode: ERoomMode.Online })
                return;

            // Reset first because Load can finish on a later frame. Until then the host-only
            // checks stay off.
            isLoaded = false;

            /// Only reload the settings from backend on the main menu scene.
            /// In game we don't want to reload them.
            if (!RoomClient.Instance.IsInARoom() || !RoomClient.Me.IsHost())
            {
                Load();
            }
            else
            {
                if (_settings is not null)
                {
                    InitializeSettings(_settings);
                }
                else if (RoomClient.CurrentRoom != null)
                {
                    var settings = RoomClient.CurrentRoom.GameSettings;

                    InitializeSettings(settings);
                }
                // Set even when neither settings source exists, so a host with no room data is
                // still treated as loaded.
                isLoaded = true;
            }

            // Queued for a few frames later by C_RebuildLayout, after the newly activated tiles
            // have sizes.
            RebuildLayout(rolesContent.GetComponent<RectTransform>(),
                gamepadNavHelper.GetComponent<RectTransform>(), manageTeamsContentPanel.GetComponent<RectTransform>(), topFilterBar.GetComponent<RectTransform>());
        }

        /// <summary>
        /// With a room, its settings are applied at once. Otherwise the settings are fetched from
        /// DataManager as a task, and the continuation is queued onto the Unity main thread because
        /// the handlers it touches are Unity objects.
        /// </summary>
        private void Load()
        {
            if (RoomClient.CurrentRoom != null)
            {
                InitializeSettings(RoomClient.CurrentRoom.GameSettings);
                isLoaded = true;
            }
            else
            {
                DataManager.Instance.GetSettings().ContinueWith(x =>
                {
                    UnityMainThread.thread.Add(() =>
                   {
                       if (x.IsCompleted)
                       {
                           if (x.IsFaulted)
                           {
                               // On failure the exception is logged and the defaults of
                               // Forced13Modes[2] are applied, and the room entry data is marked
                               // unsuccessful.
                               Debug.LogWarning(x.Exception.Message);
                               // Handle with a predicate that accepts every inner exception
                               // returns without throwing, so the fault stops here.
                               x.Exception.Handle(e => true);

                               // If not able to get settings, initialize with default settings
                               if (this != null)
                               {
                                   // this != null uses Unity's overloaded check, so the defaults
                                   // are skipped if the panel was destroyed while the request was
                                   // pending.
                                   var settings = gameModesData.Forced13Modes[2].AdvancedGameSettings;
                                   InitializeSettings(settings);
                               }

                               RoomClient.Instance.EnteredRoomData = new EnterRoomData
                               {
                                   IsSuccess = false,
                               };
                           }

                           // A faulted or cancelled task, or a null result, skips this block. The
                           // layout is still rebuilt and isLoaded still becomes true.
                           if (!x.IsFaulted && !x.IsCanceled && x.Result != null)
                           {
                               var settings = x.Result;
                               // With extra game modes disabled, the map is reset to TBD and
                               // Forced13Modes[2] becomes the mode before the fetched values are
                               // applied.
                               if (DataManager.Instance.user.EnableExtraGamemodes == 0)
                               {
                                   var map = GetComponentInParent<RoomMapChoice>();
                                   map.chosenGameMap = EGameMap.TBD;
                                   ChangeSelectedGameMode(gameModesData.Forced13Modes[2], EChangeGameModeWorkflow.Full);
                                   InitializeSettings(settings);
                               }
                               else
                               {
                                   InitializeSettings(settings);
                               }
                           }

                           RebuildLayout(rolesContent.GetComponent<RectTransform>(),
                               gamepadNavHelper.GetComponent<RectTransform>(), manageTeamsContentPanel.GetComponent<RectTransform>(), topFilterBar.GetComponent<RectTransform>());
                       }
                       // Set once the callback has run, whether the fetch succeeded or not.
                       isLoaded = true;
                   });
                });

            }
        }

        /// <summary>
        /// Flattens a GameSettings object into the name-to-value dictionary read by the private
        /// overload. Booleans become 1 or 0 and enums become their numeric value.
        /// </summary>
        public void InitializeSettings(GameSettings settings)
        {
            // These fixed keys are the setting Ids that handler objects are matched against in the
            // private overload.
            var _settings = new Dictionary<string, float>() {
                { "CurrentGameMap", (float) settings.CurrentGameMap},
                { "CurrentGameMode", (float) settings.CurrentGameMode },
                { "NumberOfImposters", settings.NumberOfImposters },
                { "NumberOfCitizenTeamRoles", settings.NumberOfCitizenTeamRoles },
                { "NumberOfNeutralTeamRoles", settings.NumberOfNeutralTeamRoles },
                { "NumberOfDucks", settings.NumberOfDucks },
                { "NumberOfNeutrals", settings.NumberOfNeutrals },
                { "ProximityChat", settings.ProximityChat ? 1 : 0},
                { "RoleReveal", settings.RoleReveal ? 1 : 0},
                { "DisableSpectators", settings.DisableSpectators ? 1 : 0},
                { "AutoKick", settings.AutoKick ? 1 : 0},
                { "MaxPlayers", settings.MaxPlayers },
                { "OpeningStatements", settings.OpeningStatements ? 1 : 0},
                { "DraftTimer", settings.DraftTimer },
                { "AllowBannedRoles", settings.AllowBannedRoles ? 1 : 0 },
            };

            // Each role contributes four keys made of its type name and a suffix, for example "T
            // minPlayers", "T maxPlayers", "T minRP" and "T numOfRolePointsNeeded" for a role type
            // named T. Dictionary.Add throws if two entries produce the same key.
            foreach(var role in settings.RoleSettings)
            {
                _settings.Add($"{role.Type} minPlayers", role.MinPlayersCap);
                _settings.Add($"{role.Type} maxPlayers", role.MaxPlayersCap);
                _settings.Add($"{role.Type} minRP", role.MinRP);
                _settings.Add($"{role.Type} numOfRolePointsNeeded", (float)role.NumOfRolePointsNeeded);
            }

            // Names and values are paired by position, so AdditionalSettingValues needs at least
            // as many entries as AdditionalSettings. A name that repeats an earlier key makes Add
            // throw.
            int i = 0;
            foreach (var settingName in settings.AdditionalSettings)
            {
                _settings.Add(settingName, settings.AdditionalSettingValues[i]);
                i++;
            }


            InitializeSettings(_settings);
        }


        /// <summary>
        /// Applies a flattened settings dictionary to the panel. Current values are sent first and
        /// the role tiles are spawned, then the values are written into matching handlers. The
        /// Master mode is selected with the Partial workflow and map, gamepad and team views are
        /// refreshed.
        /// </summary>
        private void InitializeSettings(Dictionary<string, float> _settings)
        {
            // Runs before any value is written, so it pushes whatever the current mode handler
            // holds. currentGameModeHandler must already be set.
            SendSettings();

            InitializeRoleSettings();

            // Me.IsHost() decides the snapshot source: the room's live settings for the host, the
            // player's saved settings otherwise.
            oldGmeSettings = Me.IsHost() ? new GameSettings(RoomClient.CurrentRoom.GameSettings) : new GameSettings(PlayerDataManager.PlayerData.Settings);

            // Every handler named in the dictionary, and every role square, is deactivated before
            // values are written.
            foreach(var s in allSettingsObjectHandlers)
            {
                if (!_settings.ContainsKey(s.Id) && s.GetComponent<RoleSquareSettingsHandler>() == null)
                {
                    continue;
                }
                s.SetActive(false);
            }

            // Outside a room the role navigation is set up for Master mode.
            if (RoomClient.CurrentRoom == null)
                NewSettingsPanelHandler.Instance.SetupRoleNav(EGameMode.Master);
            // For a host the value is written while the handler is inactive, and for a guest while
            // it is active. Either way the handler ends active.
            foreach (var s in allSettingsObjectHandlers)
            {
                if (_settings.ContainsKey(s.Id) == false)
                {
                    continue;
                }
                s.SetActive(!Me.IsHost());
                s.SetValue(_settings[s.Id]);
                s.SetActive(true);
            }
            // Tiles are spawned under rolesContent for the role types of both CustomTLC teams, in
            // the order given by GetOrderedRoleTypes.
            foreach (var roleType in GetOrderedRoleTypes(gameSettings.CustomTLC.Team1.Keys.Concat(gameSettings.CustomTLC.Team2.Keys).ToArray()))
            {
                SpawnRoleSetting(roleType, roleSettingPrefab, rolesContent);
            }
            // The Partial workflow here only swaps the handler and category. It does not run the
            // Full role-tile rebuild.
            ChangeSelectedGameMode(allGameModeHandlers[EGameMode.Master], EChangeGameModeWorkflow.Partial);
            RefreshSettings(SettingObjectHandler.RefreshSettingsReason.InitialSettings, EChangeGameModeWorkflow.Full);
            // Gamepad navigation is removed here and rebuilt later by RefreshSettingsNavigation
            // when the panel opens on the Room screen.
            RemoveGamepadNavigation();
            recommendedSettings = false;
            // recommendedSettings was cleared on the line above, so the description shows the
            // default text.
            UpdateCustomSettings();
            ChangeMap();
            // The TLC teams view is redrawn from the values just applied.
            manageTeamsContentPanel.RefreshTeams();
        }

        /// <summary>
        /// On the main menu the player's saved settings supply the role list. Elsewhere the room's
        /// settings do, so outside the main menu a current room is required.
        /// </summary>
        public RoleType[] GetOrderedRoleTypes()
        {
            return GetOrderedRoleTypes(
                (Scene.MainMenu.IsActive() ? PlayerDataManager.PlayerData.Settings : RoomClient.CurrentRoom.GameSettings)
                .AdvancedRoleSettings
                .Select(x => x.Type)
                .ToArray());
        }

        /// <summary>
        /// Orders role types by the sibling index of the first tile in allRoles aligned with each
        /// type, then by display name. A type with no tile gets -1 and comes first: for tiles at
        /// indices 3 and 1 and one type with no tile, the order is -1, 1, 3.
        /// </summary>
        public RoleType[] GetOrderedRoleTypes(RoleType[] roles)
        {
            Dictionary<RoleType, string> roleNames = null;
            // Outside a room the display-name table stays null and the enum names are used for the
            // tie-break.
            if (RoomClient.CurrentRoom != null)
                roleNames = RoomClient.CurrentRoom.CitizenSearcherHandler.RoleSettingsByType;
            else
                NewSettingsPanelHandler.Instance.SetupRoleNav(EGameMode.Master);
            // With a room, every type being ordered must be a key of RoleSettingsByType, because
            // the indexer is used directly.
            string GetRoleName(RoleType type) => roleNames != null ?
                roleNames[type].Trim() :
                type.ToString();
            // OrderBy is stable, and ThenBy only breaks ties between types that share a sibling
            // index.
            return roles.OrderBy(type =>
                allRoles.FirstOrDefault(role => PrimaryRoleShower.AreRolesAligned(role.RoleType, type)) == null
                    ? -1
                    : allRoles.FirstOrDefault(role => PrimaryRoleShower.AreRolesAligned(role.RoleType, type))
                        .transform.GetSiblingIndex())
                .ThenBy(x => GetRoleName(x))
                .ToArray();
        }

        /// <summary>
        /// In a room, the duck and neutral count sliders get their bounds from the current mode's
        /// role categories. Then a role setting is spawned for every role type and the tiles are
        /// sorted.
        /// </summary>
        private void InitializeRoleSettings()
        {
            if (RoomClient.CurrentRoom != null)
            {
                var mode = gameModesData.FindMode(RoomClient.CurrentRoom.GameSettings.CurrentGameMode);

                #region Add special settings
                //Dark Hunters
                if (mode.RoleCategory.FindIndex(x => (x.Type == ERoleCategory.DarkHunter)) != -1)
                {
                    // A Dark Hunter category sets the duck slider minimum to 4 and its maximum to
                    // the room's current duck count.
                    numberOfDucksSlider.min.value = 4;
                    numberOfDucksSlider.SetMax(RoomClient.CurrentRoom.GameSettings.NumberOfDucks);
                }

                // Any neutral-like category (Neutral, Anarchists, VoidWalkers or ApocalypseHerald)
                // sets the neutral slider range from 1 to 2.
                if (mode.RoleCategory.FindIndex(x => (x.Type == ERoleCategory.Neutral || x.Type == ERoleCategory.Anarchists || x.Type == ERoleCategory.VoidWalkers || x.Type == ERoleCategory.ApocalypseHerald)) != -1)
                {
                    numberOfNeutralsSlider.min.value = 1;
                    numberOfNeutralsSlider.SetMax(2);
                }

                #endregion
            }
            // Every role type is spawned, ordered by the existing tiles and then by name.
            AddRoleSettings(GetOrderedRoleTypes(EnumKinds.GetAllRoleTypes()),
                GameModesData.DefaultChildRoleSettingValues, GameModesData.DefaultChildRoleSettingValues);

            topFilterBar.gameObject.SetActive(true);
            // Sorts with the current roleSort, filtering first if a search is active.
            SortRoles();
        }

        /// <summary>
        /// For each role type, spawns a role setting under this panel's own transform, so
        /// SpawnRoleSetting registers it in allSettingsObjectHandlers. It then works out the seven
        /// grid sort indices and faction option labels, and wires popup and change listeners.
        /// </summary>
        private void AddRoleSettings(RoleType[] roleTypes, float[] overrideDisabledDefault, float[] overrideEnabledDefault)
        {
            foreach (var roleType in roleTypes)
            {
                // Spawned outside rolesContent, so the tile is registered and gets a
                // single-element sort index that the list assigned further down replaces.
                var settings = SpawnRoleSetting(roleType, roleSettingPrefab, transform);
                var factionIndex = 0;
                var teamIndex = 1;
                var goalIndex = 1;
                // Starts one past the role's team index. Both branches below recompute it.
                var compositionIndex = roleType.GetTeamIndex() + 1;
                var severityIndex = 1;
                var winChanceIndex = 1;
                var factionName = roleType.GetFaction().Name();
                // Substring(0, Length) returns the whole name, so the list starts with the faction
                // name itself.
                var factionOptions = new List<string>() {
                    factionName.Substring(0, factionName.Length),
                };
                // The second entry is the first other faction whose view faction's score list
                // contains this role's view faction, or None if there is none.
                var scoreHandling = new List<ERoleFaction>() {
                    roleType.GetFaction(),
                    (EnumKinds.GetEnumArray<ERoleFaction>()).Where(faction => faction != roleType.GetFaction()
                        && StandaloneStatDefinition.ROLE_FACTION_SCORES_FACTIONS[faction.GetViewFaction()].Contains(roleType.GetFaction().GetViewFaction()))
                        .DefaultIfEmpty(ERoleFaction.None).First(),
                };
                // The second entry is Leads for Survivor roles in SURVIVOR_LEADS, otherwise None.
                var extraFactionHandling = new List<ERoleFaction>() {
                    roleType.GetFaction(),
                    roleType.GetFaction() == ERoleFaction.Survivor && CitizenRolesShart.SURVIVOR_LEADS
                        .Contains(roleType) ? ERoleFaction.Leads : ERoleFaction.None,
                };
                // Adds "Faction Extra" labels. None and factions already named inside the base
                // name are skipped, so a faction never labels itself twice.
                foreach (var extraFaction in scoreHandling.Concat(extraFactionHandling))
                {
                    if (extraFaction == ERoleFaction.None || factionName.Contains(extraFaction.Name()))
                        continue;
                    factionOptions.Add(factionName + " " + extraFaction.Name());
                }
                // Both source lists can yield the same extra faction, so duplicates are dropped.
                factionOptions = factionOptions.Distinct().ToList();
                // Roles listed in a FACTION_SCORES entry take their indices from that table. All
                // others use their position in the two faction lists.
                if (StandaloneStatDefinition.FACTION_SCORES.Any(x => x.Include.Contains(roleType)))
                {
                    factionIndex = 0;
                    var scoreIndex = StandaloneStatDefinition.FACTION_SCORES.ToList().FindIndex(x => x.Include.Contains(roleType));
                    compositionIndex = 0;
                    teamIndex = 0;
                    // teamIndex sums the Include counts of entries 0 through scoreIndex, and
                    // goalIndex rises once per entry and once more after. With scoreIndex 1 and
                    // counts 2 and 3, teamIndex is 5 and goalIndex is 1 + 2 + 1 = 4.
                    for (var i = 0; i <= scoreIndex; i++)
                    {
                        teamIndex += StandaloneStatDefinition.FACTION_SCORES[i].Include.Count;
                        goalIndex++;
                    }
                    // The loop bound is the score's Faction enum value, so FACTION_SCORES needs at
                    // least that value plus one entries. Each entry adds its Include count plus 1.
                    for (var i = 0; i <= (int)StandaloneStatDefinition.FACTION_SCORES[scoreIndex].Faction; i++)
                    {
                        compositionIndex += StandaloneStatDefinition.FACTION_SCORES[i].Include.Count + 1;
                    }
                    goalIndex++;
                }
                else
                {
                    // The role's own faction sits at index 0, so Math.Max gives 1, plus 1 if the
                    // list's second entry is a real faction. A role with no extra scoring faction
                    // gets 1, and otherwise 2.
                    factionIndex = Math.Max(1, scoreHandling.IndexOf(roleType.GetFaction())) + (scoreHandling.Last() == ERoleFaction.None ? 0 : 1);
                    // The same rule applied to the Leads list. A Survivor lead gets 2 and every
                    // other role 1.
                    var extraFactionIndex = Math.Max(1, extraFactionHandling.IndexOf(roleType.GetFaction())) + (extraFactionHandling.Last() == ERoleFaction.None ? 0 : 1);
                    compositionIndex = factionIndex + extraFactionIndex;
                    teamIndex = factionIndex;
                    // Factions not listed get -1 as their goal index.
                    goalIndex = roleType.GetFaction() switch
                    {
                        ERoleFaction.DarkHunter => 1,
                        ERoleFaction.Cultist => 2,
                        ERoleFaction.Scourge => 3,
                        ERoleFaction.Killer => 4,
                        ERoleFaction.Crew or ERoleFaction.Sabotage => 7,
                        _ => -1,
                    };
                }
                // Base 1, plus 1 for roles that require kills, plus the role's entry in
                // WinChanceIndexOffsets. That table must contain every role type passed in.
                if (roleType.HasRequirement(ERoleRequirement.Kills))
                    winChanceIndex += 1;
                winChanceIndex += GameModesData.Instance.WinChanceIndexOffsets[roleType];
                // The order of this list is the order of the grid sort keys: type, faction, team,
                // goal, composition, severity, win chance.
                var l = new List<int>
                {
                    (int)roleType,
                    factionIndex,
                    teamIndex,
                    goalIndex,
                    compositionIndex,
                    severityIndex,
                    winChanceIndex,
                };
                var settingObjectHandler = settings.GetComponent<SettingObjectHandler>();
                // While a popup is open the gamepad helper remembers this setting and allows only
                // setting controls. Closing re-enables toggles, inputs and dropdowns.
                settingObjectHandler.OnPopupOpened += delegate (SettingObjectHandler s)
                {
                    gamepadNavHelper.lastSelected = s.gameObject;
                    gamepadNavHelper.enableOnly.setting = true;
                    gamepadNavHelper.enableOnly.toggle = false;
                    gamepadNavHelper.enableOnly.input = false;
                    gamepadNavHelper.enableOnly.dropdown = false;
                };
                settingObjectHandler.OnPopupClosed += delegate (SettingObjectHandler s)
                {
                    gamepadNavHelper.enableOnly.toggle = true;
                    gamepadNavHelper.enableOnly.input = true;
                    gamepadNavHelper.enableOnly.dropdown = true;
                };
                // RoleType.None is labelled "Random".
                settingObjectHandler.SetLabel(roleType != RoleType.None ? roleType.ToString() : "Random");
                settingObjectHandler.GetComponent<GridElementSortHandler>().SortGridIndices = l;
                // Option slots are looked up by name, falling back to 0 for the prefix and 3 for
                // the role when no match is found.
                var prefixIndex = (int)EmptyRoleSettingsBanner.StringToEnum("Prefix", ranDef: 0);
                var roleIndex = (int)EmptyRoleSettingsBanner.StringToEnum("Role", ranDef: 3);
                // The cast assumes the spawned prefab is an
                // AdvancedRoleOrPresetSettingObjetHandler, and the next two lines dereference it.
                var commutableRoleSettings = (settingObjectHandler as AdvancedRoleOrPresetSettingObjetHandler);
                commutableRoleSettings.ReplaceOption(prefixIndex, roleType.ToString(), factionOptions);
                commutableRoleSettings.ReplaceOption(roleIndex, roleType.ToString(), (EnumKinds.GetAllRoleTypes())
                    .Select(type => type.ToString()).ToList());
                settingObjectHandler.enabled = true;

                // Captured by the listener below so each tile's callback refers to its own role
                // type.
                var type = roleType;
                settingObjectHandler.onChangeSetting.AddListener(delegate
                {
                    settings.gameObject.GetComponent<Image>().color = new Color32(0x75, 0x4D, 0x7D, 0xFF);
                    // An active setting reads the current mode's role settings and an inactive one
                    // reads those of the handler's ScreenMode. First throws if that list is
                    // non-empty but lacks this role type.
                    var modeRoles = allGameModeHandlers[settingObjectHandler.IsActive() ? currentGameModeHandler.GameMode : currentGameModeHandler.ScreenMode].GameSettings.RoleSettings;
                    var role = modeRoles.Count == 0 ? null : modeRoles.First(x => x.Type == type);
                    // Range is reset to 0 through NumberOfChildRoleSettings before the stored
                    // values are applied.
                    settings.GetComponent<AdvancedRoleOrPresetSettingObjetHandler>().SetRangeBoundaries(
                        0, GameModesData.Instance.NumberOfChildRoleSettings);
                    if (role != null)
                    {
                        settings.GetComponent<AdvancedRoleOrPresetSettingObjetHandler>().SetValue(role);
                    }
                    // Re-checks slider interactability and shared conditions after each change.
                    CheckCustomConditions();
                });
            }
        }

        /// <summary>
        /// Instantiates a role tile under location. Tiles outside rolesContent are registered as
        /// settings, and tiles inside it are starred from the player's data and left hidden.
        /// </summary>
        private SettingObjectHandler SpawnRoleSetting(RoleType type, RoleSquareSettingsHandler prefab, Transform location, string prefix = "")
        {
            var setting = Instantiate(prefab, location);
            setting.RoleType = type;
            setting.SetLabel(type.ToString());
            if (location != rolesContent)
            {
                // None tiles are not registered, and their sort index is -1.
                if (type != RoleType.None)
                    allSettingsObjectHandlers.Add(setting);
                setting.GetComponent<GridElementSortHandler>().SortGridIndices = new List<int>
                {
                    type != RoleType.None ? (int)type : -1,
                };
            }
            else
            {
                if (RoomClient.CurrentRoom != null)
                {
                    // The role's display name comes from the room's table unless the instance name
                    // ends in "RoleSettings", in which case that suffix is stripped.
                    var typeString = !setting.name.EndsWith("RoleSettings")
                        ? RoomClient.CurrentRoom.CitizenSearcherHandler.RoleSettingsByType[type]
                        : setting.name[..^"RoleSettings".Length];
                    // Starred roles are moved to the top of rolesContent, and the star toggle
                    // mirrors the same lookup.
                    if (PlayerDataManager.PlayerData.StarredRoleSettings.PossibleRoles.Contains(typeString))
                        setting.gameObject.transform.SetAsFirstSibling();
                    setting.starToggle.isOn = PlayerDataManager.PlayerData.StarredRoleSettings.PossibleRoles
                        .Contains(typeString);
                }
                
                // rolesContent tiles start hidden. InitializeSettings and the search filter decide
                // when they appear.
                setting.SetActive(false);
            }
            return setting;
        }
        #region User Interaction
        /// <summary>
        /// Closes the online room panel if it is showing and cancels any pending layout rebuild. It
        /// then resets the panel state through ClosePanel and switches from Social to Room before
        /// activating, so the Room-only steps below see the new screen.
        /// </summary>
        public void OpenPanel()
        {
            if (RoomClient.Instance.OnlineHandler != null && RoomClient.Instance.OnlineHandler.isActiveAndEnabled == true)
            {
                NewOnlineRoomPanel.close();
                RoomClient.Instance.OnlineHandler.gameObject.SetActive(false);
            }
            // A rebuild queued for the previous view would fire on stale rects, so it is cancelled
            // before the panel opens.
            StopRebuildLayout();
            titleText.text = Get.Setting.STR_Title;
            descriptionText.text = recommendedSettings ? Get.Setting.STR_Recommended : Get.Setting.STR_Default;
            // ClosePanel sets the animator closed and clears the exit listeners, so the open
            // sequence always starts from the same state.
            ClosePanel();
            if (UIMenuHandler.Instance.GetCurrentScreen() == UIMenuHandler.Screens.Social)
            {
                UIMenuHandler.Instance.ChangeScreen(UIMenuHandler.Screens.Room);
            }
            gameObject.SetActive(true);
            // Navigation and map options are refreshed only on the Room screen, and the map
            // handler is activated first if it is off.
            if (UIMenuHandler.Instance.GetCurrentScreen() == UIMenuHandler.Screens.Room)
            {
                RefreshSettingsNavigation();
                if (RoomClient.Instance != null)
                {
                    var mapHandler = RoomClient.Instance.MapHandler;
                    if (mapHandler.isActiveAndEnabled == false)
                    {
                        mapHandler.gameObject.SetActive(true);
                    }
                    mapHandler.UpdateMapOptions(new GameMap(), false);
                }
            }

            panelAnimator.SetBool("Open", true);
            // The navigation index is reset only when the first tab is current.
            SetupNavigationForCurrentTab(currentTab == 0);
            PresetsPanelHandler.UpdatePresetStar();

            if (UIMenuHandler.Instance.GetCurrentScreen() == UIMenuHandler.Screens.Room)
            {
                RebuildLayout(rolesContent.GetComponent<RectTransform>(),
                    gamepadNavHelper.GetComponent<RectTransform>(), manageTeamsContentPanel.GetComponent<RectTransform>(), topFilterBar.GetComponent<RectTransform>());
            }
            manageTeamsContentPanel.RefreshTeams();
        }

        /// <summary>
        /// Clears every listener on the shared OnExitEntered event, not just this panel's, and sets
        /// the animator closed. Away from the Room screen all role tiles are hidden.
        /// </summary>
        public void ClosePanel()
        {
            RoundAnimatorHandle_Exit.OnExitEntered.RemoveAllListeners();

            panelAnimator.SetBool("Open", false);

            if(UIMenuHandler.Instance.GetCurrentScreen() != UIMenuHandler.Screens.Room)
            {
                foreach (Transform child in rolesContent)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// When the room's duck count differs from the role history's duck option count, the
        /// history is told how many ducks to return. Otherwise the history starts a new game.
        /// </summary>
        private void CheckPanelsToClose()
        {
            if (RoomClient.CurrentRoom.GameSettings.NumberOfDucks != RoomClient.CurrentRoom.RoleHistory.GetOptionCount(ERoleFaction.Ducks))
            {
                RoomClient.CurrentRoom.RoleHistory.ReturnSomeDucks = RoomClient.CurrentRoom.GameSettings.NumberOfDucks;
            }
            else
            {
                RoomClient.CurrentRoom.RoleHistory.NewGame();
            }
        }

        /// <summary>
        /// Reads the animator bool rather than the GameObject's active state.
        /// </summary>
        public bool IsPanelOpen()
        {
            return panelAnimator.GetBool("Open");
        }

        /// <summary>
        /// Finds the RoomMapChoice among the parents, or anywhere in the scene, and shows only the
        /// mode buttons listed for the chosen map. It does nothing in master mode, and nothing if
        /// no RoomMapChoice exists.
        /// </summary>
        public void ChangeMap()
        {
            if (currentlyInMasterMode)
            {
                Utils.Log("[AutoDisable] Ignoring because we're in master mode.", Utils.LogTarget.Console);
                return;
            }

            var map = GetComponentInParent<RoomMapChoice>();

            // The assignment inside the condition makes the scene search result the map used below
            // when no parent has one.
            if (map || (map = FindObjectOfType(typeof(RoomMapChoice)) as RoomMapChoice))
            {
                // chosenGameMap indexes mapSettings, so every map value that can be chosen needs
                // an element.
                MapSettings modeData = mapSettings[(int)(map.chosenGameMap)];
                // In a room, the current mode's handler reloads the room's settings before the
                // buttons change.
                if (RoomClient.CurrentRoom != null)
                    allGameModeHandlers[RoomClient.CurrentRoom.GameSettings.CurrentGameMode].ApplySettings(RoomClient.CurrentRoom.GameSettings.Settings);
                foreach (var mode in gameModesData.Modes)
                {
                    mode.Button.gameObject.SetActive(modeData.GameModes.Find(x => x.GameMode == mode.GameMode) != null);
                }
            }
        }

        /// <summary>
        /// Shows or hides the input blocker and starts ShowLoader with the same flag.
        /// </summary>
        public void GamemodeBlockerStatus(bool x)
        {
            InputBlocker.SetActive(x);
            StartCoroutine(ShowLoader(x));
        }

        /// <summary>
        /// Makes gameMode current and updates the mode buttons, excluded settings and role tiles.
        /// It returns early when the mode is unchanged and no setting has a pending change. With
        /// sendSettings it finishes by pushing values through SendSettings.
        /// </summary>
        public void ChangeSelectedGameMode(GameModeHandler gameMode, EChangeGameModeWorkflow workflow, bool sendSettings = true)
        {
            // The Forced13 role map exists only in a room. It drives the overlay and the Forced13
            // rebuild below.
            Dictionary<EGameMode, Dictionary<RoleType, float>> forced13SettingsByGameMode = null;
            if (RoomClient.CurrentRoom != null)
            {
                forced13SettingsByGameMode = RoomClient.CurrentRoom.CitizenSearcherHandler.Forced13SettingsByGameMode;
            }
            // The first call, before any mode is current, resets the map choice to TBD. In a room
            // it also clears every RoomMapChoice and empties the Forced13 role map of each
            // Forced13 mode.
            if (currentGameModeHandler == null)
            {
                var map = GetComponentInParent<RoomMapChoice>();
                map.chosenGameMap = EGameMap.TBD;

                if (forced13SettingsByGameMode != null)
                {
                    foreach (var rmc in FindObjectsOfType<RoomMapChoice>())
                        rmc.chosenGameMap = EGameMap.TBD;

                    foreach (var mode in gameModesData.Forced13Modes)
                        forced13SettingsByGameMode[mode.GameMode] = new Dictionary<RoleType, float>();
                }
            }

            gamepadNavHelper.ResetLastSelected();

            // Reselecting the current handler continues only while some setting still has
            // changePending.
            bool noChange = currentGameModeHandler == gameMode;

            if (noChange)
            {
                // If there're any changes that aren't yet sent, check again for validity and un-highlight if changes no longer pending...
                noChange = !allSettingsObjectHandlers.Any(x => x.changePending);
                if (noChange)
                {
                    // ...otherwise, leave early
                    return;
                }
            }

            if (forced13SettingsByGameMode != null)
            {
                /// Disable during generated/loaded Forced13
                disableDelayOverlay = true;
                // Turns the delay overlay on with a value of 2 while Forced13 settings are being
                // applied.
                currentDisableDelayOverlay = 2f;
            }

            // Partial takes the passed handler as is. Host mode selects the category matching the
            // Host handler's first role category, and any other mode selects rolesCategory.
            if (workflow == EChangeGameModeWorkflow.Partial)
            {
                currentGameModeHandler = gameMode;
                currentCategoryHandler = gameMode == allGameModeHandlers[EGameMode.Host]
                    ? allCategoryHandlers.Find(x => x.categoryGroup == allGameModeHandlers[EGameMode.Host].RoleCategory[0].Type)
                    : rolesCategory;
            }
            else
            {
                // Full clears the host mark from every button before marking the new mode's
                // handler.
                gameModesData.MarkAllButtonAsNotHost();
                // The handler is looked up by the passed handler's GameMode, so the registered
                // instance becomes current.
                currentGameModeHandler = allGameModeHandlers[gameMode.GameMode];
                currentCategoryHandler = currentGameModeHandler == allGameModeHandlers[EGameMode.Host]
                    ? allCategoryHandlers.Find(x => x.categoryGroup == allGameModeHandlers[EGameMode.Host].RoleCategory[0].Type)
                    : rolesCategory;

                currentGameModeHandler.MarkButtonAsHost();
            }

            // Each of these six modes that is registered and not current has its host mark
            // cleared. Unregistered modes are skipped.
            if (allGameModeHandlers.ContainsKey(EGameMode.ExtraLarge) && currentGameModeHandler != allGameModeHandlers[EGameMode.ExtraLarge])
                allGameModeHandlers[EGameMode.ExtraLarge].MarkButtonAsNotHost();
            if (allGameModeHandlers.ContainsKey(EGameMode.Large) && currentGameModeHandler != allGameModeHandlers[EGameMode.Large])
                allGameModeHandlers[EGameMode.Large].MarkButtonAsNotHost();
            if (allGameModeHandlers.ContainsKey(EGameMode.Reveal) && currentGameModeHandler != allGameModeHandlers[EGameMode.Reveal])
                allGameModeHandlers[EGameMode.Reveal].MarkButtonAsNotHost();
            if (allGameModeHandlers.ContainsKey(EGameMode.Test) && currentGameModeHandler != allGameModeHandlers[EGameMode.Test])
                allGameModeHandlers[EGameMode.Test].MarkButtonAsNotHost();
            if (allGameModeHandlers.ContainsKey(EGameMode.Host) && currentGameModeHandler != allGameModeHandlers[EGameMode.Host])
                allGameModeHandlers[EGameMode.Host].MarkButtonAsNotHost();
            if (allGameModeHandlers.ContainsKey(EGameMode.Master) && currentGameModeHandler != allGameModeHandlers[EGameMode.Master])
                allGameModeHandlers[EGameMode.Master].MarkButtonAsNotHost();

            // Keeps the click sound off until SendSettings turns it back on.
            enableClickySound = false;
            foreach (var settingObject in RoomClient.Instance.SettingsHandler.allSettingsObjectHandlers)
            {
                if (settingObject)
                {
                    // A setting is excluded when its Id is listed in the new mode's
                    // ExcludedSettings.
                    settingObject.SetExcluded(currentGameModeHandler.ExcludedSettings.Contains(settingObject.GetComponent<SettingObjectHandler>().Id));
                }
                // The banned-roles handler runs in default mode only for Full switches and
                // reapplies its chosen banned property.
                if (settingObject.GetType() == typeof(BannedDraftRolesHandler))
                {
                    (settingObject as BannedDraftRolesHandler).defaultMode = workflow == EChangeGameModeWorkflow.Full;
                    (settingObject as BannedDraftRolesHandler).ToggleAll((settingObject as BannedDraftRolesHandler).chosenBannedProperty);
                }
                else if (settingObject.gameObject.name == "RoleRevealSettings")
                {
                    // The role reveal setting is interactable for everyone except the room master.
                    settingObject.SetInteractable(!Me.IsRoomMaster());
                }
            }

            RoomClient.Instance.gameObject.GetComponent<FrenFilterHandler>().BuildList();

            // Full refreshes every setting's state, then in a room destroys and unregisters every
            // role setting whose type is in the display-name table.
            if (workflow == EChangeGameModeWorkflow.Full)
            {
                RefreshSettings(SettingObjectHandler.RefreshSettingsReason.GameModeChanged, workflow, sendSettings);

                if (RoomClient.CurrentRoom != null) {
                    // Destroy takes effect at the end of the frame, while RemoveAll drops the
                    // references at once, so later code no longer sees these tiles.
                    foreach (var roleSetting in allSettingsObjectHandlers.FindAll(x => RoomClient.CurrentRoom.CitizenSearcherHandler.RoleSettingsByType.ContainsKey(x.RoleType)))
                        Destroy(roleSetting.gameObject);
                    allSettingsObjectHandlers.RemoveAll(x => RoomClient.CurrentRoom.CitizenSearcherHandler.RoleSettingsByType.ContainsKey(x.RoleType));
                    CitizenRolesShart.ClearRoleCache();

                    // For Forced13 the additional settings get the mode's default names and
                    // all-zero values, and the role settings and tiles are rebuilt from the
                    // Forced13 map.
                    if (forced13SettingsByGameMode != null)
                    {
                        int additionalSettingCount = gameModesData.FindMode(currentGameModeHandler.GameMode).AdditionalSettings.Count;
                        var additionalSettingsNames = new string[additionalSettingCount];
                        var additionalSettingsValues = new float[additionalSettingCount];
                        gameModesData.FindMode(currentGameModeHandler.GameMode).AdditionalSettings.CopyTo(additionalSettingsNames);
                        RoomClient.CurrentRoom.GameSettings.AdditionalSettings = additionalSettingsNames;
                        // CopyTo needs both default arrays to be at least as long as the mode's
                        // additional settings.
                        additionalSettingsNames.CopyTo(RoomClient.CurrentRoom.GameSettings.DefaultAdditionalSettings);
                        RoomClient.CurrentRoom.GameSettings.AdditionalSettingValues = additionalSettingsValues;
                        additionalSettingsValues.CopyTo(RoomClient.CurrentRoom.GameSettings.DefaultAdditionalSettingValues);
                        allGameModeHandlers[currentGameModeHandler.GameMode].ApplySettings(RoomClient.CurrentRoom.GameSettings.Settings);
                        InitializeRoleSettings();
                        // A mode with no Forced13 entry yields an empty dictionary, so no tiles
                        // are spawned.
                        foreach (var roleType in GetOrderedRoleTypes(forced13SettingsByGameMode.GetValueOrDefault(currentGameModeHandler.GameMode, new()).Keys.ToArray()))
                            SpawnRoleSetting(roleType, roleSettingPrefab, rolesContent);
                        (bannedDraftRolesHandler.prefab as AdvancedRoleOrPresetSettingObjetHandler)
                            .toggleNone.strTranslation.Replace("%1%", Get.Setting.STR_None_Banned);
                        ToggleInteractables(false);
                    }
                    else
                    {
                        // Outside Forced13, the proximity chat toggle is checked against the
                        // current mode instead.
                        CheckProximityChatToggle();
                        (bannedDraftRolesHandler.prefab as AdvancedRoleOrPresetSettingObjetHandler)
                            .toggleNone.strTranslation.Replace("%1%", Get.Setting.STR_None_Banned);
                    }
                }
            }
            else
            {
                // oldGameMode is the previous mode when the mode flag is set and the current one
                // otherwise; the Host checks and the loop below read its GameMode.
                var oldGameMode = currentGameModeChanged ? gameModesData.FindMode(true) : gameModesData.FindMode(false);
                var newGameMode = currentGameModeHandler == null ? null : gameModesData.FindMode(false);

                // Turns on the toggle at the same position in gameModesData.Modes as the passed
                // mode.
                velnodexToggles[gameModesData.Modes.FindIndex(m => m.GameMode == gameMode.GameMode)].isOn = true;

                List<string> excludedSettings = null;
                // Moving into or out of Host mode as host resets the slider offset and grid ids
                // and turns the delay overlay on.
                if (Me.IsHost() && (currentGameModeHandler == allGameModeHandlers[EGameMode.Host] || oldGameMode.GameMode == EGameMode.Host))
                {
                    currentDisableDelayOverlay = 2f;
                    disableDelayOverlay = true;

                    gamepadNavHelper.sliderOffset = 0;
                    SettingObjectHandler.currentGridId = 0;
                    SettingObjectHandler.nextGridId = 0;

                    if (currentGameModeHandler == allGameModeHandlers[EGameMode.Host] || oldGameMode.GameMode == EGameMode.Host)
                    {
                        // Host mode uses the Forced13 interface settings and other modes use the
                        // map settings, and they are applied at once.
                        RoomClient.CurrentRoom.HostSettings.CurrentInterfaceSetting = currentGameModeHandler.GameMode == EGameMode.Host ? RoomClient.CurrentRoom.HostSettings.Forced13Setting : RoomClient.CurrentRoom.HostSettings.MapSetting;
                        RoomClient.CurrentRoom.HostSettings.ApplySettings();
                    }

                    // When the Host handler lists no exclusions, this list holds every
                    // configurable, role-parent and role-child setting name, plus CurrentGameMode.
                    if (allGameModeHandlers[EGameMode.Host].ExcludedSettings.Length == 0)
                    {
                        excludedSettings = new List<string>();
                        excludedSettings.AddRange(GameSettings.GetSettingNamesFromCategory(SettingCategory.ConfigurableGameSettings));
                        excludedSettings.AddRange(GameSettings.GetSettingNamesFromCategory(SettingCategory.RoleSettingsParents));
                        excludedSettings.AddRange(GameSettings.GetSettingNamesFromCategory(SettingCategory.RoleSettingsChildren));
                        excludedSettings.Add("CurrentGameMode");
                    }
                }
                else
                {
                    // The overlay is shown everywhere except the main menu.
                    disableDelayOverlay = !Scene.MainMenu.IsActive();

                    bool recommendedSettingActive = false;
                    // allEnabled is cleared on the previous or current mode's handler here, and
                    // set on the new mode's handler after the loop.
                    allGameModeHandlers[currentGameModeChanged ? oldGameMode.GameMode : currentGameModeHandler.GameMode].allEnabled = false;

                    // Starts with 0 so the Max() call further down always has at least one
                    // element.
                    List<int> gamepadIndexTracker = new List<int>() { 0 };
                    gamepadNavHelper.sliderOffset = 0;
                    bool oldEnabled = excludedSettings != null && !currentGameModeChanged;
                    // True when the panel is not on the Room screen, the helper is inactive, the
                    // helper's settings sit under rolesContent, or the selected object is no
                    // longer lastSelected.
                    bool gamepadChanged = UIMenuHandler.Instance.GetCurrentScreen() != UIMenuHandler.Screens.Room || !gamepadNavHelper.isActiveAndEnabled || gamepadNavHelper.settings.IsChildOf(rolesContent) ||
                        (gamepadNavHelper.RightStickCursor == null ? EventSystem.current.currentSelectedGameObject != gamepadNavHelper.lastSelected : gamepadNavHelper.RightStickCursor.name != gamepadNavHelper.lastSelected.name);

                    List<SettingObjectHandler> settings = new List<SettingObjectHandler>();
                    // Collects the settings and role tiles the old mode recommends. The loop below
                    // ends at the first active one, so recommendedSettingActive tells whether any
                    // of them is active.
                    settings.AddRange(allSettingsObjectHandlers.Where(s => oldGameMode.RecommendedGameSettings.Contains(s.Id)));
                    settings.AddRange(allRoles.Where(s => oldGameMode.RecommendedRoleSettings.FindIndex(x => x.Type == s.RoleType) != -1).Cast<SettingObjectHandler>());
                    foreach (var s in settings)
                    {
                        recommendedSettingActive = s.IsActive();
                        if (recommendedSettingActive) break;
                    }
                    // The Contains and Intersect tests compare whole strings, so an entry such as
                    // "NumberOfDucks, NumberOfNeutrals" matches only a list element stored in
                    // exactly that comma-joined form. A setting passes when these list conditions
                    // hold and a recommendation is active, it has no pending change, or its
                    // current or recommended constant is OFF.
                    foreach (var s in allSettingsObjectHandlers.Where(s => (oldGameMode.RecommendedRoleSettings.Count == oldGameMode.RecommendedGameSettings.Count ||
                                                                            ((oldGameMode.RecommendedRoleSettings.Count != 0 && !oldGameMode.RecommendedGameSettings.Intersect(oldGameMode.RecommendedRoleSettings.Select(x => $"{x.Type} minPlayers, {x.Type} maxPlayers, {x.Type} minRP, {x.Type} numOfRolePointsNeeded")).Any()) &&
                                                                             (!oldGameMode.RecommendedGameSettings.Contains("NumberOfCitizenTeamRoles, NumberOfNeutralTeamRoles") || oldGameMode.RecommendedRoleSettings.Any(x => x.Type.GetFaction() != ERoleFaction.Survivor)) &&
                                                                             (!oldGameMode.RecommendedGameSettings.Contains("NumberOfDucks, NumberOfNeutrals") || !oldGameMode.RecommendedRoleSettings.Any(x => GameModesData.Instance.ForcedMolasses && x.Type.GetFaction() == ERoleFaction.DarkHunter && x.NumOfRolePointsNeeded <= 2)))) &&
                                                                           (recommendedSettingActive || !s.changePending || s.currentConstantName == SettingObjectHandler.CONSTANT_OFF_NAME || s.recommendedConstantName == SettingObjectHandler.CONSTANT_OFF_NAME)))
                    {
                        // Records the gamepad index of loaded settings that no list excludes and
                        // that are relevant to the new mode.
                        if (isLoaded && excludedSettings != null && !excludedSettings.Contains(s.Id) && !allGameModeHandlers[gameMode.GameMode].ExcludedSettings.Contains(s.Id) && s.IsRelevant(newGameMode, excludedSettings))
                            gamepadIndexTracker.Add(s.gamepadIndex);

                        s.SetState(SettingObjectHandler.RefreshSettingsReason.GameModeChanged);

                        // When oldEnabled holds, non-role settings write their active constant, or
                        // 0, into the old settings, and role tiles copy their four values into the
                        // oldGmeSettings snapshot.
                        if (oldEnabled)
                        {
                            if (!(s as RoleSquareSettingsHandler))
                                GetOldGameSetting(excludedSettings, s.Id).SetValue(s.IsActive() && s.currentConstant != null ? s.currentConstant.value : 0);
                            else
                            {
                                var ags = oldGmeSettings.RoleSettings.Find(x => x.Type == s.RoleType);
                                // A role tile missing from the snapshot exits the whole loop, so
                                // the settings after it skip SetState.
                                if (ags == null)
                                    break;
                                var setting = s.GetComponent<AdvancedRoleOrPresetSettingObjetHandler>();
                                ags.MinPlayersCap = (int)setting.GetValue<float>("minPlayers");
                                ags.MaxPlayersCap = (int)setting.GetValue<float>("maxPlayers");
                                ags.MinRP = (int)setting.GetValue<float>("minRP");
                                ags.NumOfRolePointsNeeded = (int)setting.GetValue<float>("numOfRolePointsNeeded");
                            }
                        }
                    }
                    allGameModeHandlers[gameMode.GameMode].allEnabled = true;

                    // Moves the gamepad index one past the highest tracked index. For a tracker of
                    // 0, 4 and 7 the index becomes 8.
                    if (isLoaded && !recommendedSettings && gamepadChanged)
                    {
                        gamepadNavHelper.lastSelected = null;
                        gamepadNavHelper.index = gamepadIndexTracker.Max() + 1;
                    }

                    // After a flagged mode change involving Host, the room's interface setting is
                    // cleared.
                    if (currentGameModeChanged && (currentGameModeHandler == allGameModeHandlers[EGameMode.Host] || oldGameMode.GameMode == EGameMode.Host))
                        RoomClient.CurrentRoom.HostSettings.CurrentInterfaceSetting = null;
                }

                // Master mode has no gamepad navigation on this panel.
                if (currentGameModeHandler == allGameModeHandlers[EGameMode.Master])
                {
                    RemoveGamepadNavigation();
                }

                // The image is picked at chosenGameMap minus 1, so map value 1 selects element 0.
                RoomClient.Instance.GameModeImage.sprite = gameMode.mapImages[(int)GetComponentInParent<RoomMapChoice>().chosenGameMap - 1];
            }

            // In a room, the room's settings are loaded into the now-current handler.
            if (RoomClient.CurrentRoom != null)
            {
                allGameModeHandlers[currentGameModeHandler.GameMode].ApplySettings(RoomClient.CurrentRoom.GameSettings.Settings);
            }
            // Settings are interactable only in a room whose HostId is not -1.
            ToggleInteractables((RoomClient.CurrentRoom != null && RoomClient.CurrentRoom.HostId != -1));

            // Applies only when the current mode has no Dark Hunter role needing 3 points and the
            // duck slider sits at 4.
            if (!currentGameModeHandler.GameSettings.RoleSettings.Any(x => x.Type.GetFaction() == ERoleFaction.DarkHunter && x.NumOfRolePointsNeeded == 3) && numberOfDucksSlider.slider.value == 4)
            {
                // If Molasses is removed when the user has 4 Ducks, make sure to update the slider
                numberOfDucksSlider.slider.value = 3;
            }

            // Re-checks sliders and shared conditions against the final state before anything is
            // sent.
            CheckCustomConditions();

            if (sendSettings)
            {
                SendSettings();
            }
        }

        /// <summary>
        /// Collapses every category, selects the given one and reparents the settings. Host's role
        /// categories pull settings from several mode handlers, while a mode category pulls them
        /// from its own handler only.
        /// </summary>
        public void ChangeSelectedCategory(CategoryHandler category)
        {
            allCategoryHandlers.ForEach(x => x.Collapse());
            category.onSelect?.Invoke();
            currentCategoryHandler = category;
            category.Collapse();

            // The Host category also refreshes the Host handler's category names.
            if (currentCategoryHandler == allCategoryHandlers.Find(x => x.categoryGroup == EGameMode.Host))
            {
                allGameModeHandlers[EGameMode.Host].MarkCategoryNames();
            }

            // The first child of the category group's handler receives every setting. That lookup
            // expects categoryGroup to be a key of allGameModeHandlers.
            var _settings = allGameModeHandlers[category.categoryGroup].transform.GetChild(0);

            foreach (var _setting in allSettingsObjectHandlers)
            {
                _setting.transform.SetParent(_settings);
                // Settings are hidden unless the selected category matches a Host role category at
                // the candidate's own index.
                if (category != allCategoryHandlers.Find(x => x.categoryGroup == allGameModeHandlers[EGameMode.Host].RoleCategory[x.index].Type))
                {
                    _setting.SetActive(false);
                }
            }

            // A mode category moves its handler's settings, inactive ones included, into
            // rolesContent at full opacity.
            if (allGameModeHandlers.ContainsKey(category.categoryGroup))
            {
                foreach (var setting in allGameModeHandlers[category.categoryGroup].GetComponentsInChildren<SettingObjectHandler>(true))
                {
                    setting.transform.SetParent(rolesContent);
                    setting.GetComponent<SettingObjectHandler>()?.SetOpacity(1);
                }
            }
            else
            {
                // Otherwise the settings of every Host role category's handler are moved, and the
                // how-to panel shows the selected group's data.
                foreach (var category2 in allGameModeHandlers[EGameMode.Host].RoleCategory)
                {
                    allGameModeHandlers[category2.Type].GetComponentsInChildren<SettingObjectHandler>(true).ToList().ForEach(x => x.transform.SetParent(rolesContent));
                }

                gamemodeHowTo.modeData = allGameModeHandlers[category.categoryGroup].data;
            }
        }

        /// <summary>
        /// Without a room nothing happens. Otherwise every setting recomputes its state for the
        /// given reason.
        /// </summary>
        public void RefreshSettings(SettingObjectHandler.RefreshSettingsReason refreshSettingsReason, EChangeGameModeWorkflow workflow, bool sendSettings = true)
        {
            if (RoomClient.CurrentRoom is null)
                return;
            allSettingsObjectHandlers.ForEach(s => s.SetState(refreshSettingsReason));
        }

        /// <summary>
        /// Applies settings parsed from the room. Settings tied to any Forced13 role are destroyed
        /// first. When the parsed mode has a Forced13 map, the room's additional settings are
        /// rebuilt from it, then InitializeSettings applies everything and the Forced13 map is
        /// refreshed.
        /// </summary>
        public void RefreshSettings(Dictionary<string, float> parsedSettings)
        {
            // Dereferences the current room directly, so a room is required.
            var forced13SettingsByGameMode = RoomClient.CurrentRoom.CitizenSearcherHandler.Forced13SettingsByGameMode;
            // With no Forced13 map the filter matches nothing. The destroyed handlers stay in
            // allSettingsObjectHandlers until something removes them.
            foreach (var settingsObjectHandler in allSettingsObjectHandlers.Where(x => forced13SettingsByGameMode != null && forced13SettingsByGameMode.Values.Any(v => v.ContainsKey(x.RoleType))))
            {
                Destroy(settingsObjectHandler.gameObject);
            }

            var forcedGameModeSettings = false;
            var gameMode = (EGameMode) parsedSettings["CurrentGameMode"];
            if (forced13SettingsByGameMode is not null && forced13SettingsByGameMode.ContainsKey(gameMode))
            {
                // The 14 fixed entries below must fit inside COMMON_NON_ROLE_SETTING_COUNT, and
                // any extra slots stay null or 0. With 3 Forced13 roles and a count of 14 the
                // arrays hold 17 entries.
                var additionalSettingCount = forced13SettingsByGameMode[gameMode].Count + GameSettings.COMMON_NON_ROLE_SETTING_COUNT;
                var settingNames = new string[additionalSettingCount];
                var settingValues = new float[additionalSettingCount];
                var index = 0;
                // parsedSettings must contain each of these fixed keys, because the indexer is
                // used directly.
                settingNames[index] = "CurrentGameMode";
                settingValues[index] = parsedSettings["CurrentGameMode"];
                ++index;
                settingNames[index] = "NumberOfImposters";
                settingValues[index] = parsedSettings["NumberOfImposters"];
                ++index;
                settingNames[index] = "NumberOfCitizenTeamRoles";
                settingValues[index] = parsedSettings["NumberOfCitizenTeamRoles"];
                ++index;
                settingNames[index] = "NumberOfNeutralTeamRoles";
                settingValues[index] = parsedSettings["NumberOfNeutralTeamRoles"];
                ++index;
                settingNames[index] = "NumberOfDucks";
                settingValues[index] = parsedSettings["NumberOfDucks"];
                ++index;
                settingNames[index] = "NumberOfNeutrals";
                settingValues[index] = parsedSettings["NumberOfNeutrals"];
                ++index;
                settingNames[index] = "ProximityChat";
                settingValues[index] = parsedSettings["ProximityChat"];
                ++index;
                settingNames[index] = "RoleReveal";
                settingValues[index] = parsedSettings["RoleReveal"];
                ++index;
                settingNames[index] = "DisableSpectators";
                settingValues[index] = parsedSettings["DisableSpectators"];
                ++index;
                settingNames[index] = "AutoKick";
                settingValues[index] = parsedSettings["AutoKick"];
                ++index;
                settingNames[index] = "MaxPlayers";
                settingValues[index] = parsedSettings["MaxPlayers"];
                ++index;
                settingNames[index] = "OpeningStatements";
                settingValues[index] = parsedSettings["OpeningStatements"];
                ++index;
                settingNames[index] = "DraftTimer";
                settingValues[index] = parsedSettings["DraftTimer"];
                ++index;
                settingNames[index] = "AllowBannedRoles";
                settingValues[index] = parsedSettings["AllowBannedRoles"];
                ++index;
                // Role entries follow the fixed ones, named by role type with the stored point
                // value.
                foreach (var roleSetting in forced13SettingsByGameMode[gameMode])
                {
                    settingNames[index] = roleSetting.Key.ToString();
                    settingValues[index] = roleSetting.Value;
                    ++index;
                }
                RoomClient.CurrentRoom!.GameSettings.AdditionalSettings = settingNames;
                // DefaultAdditionalSettingValues must be at least as long as settingValues for
                // CopyTo.
                settingValues.CopyTo(RoomClient.CurrentRoom.GameSettings.DefaultAdditionalSettingValues);
                RoomClient.CurrentRoom.GameSettings.AdditionalSettingValues = settingValues;
                forcedGameModeSettings = true;
            }

            InitializeSettings(parsedSettings);

            // The Forced13 map is rebuilt from the role settings now in the room, skipping the two
            // random entries. ToDictionary throws if a role type appears twice.
            if (forcedGameModeSettings)
            {
                RoomClient.CurrentRoom.CitizenSearcherHandler.Forced13SettingsByGameMode[gameMode] = RoomClient
                    .CurrentRoom.GameSettings.RoleSettings
                    .Where(x => x.Type != RoleType.RandomCitizen && x.Type != RoleType.RandomNeutral)
                    .ToDictionary(x => x.Type, x => (float) x.NumOfRolePointsNeeded);
            }
        }

        /// <summary>
        /// Pushes the panel's values into the room's GameSettings. It starts from a dictionary
        /// built by updateSettings for the current mode, then the per-setting pass and the role
        /// pass run. applyAllSettings picks the pass that replaces inactive values with recommended
        /// ones.
        /// </summary>
        public void SendSettings(bool applyAllSettings = false)
        {
            Dictionary<string, float> settings = updateSettings(currentGameModeHandler.GameMode);

            // Inactive settings under recommended mode or lockToRecommended take 0 for auto-assign
            // Ids and otherwise the recommended constant, falling back to the current value. Role
            // reveal always takes its ON constant.
            Action<SettingObjectHandler> OffStylesFix = (s) =>
            {
                if (settings.ContainsKey(s.Id) == true)
                {
                    if (s.IsActive() == false && (recommendedSettings || s.lockToRecommended == true))
                    {
                        if (s.Id.StartsWith(GameSettings.TARGET_AUTO_ASSIGN_PREFIX))
                        {
                            settings[s.Id] = 0;
                        }
                        else
                        {
                            settings[s.Id] = s.recommendedConstant == null ? s.GetValue() : s.recommendedConstant.value;
                        }

                        if (s.gameObject.name == "RoleRevealSettings")
                        {
                            var reveal = s.GetComponent<ToggleStylesSettingObject>();
                            settings[s.Id] = reveal.GetValue(SettingObjectHandler.CONSTANT_ON_NAME).value;
                        }
                    }
                    else if (s.IsActive() == true)
                    {
                        settings[s.Id] = s.GetValue();
                    }
                    else
                    {
                        settings[s.Id] = s.GetValue();
                    }
                }
                // lastValidSetting is updated only when the mode was not just changed. With the
                // flag set, the previous valid value is kept.
                if (currentGameModeChanged == false)
                {
                    s.lastValidSetting = settings[s.Id];
                }
            };
            // The default pass only records lastValidSetting for active settings and leaves the
            // dictionary values unchanged.
            Action<SettingObjectHandler> sendIfAllApplied = (s) =>
            {
                if (s.IsActive() != false && settings.ContainsKey(s.Id) == true)
                {
                    s.lastValidSetting = settings[s.Id];
                }
            };

            foreach (var s in allSettingsObjectHandlers)
            {
                if (settings.ContainsKey(s.Id) == true)
                {
                    (applyAllSettings ? OffStylesFix : sendIfAllApplied)(s);
                    // Without a room this write is skipped, but lastValidSetting has already been
                    // updated.
                    RoomClient.CurrentRoom?.GameSettings.SetValue(s.Id, settings[s.Id]);
                }
            }
            foreach (var role in allRoles)
            {
                // Tile values arrive as floats and are truncated to int by the casts.
                var rsi = new RoleSetting()
                {
                    Type = role.RoleType,
                    MinPlayersCap = (int)role.GetValue<float>("minPlayers"),
                    MaxPlayersCap = (int)role.GetValue<float>("maxPlayers"),
                    MinRP = (int)role.GetValue<float>("minRP"),
                    NumOfRolePointsNeeded = (int)role.GetValue<float>("numOfRolePointsNeeded"),
                };
                // Only role types already in the room's RoleSettings are updated, and only active
                // tiles whose Update reports a change record lastValidSetting.
                if (RoomClient.CurrentRoom != null && RoomClient.CurrentRoom.GameSettings.RoleSettings.BinaryContains(role.RoleType, new RoleTypeComparer()) == true)
                {
                    if (role.IsActive() != false && RoomClient.CurrentRoom.GameSettings.RoleSettings.First(x => x.Type == role.RoleType).Update(rsi) == true)
                    {
                        role.lastValidSetting = role.GetValue();
                    }
                }
            }

            // CheckCustomConditions reads the current room's settings directly, so this step
            // expects a room.
            CheckCustomConditions();
            enableClickySound = true;
        }

        /// <summary>
        /// Builds the dictionary from the given mode handler's GameSettings, judging each setting
        /// by its own IsActive.
        /// </summary>
        private Dictionary<string, float> updateSettings(EGameMode gameMode) =>
            updateSettings(allGameModeHandlers[gameMode].GameSettings, static x => x.IsActive());

        /// <summary>
        /// Produces a name-to-value dictionary from gameSettings. Handler Ids listed in its keys
        /// come first, then four entries per role present, then the additional settings. isActive
        /// decides which handler values are replaced by recommended ones.
        /// </summary>
        private Dictionary<string, float> updateSettings(GameSettings gameSettings, Func<SettingObjectHandler, bool> isActive)
        {
            var settings = new Dictionary<string, float>();
            Action<SettingObjectHandler> OffStylesFix = (s) =>
            {
                if (gameSettings.Keys.ToList().BinaryContains(s.Id))
                {
                    settings.Add(s.Id, gameSettings.GetValue(s.Id));
                    // An inactive value that is not already OFF becomes 0 for auto-assign Ids, or
                    // the recommended constant or the current value, and role reveal becomes its
                    // ON value. An OFF value on an active setting takes the recommended constant,
                    // which must then exist.
                    if (isActive(s) == false && settings[s.Id] is not SettingObjectHandler.CONSTANT_OFF_VALUE)
                    {
                        if (s.Id.StartsWith(GameSettings.TARGET_AUTO_ASSIGN_PREFIX))
                        {
                            settings[s.Id] = 0;
                        }
                        else
                        {
                            settings[s.Id] = s.recommendedConstant == null ? s.GetValue() : s.recommendedConstant.value;
                        }

                        if (s.gameObject.name == "RoleRevealSettings")
                        {
                            var reveal = s.GetComponent<ToggleStylesSettingObject>();
                            settings[s.Id] = reveal.GetValue(SettingObjectHandler.CONSTANT_ON_NAME).value;
                        }
                    }
                    else if (settings[s.Id] == SettingObjectHandler.CONSTANT_OFF_VALUE)
                    {
                        settings[s.Id] = s.recommendedConstant.value;
                    }
                }
            };

            // Add throws if two handlers share an Id.
            allSettingsObjectHandlers.ForEach(OffStylesFix);
            foreach (var role in allRoles)
            {
                // A handler Id that equals one of these role keys makes Add throw here.
                if (gameSettings.RoleSettings.BinaryContains(role.RoleType, new RoleTypeComparer()))
                {
                    var ags = gameSettings.RoleSettings.First(x => x.Type == role.RoleType);
                    settings.Add($"{role.RoleType.ToString()} minPlayers", ags.MinPlayersCap);
                    settings.Add($"{role.RoleType.ToString()} maxPlayers", ags.MaxPlayersCap);
                    settings.Add($"{role.RoleType.ToString()} minRP", ags.MinRP);
                    settings.Add($"{role.RoleType.ToString()} numOfRolePointsNeeded", ags.NumOfRolePointsNeeded);
                }
            }
            int i = 0;
            // AdditionalSettings and AdditionalSettingValues are paired by position, so the values
            // array must be at least as long as the names. One a setting object shows was taken above.
            foreach (var additionalSetting in gameSettings.AdditionalSettings)
            {
                settings.TryAdd(additionalSetting, gameSettings.AdditionalSettingValues[i]);
                i++;
            }

            return settings;
        }

        /// <summary>
        /// Loads parsed settings into the panel. Settings are grouped by grid and hidden, role
        /// tiles are reset from the room, and the parsed mode is selected with the Partial
        /// workflow. Each setting then gets its value and visibility back.
        /// </summary>
        public void RetrieveSettings(Dictionary<string, float> parsedSettings)
        {
            // Take note of what objects are active from current gameMode's settings to be renabled later
            var gridToSetting = new Dictionary<int, List<SettingObjectHandler>>();

            foreach (var setting in allSettingsObjectHandlers)
            {
                var grid = setting.gridId;
                if (!gridToSetting.ContainsKey(grid))
                {
                    gridToSetting[grid] = new List<SettingObjectHandler>();
                }
                gridToSetting[grid].Add(setting);
                setting.SetActive(false);
            }

            // Each role tile is reset from the room's entry for its type, and the entry found may
            // be null.
            foreach (var setting in allRoles)
            {
                setting.SetActive(false);
                setting.SetValue(RoomClient.CurrentRoom.GameSettings.RoleSettings.Find(x => x.Type == setting.RoleType));
            }

            ChangeSelectedGameMode(allGameModeHandlers[(EGameMode)parsedSettings["CurrentGameMode"]], EChangeGameModeWorkflow.Partial);

            foreach (var setting in allSettingsObjectHandlers)
            {
                var rawValue = parsedSettings[setting.Id];
                // A value counts as active when it differs from the current constant, from the
                // recommended constant if there is none, or from 0 if neither exists. With no
                // current constant, a recommended value of 5 and a raw value of 5, the setting is
                // inactive and its change event fires instead of SetValue.
                var isActive = rawValue != (setting.currentConstant == null ? setting.recommendedConstant == null ? default(float) : setting.recommendedConstant.value : setting.currentConstant.value);
                // Excluded settings get grid -1, which no group uses, so they stay hidden below.
                var id = currentGameModeHandler.ExcludedSettings.Contains(setting.Id) ? -1 : setting.gridId;
                var type = setting.RoleType;
                if (isActive == false)
                {
                    setting.onChangeSetting.Invoke();
                }
                else
                {
                    setting.SetValue(rawValue);
                }
                // Input settings are always left inactive.
                if (setting is InputSettingObjectHandler)
                {
                    setting.SetActive(false);
                }

                if (allRoles.Any(s => s.RoleType == type))
                {
                    continue;
                }

                var _setting = setting;
                // A setting is shown when it is not excluded, its grid is known, its value is
                // active and its grid group holds it.
                _setting.SetActive(currentGameModeHandler.ExcludedSettings.Contains(_setting.Id) == false && gridToSetting.ContainsKey(id) &&
                    isActive && gridToSetting[id].Any(s => type == null ? s == _setting : s.RoleType == type)
                );
            }
            // Role types are parsed from the word before " minPlayers". A tile is marked punished
            // when its stored points differ from the Forced13A default. Enum.Parse throws on a
            // name that is not a RoleType.
            foreach (var roleType in parsedSettings.Where(x => x.Key.Contains(" minPlayers")).Select(x => (RoleType)Enum.Parse(typeof(RoleType), x.Key.Split(' ')[0])))
            {
                allRoles.Find(y => y.RoleType == roleType).punishedForSupportingMorePlayers = RoomClient.CurrentRoom.GameSettings.GetRoleSetting(roleType).NumOfRolePointsNeeded != GameSettings.GetRoleSettingDefault(roleType, EGameMode.Forced13A, true);
            }
            foreach (var roleSetting in allRoles)
            {
                roleSetting.CheckStandaloneManual(false, true);
            }

            CheckCustomConditions();
            RefreshSettingsNavigation();
        }

        /// <summary>The host's own settings: the values set stay and are sent.</summary>
        public void SwitchToCustomSettings()
        {
            recommendedSettings = false;
            UpdateCustomSettings();
            SendSettings();
        }

        /// <summary>Every setting takes its recommendation, and they are sent.</summary>
        public void SwitchToRecommendedSettings()
        {
            recommendedSettings = true;
            SwitchToRecommendedSettingsUI();
            SendSettings();
        }

        /// <summary>
        /// Every setting shows its recommended value and the description is updated, but nothing is
        /// sent. SwitchToRecommendedSettings adds the send.
        /// </summary>
        public void SwitchToRecommendedSettingsUI()
        {
            foreach (var settingsObjectHandler in allSettingsObjectHandlers)
            {
                settingsObjectHandler.SwitchToRecommendedSettingsUI();
            }
            UpdateCustomSettings();
        }

        /// <summary>The description says which settings are in use: the recommended or the host's own.</summary>
        private void UpdateCustomSettings()
        {
            if (descriptionText != null)
                descriptionText.text = recommendedSettings ? Get.Setting.STR_Recommended : Get.Setting.STR_Default;
        }

        /// <summary>
        /// Applies one interactable flag to every setting, role tile, both count sliders and both
        /// categories.
        /// </summary>
        public void ToggleInteractables(bool interactable)
        {
            foreach (var setting in allSettingsObjectHandlers)
            {
                setting.SetInteractable(interactable);
            }

            foreach (var setting in allRoles)
            {
                setting.SetInteractable(interactable);
            }

            numberOfDucksSlider.SetInteractable(interactable);
            numberOfNeutralsSlider.SetInteractable(interactable);

            rolesCategory.SetInteractable(interactable);
            PresetsPanelHandler.presetCategory.SetInteractable(interactable);
        }

        /// <summary>
        /// Turns off the first setting with this Id, then refreshes the role tile named by the
        /// refresh prefix the Id starts with. The Id must begin with such a prefix followed by a
        /// space, or First throws.
        /// </summary>
        public void TurnOff(string id)
        {
            if (allSettingsObjectHandlers.FindIndex(x => x.Id == id) != -1)
            {
                allSettingsObjectHandlers[allSettingsObjectHandlers.FindIndex(x => x.Id == id)].TurnOffByCode();
                allRoles.Find(x => x.RoleType == RoleTypeShart.FromString(SettingObjectHandler.TURN_OFF_RECOMMENDED_REFRESH.Where(prefix => id.StartsWith($"{prefix} ")).First())).CheckStandaloneManual(false);
            }
        }

        /// <summary>
        /// Reads the room's counts, where -1 means a count is disabled. It sets slider
        /// interactability and the gamepad slider offset, rebuilds the layout on the Room screen
        /// and runs the shared checks.
        /// </summary>
        public void CheckCustomConditions()
        {
            var g = RoomClient.CurrentRoom.GameSettings;
            var y = g.NumberOfCitizenTeamRoles;

            var x2 = g.NumberOfDucks;
            var y2 = g.NumberOfNeutrals;

            // BinaryContains looks up the whole comma-joined text, so only an exclusion stored in
            // exactly that form skips these updates.
            if (allGameModeHandlers[EGameMode.Host].ExcludedSettings.BinaryContains("NumberOfDucks, NumberOfNeutrals") == false)
            {
                numberOfDucksSlider.SetInteractable(x2 != -1);
            }
            if (allGameModeHandlers[EGameMode.Host].ExcludedSettings.BinaryContains("NumberOfCitizenTeamRoles, NumberOfNeutralTeamRoles") == false)
            {
                numberOfNeutralsSlider.SetInteractable(y2 != -1);
            }
            if (UIMenuHandler.Instance.GetCurrentScreen() is not UIMenuHandler.Screens.Social)
            {
                if (allGameModeHandlers[EGameMode.Host].ExcludedSettings.BinaryContains("NumberOfDucks, NumberOfNeutrals") == false)
                {
                    gamepadNavHelper.sliderOffset = (y2 != -1 ? -1 : 0);
                }
                if (allGameModeHandlers[EGameMode.Host].ExcludedSettings.BinaryContains("NumberOfCitizenTeamRoles, NumberOfNeutralTeamRoles") == false)
                {
                    // When both checks pass, this assignment replaces the one above. Citizen roles
                    // 2 and ducks 3 give -1 + -1 = -2, and citizen roles -1 with ducks 3 give 0 +
                    // -1 = -1.
                    gamepadNavHelper.sliderOffset = (y != -1 ? -1 : 0) + (x2 != -1 ? -1 : 0);
                }
                GamepadNavHelper.Reset();
            }

            if (UIMenuHandler.Instance.GetCurrentScreen() is UIMenuHandler.Screens.Room)
            {
                RebuildLayout(rolesContent.GetComponent<RectTransform>(),
                    gamepadNavHelper.GetComponent<RectTransform>(), manageTeamsContentPanel.GetComponent<RectTransform>(), topFilterBar.GetComponent<RectTransform>());
            }

            CheckSharedCustomConditions();
        }

        /// <summary>
        /// Only the loaded host, as Photon master client in a room with a player id, updates the
        /// shared auto flags.
        /// </summary>
        public void CheckSharedCustomConditions()
        {
            if (isLoaded == false || Me.IsHost() == false || RoomClient.CurrentRoom == null || RoomClient.CurrentRoom.MyRoomPlayerID == -1 || PhotonNetwork.IsMasterClient == false)
            {
                return;
            }

            // An Id with no handler counts as not turned off. Otherwise the test is whether its
            // last valid value is OFF.
            Func<string, bool> turnedOff = (id) =>
            {
                if (allSettingsObjectHandlers.FindIndex(x => x.Id == id) == -1)
                    return false;
                return allSettingsObjectHandlers[allSettingsObjectHandlers.FindIndex(x => x.Id == id)].lastValidSetting == SettingObjectHandler.CONSTANT_OFF_VALUE;
            };

            // onOrAuto is true when any of the four auto settings is not turned off. witchOn is
            // updated only when the current mode does not exclude AutoWitch.
            SettingObjectHandler.onOrAuto = turnedOff("AutoImpostor") == false || turnedOff("AutoJekyllAndHyde") == false || turnedOff("AutoAlien") == false || turnedOff("AutoJason") == false;
            if (!currentGameModeHandler.ExcludedSettings.Contains("AutoWitch"))
                SettingObjectHandler.witchOn = !turnedOff("AutoWitch");
        }

        /// <summary>
        /// The AutoKick toggle is interactable only while no other whitelisted setting's string
        /// value differs from its recommended constant's name. Each whitelisted setting needs a
        /// recommendedConstant.
        /// </summary>
        public void CheckAutoKickConditions()
        {
            foreach (var setting in allSettingsObjectHandlers)
            {
                if (setting.Id == "AutoKick")
                {
                    var toggle = setting.GetComponent<ToggleSettingObjectHandler>();
                    toggle.toggle.interactable = allSettingsObjectHandlers.ConvertAll(s =>
                    {
                        var active = SettingObjectHandler.WhiteListedSettings.Contains(s.Id) && s.GetValue<string>() != s.recommendedConstant.strName && setting.Id != s.Id;
                        return active;
                    }).Contains(true) == false;
                }
            }
        }

        /// <summary>
        /// Builds the proximity chat text: the cannot-change text, followed by a subscribed or
        /// unsubscribed note from Steam's subscription check for the chat app id, or the can-change
        /// text. %1% is replaced by a title.
        /// </summary>
        public void CheckProximityChatToggle()
        {
            string STR_ProximityChat(bool change) => change == false ?
                    Get.Setting.STR_ProximityChat_CannotChange + (SteamApps.IsSubscribedApp(RoomClient.Instance.ProximityChatAppID) ? Get.Setting.STR_ProximityChat_Subscribed : Get.Setting.STR_ProximityChat_Unsubscribed) :
                    Get.Setting.STR_ProximityChat_Can;
            // Both guarded blocks use the same test, so when it passes the role reveal toggle and
            // the proximity chat toggle are both locked before the early return.
            if (currentGameModeChanged && Get.Tutorial.STR_CriticalMissionFail == Get.Tutorial.STR_CriticalMissionFail)
            {
                roleRevealTranslation.word = STR_ProximityChat(false)
                   .Replace("%1%", Get.Setting.STR_RoleReveal_Title);
                roleRevealSetting.toggle.SetInteractable(false);
            }
            if (currentGameModeChanged && Get.Tutorial.STR_CriticalMissionFail == Get.Tutorial.STR_CriticalMissionFail)
            {
                proximityChatTranslation.word = STR_ProximityChat(false)
                   .Replace("%1%", Get.Setting.STR_ProximityChat_Title);
                proximityChatToggle.SetInteractable(false);
                return;
            }

            proximityChatTranslation.word = STR_ProximityChat(true)
               .Replace("%1%", Get.Setting.STR_ProximityChat_Title);
            proximityChatToggle.SetInteractable(true);
        }

        /// <summary>
        /// Locks the role reveal toggle with the cannot-change text when the guard passes.
        /// Otherwise the toggle is unlocked with the can-change text.
        /// </summary>
        public void CheckRoleRevealConditions()
        {
            if (currentGameModeChanged && Get.Tutorial.STR_CriticalMissionFail == Get.Tutorial.STR_CriticalMissionFail)
            {
                roleRevealTranslation.word = Get.Setting.STR_RoleReveal_CanNotChange
                   .Replace("%1%", Get.Setting.STR_RoleReveal_Title);
                roleRevealSetting.toggle.SetInteractable(false);
                return;
            }

            roleRevealTranslation.word = Get.Setting.STR_RoleReveal_Can
               .Replace("%1%", Get.Setting.STR_RoleReveal_Title);
            roleRevealSetting.toggle.SetInteractable(true);
        }

        /// <summary>
        /// Same lock-or-unlock rule as CheckRoleRevealConditions, applied to the opening statements
        /// toggle.
        /// </summary>
        public void CheckOpeningStatementsConditions()
        {
            if (currentGameModeChanged && Get.Tutorial.STR_CriticalMissionFail == Get.Tutorial.STR_CriticalMissionFail)
            {
                openingStatementsTranslation.word = Get.Setting.STR_OpeningStatements_CanNotChange
                   .Replace("%1%", Get.Setting.STR_OpeningStatements_Title);
                openingStatementsToggle.SetInteractable(false);
                return;
            }

            openingStatementsTranslation.word = Get.Setting.STR_OpeningStatements_Can
               .Replace("%1%", Get.Setting.STR_OpeningStatements_Title);
            openingStatementsToggle.SetInteractable(true);
        }

        /// <summary>
        /// Same lock-or-unlock rule, applied to the disable spectators toggle.
        /// </summary>
        public void CheckDisableSpectatorsConditions()
        {
            if (currentGameModeChanged && Get.Tutorial.STR_CriticalMissionFail == Get.Tutorial.STR_CriticalMissionFail)
            {
                disableSpectatorsTranslation.word = Get.Setting.STR_DisableSpectators_CanNotChange
                   .Replace("%1%", Get.Setting.STR_DisableSpectators_Title);
                disableSpectatorsToggle.SetInteractable(false);
                return;
            }

            disableSpectatorsTranslation.word = Get.Setting.STR_DisableSpectators_Can
               .Replace("%1%", Get.Setting.STR_DisableSpectators_Title);
            disableSpectatorsToggle.SetInteractable(true);
        }

        /// <summary>
        /// Same rule for the draft timer, which is a plain slider, so the interactable flag is set
        /// on the slider directly.
        /// </summary>
        public void CheckDraftTimerConditions()
        {
            if (currentGameModeChanged && Get.Tutorial.STR_CriticalMissionFail == Get.Tutorial.STR_CriticalMissionFail)
            {
                draftTimerSettingDescription.text = Get.Setting.STR_DraftTimer_CanNotChange
                   .Replace("%1%", Get.Setting.STR_DraftTimer_Title);
                draftTimerSetting.interactable = false;
                return;
            }

            draftTimerSettingDescription.text = Get.Setting.STR_DraftTimer_Can
               .Replace("%1%", Get.Setting.STR_DraftTimer_Title);
            draftTimerSetting.interactable = true;
        }

        /// <summary>
        /// Marks role tiles as punished when another role setting at its mode default collides with
        /// them. Nothing is done if the Host mode's settings dictionary is empty.
        /// </summary>
        public void CheckCollidingRoleConditions()
        {
            var gameSettings = updateSettings(EGameMode.Host);
            if (gameSettings.Count == 0)
            {
                return;
            }
            var settings = new BinarySet<RoleSetting>(GameModesData.ComparerByRole);

            foreach (var config in allRoles)
            {
                var roleSetting = new RoleSetting() {
                    Type = config.RoleType,
                    MinPlayersCap = (int) config.GetValue<float>("minPlayers"),
                    MaxPlayersCap = (int) config.GetValue<float>("maxPlayers"),
                    MinRP = (int) config.GetValue<float>("minRP"),
                    NumOfRolePointsNeeded = (int) config.GetValue<float>("numOfRolePointsNeeded")
                };
                // A tile whose last valid value is OFF gets a max cap of 0, which keeps it out of
                // the in-range test below.
                if (config.lastValidSetting == SettingObjectHandler.CONSTANT_OFF_VALUE)
                    roleSetting.MaxPlayersCap = 0;
                if (RoomClient.CurrentRoom != null && RoomClient.CurrentRoom.GameSettings.RoleSettings.Contains(roleSetting))
                    RoomClient.CurrentRoom.GameSettings.RoleSettings.Add(roleSetting);

                // Only role settings whose point count equals the current mode's default go into
                // the comparison set.
                if (roleSetting.NumOfRolePointsNeeded == GameSettings.GetRoleSettingDefault(roleSetting.Type, currentGameModeHandler.GameMode))
                {
                    settings.Add(new RoleSetting()
                    {
                        Type = roleSetting.Type,
                        MinPlayersCap = roleSetting.MinPlayersCap,
                        MaxPlayersCap = roleSetting.MaxPlayersCap,
                        MinRP = roleSetting.MinRP,
                        NumOfRolePointsNeeded = roleSetting.NumOfRolePointsNeeded
                    });
                }
            }

            // A setting collides with a tile of the same type, other than None, when it is in
            // range (min cap within MaxPlayers, both caps non-zero, points above 0) or its points
            // equal the tile's value.
            Func<RoleSquareSettingsHandler, RoleSetting, bool> colliding = (config, x) =>
            {
                bool inRange = x.MinPlayersCap <= gameSettings["MaxPlayers"] && x.MaxPlayersCap != 0 && x.MinPlayersCap != 0 && x.NumOfRolePointsNeeded > 0;

                bool optimal = x.NumOfRolePointsNeeded == config.value;

                return (x.Type == config.RoleType && (inRange || optimal) && x.Type != RoleType.None);
            };

            foreach (var role in allRoles)
            {
                role.punishedForSupportingMorePlayers = settings.Any(x => colliding(role, x));
            }
        }
        #endregion

        #region RoleSearching
        public TLCTeamsPanelHandler GetTLCTeamsContentPanel()
        {
            return manageTeamsContentPanel;
        }

        /// <summary>
        /// Updates the search field's look and queues a layout rebuild. The highlight and clear
        /// icon show only while the field is unfocused and holds text.
        /// </summary>
        public void FilterRolesBySearchInput(string input)
        {
            roleSearchInputHighlight.color = !roleSearchInput.isFocused && input.Length > 0 ? new Color32(0xB0, 0x9D, 0xFF, 0xFF) : Color.white;
            clearSearchIcon.enabled = !roleSearchInput.isFocused && input.Length > 0;

            RebuildLayout(rolesContent.GetComponent<RectTransform>(),
                gamepadNavHelper.GetComponent<RectTransform>(), manageTeamsContentPanel.GetComponent<RectTransform>(), topFilterBar.GetComponent<RectTransform>());
        }

        /// <summary>
        /// Empty input shows every tile. Otherwise a tile stays visible when its type name (empty
        /// tiles) or shown text starts with the trimmed, lowercased input. Whitespace-only input
        /// trims to "", and every name starts with "".
        /// </summary>
        private void FilterRolesBySearchInput(string input, ref List<RoleSquareSettingsHandler> roles)
        {
            if (input.Length == 0)
            {
                roles.ForEach(role => role.gameObject.SetActive(true));
                return;
            }
            input = input.Trim().ToLower();
            roles.ForEach(role => role.gameObject.SetActive((role.emptyRoleGO ? role.RoleType.ToString() : role.RoleSettingsTextShower.text).Trim().ToLower().StartsWith(input)));

            // Renamed tiles, whose label differs from the room's name, are shown again if either
            // their shown text or their room or enum name starts with the input. ConvertAll is
            // used only to run this on each tile.
            roles.Where(role => role.emptyRoleGO == false && role.OptionLabel.ToLower() != RoomClient.CurrentRoom?.CitizenSearcherHandler.RoleSettingsByType[role.RoleType].ToLower())
                .ToList().ConvertAll(role =>
                {
                    if (role.RoleSettingsTextShower.text.Length >= input.Length)
                    {
                        var oldText = (RoomClient.CurrentRoom?.CitizenSearcherHandler.RoleSettingsByType[role.RoleType] ?? role.RoleType.ToString()).ToLower();
                        if (oldText.Length >= input.Length)
                        {
                            role.gameObject.SetActive(role.RoleSettingsTextShower.text.ToLower().StartsWith(input) || oldText.StartsWith(input));
                        }
                    }
                    return role;
                });

            RebuildLayout(rolesContent.GetComponent<RectTransform>(),
                gamepadNavHelper.GetComponent<RectTransform>(), manageTeamsContentPanel.GetComponent<RectTransform>(), topFilterBar.GetComponent<RectTransform>());
        }

        /// <summary>
        /// Updates the sort label from the current sort's text. While searching, it remembers the
        /// tile with a hover indicator, filters, sorts and then gives that tile's toggler the
        /// selection again.
        /// </summary>
        public void SortRoles()
        {
            roleSortingHandler.displayHandler.text = $"{roleSortingHandler.strCollection[(int)roleSort]} {roleSortingHandler.clickableLabel.text}";

            // Searching is read from the highlight colour's alpha, which FilterRolesBySearchInput
            // sets.
            bool searching = roleSearchInputHighlight.color.a == 1;
            RoleSquareSettingsHandler selected = null;

            if (searching)
            {
                selected = FindObjectsOfType<RoleSquareSettingsHandler>(true).ToList().Find(x => x.TogglerHasHoverIndicator());
                FilterRolesBySearchInput(roleSearchInput.text, ref allRoles);
            }

            SortRoles(roleSort, ref allRoles);

            if (selected != null)
            {
                gamepadNavHelper.ResetLastSelected();
                EventSystem.current.SetSelectedGameObject(selected.GetComponent<RoleSquareSettingsHandler>().TogglerGameObject());
            }
        }

        /// <summary>
        /// Name and Difficulty first sort by name. Difficulty then sorts by difficulty, and Faction
        /// sorts by faction alone. The TLC panel then re-reads the sorted roles.
        /// </summary>
        private void SortRoles(ERoleSort sort, ref List<RoleSquareSettingsHandler> roles)
        {
            if ((int)sort >= 1)
            {
                roles.Sort(SortByRoleName);
            }
            if ((int)sort == 2)
            {
                roles.Sort(SortByDifficulty);
            }
            else if ((int)sort == 0)
            {
                roles.Sort(SortByFaction);
            }
            if (manageTeamsContentPanel is not null)
            {
                manageTeamsContentPanel.RefreshSortedRoles();
            }
        }

        private int SortByFaction(RoleSquareSettingsHandler x, RoleSquareSettingsHandler y)
        {
            var fx = GetFactionValue(x);
            var fy = GetFactionValue(y);
            return fx.CompareTo(fy);
        }

        /// <summary>
        /// None ranks 0, RussianRoulette 1, and every other role its faction value plus 2, so the
        /// two special tiles sort first. A faction with value 0 ranks 2.
        /// </summary>
        private int GetFactionValue(RoleSquareSettingsHandler x)
        {
            return x.RoleType switch
            {
                var roleType when roleType == RoleType.None => 0,
                var roleType when roleType == RoleType.RussianRoulette => 1,
                _ => (int)x.RoleType.GetFaction() + 2
            };
        }

        /// <summary>
        /// Compares room display names, or enum names outside a room, with culture-sensitive string
        /// comparison. In a room both types must be in the name table.
        /// </summary>
        public static int SortByRoleName(RoleSquareSettingsHandler x, RoleSquareSettingsHandler y) => 
            (RoomClient.CurrentRoom?.CitizenSearcherHandler.RoleSettingsByType[x.RoleType] ?? x.RoleType.ToString()).CompareTo(
                RoomClient.CurrentRoom?.CitizenSearcherHandler.RoleSettingsByType[y.RoleType] ?? y.RoleType.ToString());

        /// <summary>
        /// Descending by min RP, then by traitor, then by always-win, then ascending by name. With
        /// x at MinRP 2 and y at 5, y.CompareTo(x) is positive, so x sorts after y.
        /// </summary>
        public static int SortByDifficulty(RoleSquareSettingsHandler x, RoleSquareSettingsHandler y)
        {
            GetX(x, out var xMinRP, out var xTraitor, out var xAlwaysWin);
            GetX(y, out var yMinRP, out var yTraitor, out var yAlwaysWin);

            return yMinRP == xMinRP
                ? yTraitor == xTraitor ? yAlwaysWin == xAlwaysWin ? SortByRoleName(x, y) : yAlwaysWin.CompareTo(xAlwaysWin) : yTraitor.CompareTo(xTraitor)
                : yMinRP.CompareTo(xMinRP);
        }

        /// <summary>
        /// Empties the search field text.
        /// </summary>
        public void ClearRoleFilter()
        {
            roleSearchInput.text = "";
        }
        #endregion

        #region Gamepad
        /// <summary>
        /// Turns the gamepad helper off, makes sure its grid layout is on and schedules the tab's
        /// navigation setup. That setup is a coroutine, so it finishes frames after the helper is
        /// re-enabled here.
        /// </summary>
        private void SetGamepadNavigation()
        {
            Utils.Log("[Settings/Nav] Refreshing settings navigation due to state change.", Utils.LogTarget.Console);

            gamepadNavHelper.enabled = false;

            if (gamepadNavHelper.GetComponent<GridLayoutGroup>().enabled == false)
            {
                gamepadNavHelper.GetComponent<GridLayoutGroup>().enabled = true;
            }

            SetupNavigationForCurrentTab();

            gamepadNavHelper.enabled = true;
        }

        /// <summary>
        /// Takes the gamepad helper off the settings grid. The grid layout is turned off and its
        /// scale reset, the nested helpers are reset and the layout spacings are zeroed.
        /// rolesGroup.settings needs at least four entries.
        /// </summary>
        private void RemoveGamepadNavigation()
        {
            gamepadNavHelper.enabled = false;

            if (gamepadNavHelper.GetComponent<GridLayoutGroup>().enabled == true)
            {
                gamepadNavHelper.ResetNavigations();
                gamepadNavHelper.GetComponent<GridLayoutGroup>().enabled = false;
                gamepadNavHelper.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }

            allGameModeHandlers[EGameMode.Host].GamepadNavHelper.ResetNavigations();
            rolesGroup.settings[0].transform.parent.GetComponent<VerticalLayoutGroup>().spacing = 0;
            rolesGroup.settings[2].transform.parent.GetComponent<VerticalLayoutGroup>().spacing = 0;
            rolesGroup.settings[3].transform.parent.GetComponent<VerticalLayoutGroup>().spacing = 0;
            topFilterBar.GetComponentInChildren<GamepadNavHelper>().transform.GetChild(1).GetComponentInChildren<GamepadNavHelper>().ResetNavigations();
            manageTeamsContentPanel.GetGamepadNavHolder().transform.GetChild(0).GetComponent<VerticalLayoutGroup>().spacing = 0;

            gamepadNavHelper.enabled = true;
        }

        /// <summary>
        /// Skipped while currentTab is -1, which marks a retry in progress.
        /// </summary>
        public void SetupNavigationForCurrentTab(bool resetIndex = true)
        {
            if (currentTab != -1)
            {
                StartCoroutine(C_SetupNavigationForCurrentTab(resetIndex));
            }
        }

        /// <summary>
        /// Waits a frame so activations settle. It then strips old grid elements from the roles
        /// list, auto-links the Host "Box" children and builds the general navigation. If no
        /// default navigations exist two frames later, it blocks further calls, waits two more
        /// frames and runs itself again.
        /// </summary>
        IEnumerator C_SetupNavigationForCurrentTab(bool resetIndex = true)
        {
            yield return null;

            foreach (Transform child in rolesScroll.content)
            {
                if (child.GetComponent<GamepadNavigationGridElement>())
                {
                    child.GetComponent<GamepadNavigationGridElement>().Destroy();
                }
            }

            // The extras for the current tab are placed ahead of the settings in the navigation
            // order.
            var extra = extraObjects[currentTab];

            foreach (Transform child in allGameModeHandlers[EGameMode.Host].GamepadNavHelper.transform.parent)
            {
                if (child.name.Contains("Box"))
                {
                    child.GetComponent<GamepadNavigationGridElement>().Auto();
                }
            }
            SetupGeneralNav(rolesContent, extra.extras, rolesScroll);

            yield return null;
            yield return null;
            // The retry has no attempt limit. It repeats while the navigation list stays empty.
            if (gamepadNavHelper.defaultNavigations.Count == 0)
            {
                gamepadNavHelper.index = 0;
                var tab = currentTab;
                currentTab = -1;

                yield return null;
                yield return null;

                Utils.Log($"[Settings/Nav] Could not setup gamepad settings navigation. Trying again...", Utils.LogTarget.Unity);

                currentTab = tab;
                yield return StartCoroutine(C_SetupNavigationForCurrentTab());
            }
            else if (resetIndex)
            {
                gamepadNavHelper.index = 0;
            }
        }

        /// <summary>
        /// Builds navigation over the game mode list. The title row is hidden unless the hosting
        /// tutorial runs, and inactive children are scaled to zero, which SetupGeneralNav later
        /// reads as a cue to drop them.
        /// </summary>
        private void SetupGameModesNav(Transform content)
        {
            gamepadNavHelper.transform.parent.GetComponent<RectTransform>().SetAsFirstSibling();
            gamepadNavHelper.defaultNavigations = new List<GameObject>(gameModesNav);
            gamepadNavHelper.ResetIndex(2);
            gamepadNavHelper.scrollRect = gameModesScroll;
            gamepadNavHelper.loopFromTop = true;
            gamepadNavHelper.useGridAlgo = false;
            foreach (Transform child in content)
            {
                if (child.name == "GamemodeTitle" && TutorialHandler.Instance.IsHostingHowToTutorial() != true)
                {
                    child.gameObject.SetActive(false);
                    continue;
                }

                child.localScale = Vector3.one;
                var navigation = child.gameObject.AddComponent<GamepadNavigationHelper>();
                navigation.parent = gamepadNavHelper;
                var _gridElement = child.gameObject.AddComponent<GamepadNavigationGridElement>();
                if (child.gameObject.activeInHierarchy == true)
                    _gridElement.Auto();
                if (child.gameObject.activeInHierarchy == false)
                {
                    child.localScale = Vector3.zero;
                }
            }
        }

        private void SetupGeneralNav(Transform content, Transform[] extras, ScrollRect scrollRect, int numOfIgnoredRows = 0)
        {
            /// Move gamepadNavHelper to the top sibling of its parent.
            gamepadNavHelper.transform.parent.GetComponent<RectTransform>().SetAsFirstSibling();
            // The navigation order is the Host helper's defaults, then the extras, then the active
            // settings of each SettingGroupHandler child.
            gamepadNavHelper.defaultNavigations = allGameModeHandlers[EGameMode.Host].GamepadNavHelper.defaultNavigations.Concat(extras.Select(e => e.gameObject))
                .Concat(content.Children().Where(s => s.GetComponent<SettingGroupHandler>() != null)
                    .SelectMany(sh => sh.GetComponent<SettingGroupHandler>().settings.FindAll(s => s.gameObject.activeSelf)).Select(s => s.gameObject)).ToList();
            // Zero-scale objects and settings in grid 71 are removed from navigation and marked
            // ignored. Each is linked with the first GamepadNavigationHelper found on it or its
            // children.
            foreach(var go in gamepadNavHelper.defaultNavigations.ToList().Where(go => go.transform.localScale.magnitude == 0f || go.GetComponent<SettingObjectHandler>()?.gridId == 71))
            {
                gamepadNavHelper.defaultNavigations.Remove(go);
                var navigationHelper = go.AddComponent<GamepadNavigationHelper>();
                navigationHelper.ignored = true;
                foreach (var goGNH in go.GetComponentsInChildren<GamepadNavigationHelper>())
                {
                    navigationHelper.parent = goGNH;
                    goGNH.parent = navigationHelper;
                    break;
                }
            }

            gamepadNavHelper.loopFromTop = false;
            // The index skips the ignored rows and the extras.
            gamepadNavHelper.ResetIndex(numOfIgnoredRows + extras.Length);
            gamepadNavHelper.scrollRect = scrollRect;
            gamepadNavHelper.useGridAlgo = true;

            foreach (Transform child in extras)
            {
                child.gameObject.AddComponent<GamepadNavigationHelper>().parent = gamepadNavHelper;
                child.gameObject.AddComponent<GamepadNavigationGridElement>().Auto();
            }

            // Rebuilds the roles content before each group sets up its navigation.
            RebuildLayout(rolesContent.GetComponent<RectTransform>());
            foreach (Transform child in content)
            {
                if (child.GetComponent<SettingGroupHandler>())
                {
                    child.GetComponent<SettingGroupHandler>().SetupNavigation();
                }
            }

            // Outside a room the role navigation uses Master mode.
            SetupRoleNav(RoomClient.CurrentRoom?.GameSettings.CurrentGameMode ?? EGameMode.Master);

            GetComponentInChildren<NewSMM>().SetupNavigation();

            var rolesAndPresetsNav = rolesGroup.GetComponent<GamepadNavigationHelper>();
            var allGamemodesNav1 = allGameModeHandlers[EGameMode.Host];
            var allGamemodesNav2 = allGamemodesNav1.GetComponent<GamepadNavigationHelper>();
            rolesAndPresetsNav.parent = gamepadNavHelper;
            // The other modes' non-ignored navigations are appended to the Host list. Except then
            // removes their ignored ones and also drops duplicates.
            foreach (var gmh in allGameModeHandlers.Where(kvp => kvp.Key != EGameMode.Host).Select(kvp => kvp.Value))
            {
                var gmhNav1 = gmh.GamepadNavHelper;
                gmh.GetComponent<GamepadNavigationHelper>().parent = allGamemodesNav2;
                allGamemodesNav1.defaultNavigations = allGamemodesNav1.defaultNavigations.Concat(gmhNav1.defaultNavigations.Where(go => go.GetComponent<GamepadNavigationHelper>() != null &&
                    go.GetComponent<GamepadNavigationHelper>().ignored == false))
                    .Except(gmhNav1.defaultNavigations.Where(go => go.GetComponent<GamepadNavigationHelper>() != null &&
                        go.GetComponent<GamepadNavigationHelper>().ignored == true)).ToList();
            }

            allGamemodesNav2.parent = gamepadNavHelper;
            var topFilterBarNav = topFilterBar.GetComponentInChildren<GamepadNavHelper>();
            rolesAndPresetsNav.scrollRect = rolesScroll;
            topFilterBarNav.parent = gamepadNavHelper;

            // Each scroll context is inserted right after the previous one, starting after the
            // roles nav. With the roles nav at 2 they land at 3, 4, 5 and 6, and the flag ends
            // false after the banned-roles scroll.
            if (resetDefaultNavigation)
            {
                var defaultNavigation = defaultNavigationObjects
                    .Except(allGamemodesNav1.defaultNavigations.Where(go => go.GetComponent<GamepadNavigationHelper>() != null &&
                        go.GetComponent<GamepadNavigationHelper>().ignored == true)).ToList();
                var rolesAndPresetsNavDefaultNavigations = gamepadNavHelper.defaultNavigations
                    .Except(gamepadNavHelper.defaultNavigations.Where(go => !go.activeInHierarchy)).ToList();
                rearrangeDefaultNavigation = true;
                var i1 = defaultNavigation.IndexOf(allGamemodesNav1.gameObject);
                var i2 = rolesAndPresetsNavDefaultNavigations.IndexOf(rolesAndPresetsNav.gameObject);
                foreach (var gmGO in allGamemodesNav1.defaultNavigations)
                {
                    defaultNavigation.Insert(i1++, gmGO);
                }
                foreach (var context in new[] { rolesScroll, topFilterBarNav.GetComponentInChildren<ScrollRect>(), manageTeamsScroll, bannedRolesScroll })
                {
                    var gnh = context.GetComponent<GamepadNavigationHelper>();
                    rolesAndPresetsNavDefaultNavigations.Insert(++i2, gnh.gameObject);
                    if (context == bannedRolesScroll)
                        rearrangeDefaultNavigation = false;
                }
                gamepadNavHelper.defaultNavigations = rolesAndPresetsNavDefaultNavigations;
            }

            // Settings inside role squares get a helper under the roles nav. Left points to
            // settings[0], and right points to either the child found under settings[1] or
            // settings[3], depending on sibling order.
            foreach (var _setting in allSettingsObjectHandlers)
            {
                var setting = _setting.transform.parent.GetComponent<RoleSquareSettingsHandler>();
                if (setting)
                {
                    var index = rolesAndPresetsNav.settings[1].transform.GetSiblingIndex();
                    var sh = rolesAndPresetsNav.settings[1].FindChildWithComponent<SettingObjectHandler>(1);
                    var navigationHelper = setting.gameObject.GetComponent<GamepadNavigationHelper>();
                    if (navigationHelper == null) navigationHelper = setting.gameObject.AddComponent<GamepadNavigationHelper>();
                    navigationHelper.parent = rolesAndPresetsNav;
                    navigationHelper.lr = new List<KeyValuePair<float, GameObject>>() {
                        new KeyValuePair<float, GameObject>(0, rolesAndPresetsNav.settings[0]),
                        new KeyValuePair<float, GameObject>(0, rolesAndPresetsNav.transform.GetSiblingIndex() > index ? sh : rolesAndPresetsNav.settings[3])
                    };
                    var gnge = setting.gameObject.GetComponent<GamepadNavigationGridElement>();
                    if (gnge == null) gnge = setting.gameObject.AddComponent<GamepadNavigationGridElement>();
                    gnge.Auto();
                    continue;
                }
            }
        }

        /// <summary>
        /// Returns the gamepad grid element for a setting row based on its component type, adding
        /// one where needed, or null for rows that take no element.
        /// </summary>
        private GamepadNavigationGridElement GetGridElementFromSetting(Transform child)
        {
            if (child.name == "RectField")
            {
                return null;
            }

            if (child.GetComponent<CategoryHandler>())
            {
                return null;
            }
            else if (child.GetComponent<ToggleSettingObjectHandler>())
            {
                var _setting = child.GetComponent<ToggleSettingObjectHandler>();
                // allowBannedRoles rows get no element, autoKick rows get one on the whole row,
                // and other toggles get one on the toggle with Down pointing back to the row.
                if (_setting.Id == "allowBannedRoles")
                {
                    return null;
                }
                if (_setting.Id == "autoKick")
                {
                    var _gridElement = _setting.gameObject.AddComponent<GamepadNavigationGridElement>();
                    _gridElement.Auto();
                    return _gridElement;
                }
                var setting = _setting.toggle;
                // Turning the toggle off and on runs its OnDisable and OnEnable before the element
                // is added.
                setting.gameObject.SetActive(false);
                setting.gameObject.SetActive(true);
                var gridElement = setting.gameObject.AddComponent<GamepadNavigationGridElement>();
                gridElement.down = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, _setting.gameObject) };

                return gridElement;
            }
            else if (child.GetComponent<ScrollSettingObjectHandler>())
            {
                var setting = child.GetComponent<ScrollSettingObjectHandler>().scrollRect;
                var gridElement = setting.gameObject.AddComponent<GamepadNavigationGridElement>();
                // Up and Down both lead to the row's first child.
                gridElement.up = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, child.GetChild(0).gameObject) };
                gridElement.down = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, child.GetChild(0).gameObject) };

                return gridElement;
            }
            else if (child.GetComponent<CycleSettingHandler>())
            {
                var setting = child.GetComponent<CycleSettingHandler>();
                // Cycle settings reuse their first data element, which takes the setting's default
                // input.
                setting.data[0].gridElement.defaultInput = setting.defaultInput;
                return setting.data[0].gridElement;
            }
            else if (child.GetComponent<CounterSliderSettingValueHandler>())
            {
                var setting = child.GetComponent<CounterSliderSettingValueHandler>().scrollInput;
                // The element already on the scroll input is reused, so this can return null when
                // there is none.
                var gridElement = setting.GetComponent<GamepadNavigationGridElement>();
                if (gridElement != null)
                {
                    gridElement.up = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, child.GetChild(0).gameObject) };
                    gridElement.down = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, child.GetChild(0).gameObject) };
                }

                return gridElement;
            }
            else if (child.GetComponent<SliderSettingValueHandler>())
            {
                var setting = child.GetComponent<SliderSettingValueHandler>().slider;
                var gridElement = setting.gameObject.AddComponent<GamepadNavigationGridElement>();
                gridElement.down = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, child.GetChild(0).gameObject) };

                return gridElement;
            }
            else if (child.GetComponent<RoleSquareSettingsHandler>())
            {
                var setting = child.GetComponent<RoleSquareSettingsHandler>();
                var trigger = setting.infoButton.GetComponent<CustomButtonTrigger>();
                // Filled role tiles navigate to the info button's clickable, and empty tiles
                // navigate to the info trigger. The tooltip gets gamepad delegates either way.
                var button = setting.emptyRoleGO == false ? child.GetComponentInChildren<RolePicButtonsController>().infoButtonClickable : trigger;
                var gridElement = button.gameObject.AddComponent<GamepadNavigationGridElement>();
                var infoTT = button.gameObject.GetComponent<TooltipHandler>();
                infoTT.AddGamepadNavDelegates(gridElement.gamepadNavigationHelper);
                // On filled tiles the second button reveals and closes, and the tooltip callback
                // resets the buttons.
                if (button != trigger)
                {
                    gridElement.onButtonTwoPress.AddListener(child.GetComponentInChildren<RolePicButtonsController>().RevealAndCloseNo);
                    infoTT.AddCallback(() => child.GetComponentInChildren<RolePicButtonsController>().DoAutomaticReset(), new bool[] { false, false }, true);
                }
                else
                {
                    gridElement.down = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, child.GetChild(0).gameObject) };
                }
                return gridElement;
            }
            else if ((child.name == "StarToggle" || child.name == "BannedToggle")
                && (child.GetComponent<Toggle>() != null && child.GetComponent<Toggle>().transition == Selectable.Transition.None))
            {
                var setting = child.GetComponent<Toggle>();

                // An Image is added when the toggle has none.
                if (child.GetComponent<Image>() == null)
                    child.gameObject.AddComponent<Image>().SetImageKeepAlpha(transparentColor);

                var gridElement = setting.gameObject.AddComponent<GamepadNavigationGridElement>();
                // Up and Down both lead to the first child of the enclosing RolePicController.
                gridElement.up = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, child.GetComponentInParent<RolePicController>().transform.GetChild(0).gameObject) };
                gridElement.down = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(0, child.GetComponentInParent<RolePicController>().transform.GetChild(0).gameObject) };

                return gridElement;
            }
            else if (child.GetComponent<PresetPanelHandler>())
            {
                // Preset panels get their own helper, scrolling the preset list, and their first
                // iteration points at that helper.
                var navigation = child.gameObject.AddComponent<GamepadNavigationHelper>();
                navigation.scrollRect = child.GetComponent<PresetPanelHandler>().scrollRect;
                navigation.parent = gamepadNavHelper;
                SetupPresetNav();
                child.GetComponent<PresetPanelHandler>().SetCurrentPresetNav(1);
                child.GetComponentInChildren<GamepadNavHelper>().ResetIndex(0);
                var gnge = child.gameObject.AddComponent<GamepadNavigationGridElement>();

                var navigation2 = child.GetComponentInChildren<GamepadNavigationHelper>();
                navigation2.firstIterate = navigation;
                navigation.firstIterate = navigation;
                gnge.SetupAsPlus();

                return gnge;
            }
            else if (child.GetComponent<CustomButtonTrigger>())
            {
                var gridElement = child.gameObject.AddComponent<GamepadNavigationGridElement>();
                gridElement.Auto();

                return gridElement;
            }
            else
            {
                var child2 = child.GetComponent<SeriativeSettingObjectHandler>();
                GamepadNavigationGridElement gridElement = null;

                // Input rows get an element on the input field after an off/on cycle, with Down
                // leading back to the row. Toggle-style rows move themselves and their buttons to
                // layer 0.
                if (child2 is InputSettingObjectHandler or RawInputSettingObjectHandler)
                {
                    var setting2 = child2.GetComponent<SeriativeSettingObjectHandler>();
                    setting2.input.gameObject.SetActive(false);
                    setting2.input.gameObject.SetActive(true);
                    gridElement = setting2.input.gameObject.AddComponent<GamepadNavigationGridElement>();
                    gridElement.down = new List<KeyValuePair<float, GameObject>>() { new KeyValuePair<float, GameObject>(1f, child2.gameObject) };
                }
                else if (child2 is ToggleStylesSettingObject)
                {
                    var trigger = child2.GetComponent<ToggleStylesSettingObject>();
                    gridElement = trigger.gameObject.AddComponent<GamepadNavigationGridElement>();
                    child2.gameObject.layer = 0;
                    child2.GetComponentsInChildren<Button>().ToList().ConvertAll(x => x.gameObject.layer = 0);
                }

                return gridElement;
            }
        }

        /// <summary>
        /// Builds navigation on the Room screen and removes it elsewhere.
        /// </summary>
        public void RefreshSettingsNavigation()
        {
            if (UIMenuHandler.Instance.GetCurrentScreen() == UIMenuHandler.Screens.Room)
            {
                SetGamepadNavigation();
            }
            else
            {
                RemoveGamepadNavigation();
            }
        }

        /// <summary>
        /// Turning navigation off disables the helper again after RemoveGamepadNavigation
        /// re-enables it, disables the Host "Box" elements and applies settings. Turning it on
        /// rebuilds navigation and fixes up the enable-only or disable-only holder.
        /// </summary>
        public void SetNavigationActive(bool active)
        {
            if (active == false)
            {
                RemoveGamepadNavigation();

                gamepadNavHelper.enabled = false;
                foreach (Transform child in allGameModeHandlers[EGameMode.Host].GamepadNavHelper.transform.parent)
                {
                    if (child.name.Contains("Box"))
                    {
                        child.GetComponent<GamepadNavigationGridElement>().enabled = false;
                    }
                }

                ApplySettings();
            }
            else
            {
                RefreshSettingsNavigation();

                var child = gamepadNavHelper.transform.GetChild(0);
                // An enable-only holder with children is shown, and its toggle flag is set only
                // when it is empty. A disable-only holder is shown only when empty.
                if (child.name == "GamepadEnableOnly" || child.name == "GamepadDisableOnly")
                {
                    var gamepadNavHelper1 = child.gameObject;
                    if (child.name == "GamepadEnableOnly")
                    {
                        gamepadNavHelper1.GetComponent<GamepadNavHelper>().enableOnly.toggle = gamepadNavHelper1.transform.childCount == 0;
                        gamepadNavHelper1.SetActive(gamepadNavHelper1.transform.childCount > 0);
                    }
                    else
                    {
                        gamepadNavHelper1.SetActive(gamepadNavHelper1.transform.childCount == 0);
                        gamepadNavHelper1.GetComponent<GamepadNavHelper>().disableOnly.toggle = gamepadNavHelper1.transform.childCount > 0;
                    }
                }
                // With nothing selected, the first default navigation becomes lastSelected, so
                // that list must not be empty.
                if (EventSystem.current.currentSelectedGameObject == null)
                {
                    gamepadNavHelper.lastSelected = gamepadNavHelper.defaultNavigations[0];
                }

                foreach (Transform child2 in allGameModeHandlers[EGameMode.Host].GamepadNavHelper.transform.parent)
                {
                    if (child2.name.Contains("Box"))
                    {
                        child2.GetComponent<GamepadNavigationGridElement>().enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Controller UIs are shown only when requested and the player uses the controller UI.
        /// </summary>
        public void SetControllerUIsActive(bool active)
        {
            foreach (var _object in controllerUIs)
            {
                _object.SetActive(active && PlayerDataManager.PlayerData.IsControllerUI);
            }

            RefreshSettingsNavigation();
        }
        #endregion

        /// <summary>
        /// True when the current mode is in the list. An empty list gives false.
        /// </summary>
        public bool IsMode(params EGameMode[] modes) => Array.Exists(modes, m => m == currentGameModeHandler.GameMode);

        /// <summary>
        /// True when the current mode is in none of them. An empty list gives true.
        /// </summary>
        public bool IsNotMode(params EGameMode[] modes) => Array.TrueForAll(modes, m => m != currentGameModeHandler.GameMode);

        /// <summary>
        /// Builds the info button for a game mode, or returns null with gamemodeFound false when no
        /// handler is registered. The name comes from ForcedMolasses.
        /// </summary>
        public GameModesData.ModeBubble GetGameModeMenuInfo(EGameMode gameMode, out bool gamemodeFound)
        {
            allGameModeHandlers.TryGetValue(gameMode, out var x);
            var modeName = GameModesData.Instance.ForcedMolasses switch
            {
                true => x?.Forced13ModeName,
                _ => x?.SupernovaModeName
            };
            
            if (x == null)
            {
                gamemodeFound = false;
                return null;
            }

            gamemodeFound = true;
            
            // The category text shows STR_RoleCategories[4] when the mode has no category
            // navigations. Otherwise it lists category titles, bolding those chosen for the
            // current mode.
            var data = GameModeHandler.InstantiateGamemodeInfoButton(
                modeName,
                (Texture2D) x.data.title.texture, (Texture2D) x.data.backdrop.texture, x.data.description.text,
                x.GamepadNavHelper.defaultNavigations.Count(g => g.GetComponent<CategoryHandler>() != null) == 0
                    ? $"<pos=50%>{Get.Setting.STR_RoleCategories[4]}"
                    : $"{Get.Setting.STR_Category_Title}{Environment.NewLine}" +
                        x.GamepadNavHelper.defaultNavigations.Where(g => g.GetComponent<CategoryHandler>() != null)
                        .Aggregate("", (a, c) => a + (c.GetComponent<CategoryHandler>().htpCategoryOptions[currentGameModeHandler.GameMode] != null && c.GetComponent<CategoryHandler>().htpCategoryOptions[currentGameModeHandler.GameMode].chosen ? "<b>" + c.GetComponent<CategoryHandler>().categoryTitle.text + "</b>" : c.GetComponent<CategoryHandler>().categoryTitle.text) + Environment.NewLine).TrimEnd('\n'),
                $"{(gameMode == EGameMode.Host ? Get.Setting.STR_AllCategories_Title : x.RoleCategory[0].Title)}{Environment.NewLine}" +
                x.GamepadNavHelper.defaultNavigations.Select(g => g.GetComponentInChildren<TMP_Text>()).Aggregate("", (a, c) => a + (c != null && (c.text.StartsWith("<color=\"red\">") || c.text.StartsWith("<color=\"orange\">") || c.text.StartsWith("<color=\"yellow\">")) ? (string.Equals(c.transform.parent.name, "Action Field", StringComparison.CurrentCultureIgnoreCase) || c.gameObject.name == "Indicator" || c.gameObject.name == "Role Text") && c.text.TrimStart('<')[0] <= '\x7f' && !c.text.Contains("<style=\"ignore\">") ? "- " + c.text + Environment.NewLine : "" : ""))
            );

            return data;
        }

        /// <summary>
        /// Cancels any pending rebuild, so only the latest request runs. Calling with A and then B
        /// in the same frame rebuilds only B's rects.
        /// </summary>
        private void RebuildLayout(params RectTransform[] rects)
        {
            if (RebuildLayoutCoroutine != null)
                StopCoroutine(RebuildLayoutCoroutine);

            RebuildLayoutCoroutine = StartCoroutine(C_RebuildLayout(rects));
        }

        /// <summary>
        /// Does nothing when no rebuild is pending.
        /// </summary>
        private void StopRebuildLayout()
        {
            if (RebuildLayoutCoroutine == null)
                return;

            StopCoroutine(RebuildLayoutCoroutine);

            RebuildLayoutCoroutine = null;
        }

        /// <summary>
        /// Waits three frames so newly activated content has sizes. GetComponentInChildren checks
        /// the object itself first, so each passed rect is the one rebuilt.
        /// </summary>
        IEnumerator C_RebuildLayout(params RectTransform[] rects)
        {
            yield return null;
            yield return null;
            yield return null;

            foreach (var rect in rects)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(rect.GetComponentInChildren<RectTransform>());
            }

            yield break;
        }
    }
}
