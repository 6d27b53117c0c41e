/*
 * Builds and drives the help panel. Initialize must run once before anything else;
 * OpenPanelFromRoleIcon calls it if needed. It creates a role square for each RoleType under the
 * classic parent or a gamemode group, sorts draft-ban squares into three draft groups, and adds
 * role tab buttons and map feature squares. After that, UpdateGamemode, UpdatePlayersNumber and
 * UpdateDraftRoles read the current G.Sett values to show, hide, reparent or recount those
 * squares. OpenPanel and ClosePanel raise the open and close events, switch the animator and the
 * per-frame layout rebuild in Update, and start or stop gamepad navigation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utilities;

namespace Handlers.SettingsHandler;

public partial class HelpPanelHandler : MonoBehaviour
{
    /// <summary>
    /// The integer values (Info 0 through Teams 5) are used directly as indexes into containers and
    /// buttons, so reordering members changes which container each tab opens.
    /// </summary>
    [Serializable]
    public enum EHelpPanelButton
    {
        Info,
        Roles,
        Sabotages,
        Mechanics,
        Score,
        Teams
    }

    private static string SCROLL_VIEW_TITLE_TEXT_EMPTY;

    /// <summary>
    /// Role types skipped in every RoleType enumeration below. SortDraftRoleBans also destroys any
    /// draft-ban square whose type is in this list.
    /// </summary>
    private static readonly RoleType[] ForbiddenRoles =
    {
        RoleType.FreezeGooseDraftBan, RoleType.SheriffDraftBan, RoleType.GooseDraftBan,
        RoleType.MolterGooseDraftBan, RoleType.DrawGooseDraftBan, RoleType.LockGooseDraftBan,
        RoleType.NGuesserDraftBan, RoleType.MechanicDraftBan, RoleType.DuckDraftBan,
        RoleType.MedicDraftBan, RoleType.HaunterDraftBan, RoleType.JugglerDraftBan,
        RoleType.NeutralDraftBan, RoleType.InformantDraftBan, RoleType.RemoveRolesDraftBan,
        RoleType.ImpostorDraftBan
    };

    /// <summary>
    /// AddRoleSettings attaches the key named here to the role's help value. A special duck with no
    /// entry logs a warning and gets no key.
    /// </summary>
    [NonSerialized] public static readonly Dictionary<RoleType, string> SpecialKeys = new()
    {
        { RoleType.DuckPlus, "activation" },
        { RoleType.IdentityThief, "idTheftKey" },
        { RoleType.Mouse, "miceKey" },
        { RoleType.Snail, "control" },
        { RoleType.Falcon, "jump" }
    };

    [NonSerialized] public static readonly List<string> TOTExpansionRemoveKeys = new() { "sprint", "useCosmeticAbility", "toggleMute", "compoundFlush" };

    /// <summary>
    /// The event has explicit accessors backed by a private delegate, so only this class can raise
    /// it; OpenPanel does so.
    /// </summary>
    public event Action OnHelpPanelOpened
    {
        add => onHelpPanelOpened += value;
        remove => onHelpPanelOpened -= value;
    }

    /// <summary>
    /// Raised by ClosePanel. Because OpenPanel calls ClosePanel first, subscribers see a close
    /// before every open.
    /// </summary>
    public event Action OnHelpPanelClosed
    {
        add => onHelpPanelClosed += value;
        remove => onHelpPanelClosed -= value;
    }

    /// <summary>
    /// Looked up by mode with List.Find throughout. UpdatePlayersNumber needs entries for Normal,
    /// Chaos and Revival to be present.
    /// </summary>
    [Separator("Data", true)] [SerializeField]
    public List<HelpValueGamemodeHandler> gamemodesRoles;

    [SerializeField] private RoleIconData roleIconData;

    private List<HelpValueHandler> nonGamemodeRoles = new();

    /// <summary>
    /// Filled by SortDraftRoleBans and keyed by role type. Each value is one draft square that
    /// UpdateDraftRoles and the Hide methods move between the three draft groups.
    /// </summary>
    private Dictionary<RoleType, DraftBanRoleHandler> draftBanRoles = new();

    [Separator("References", true)] [SerializeField]
    private Animator panelAnimator;

    [Separator("Prefabs", true)] [SerializeField]
    private Transform roleParent;

    [SerializeField] private RoleSquareHandler classicRolePrefab;
    [SerializeField] private RoleSquareHandler gamemodeRolePrefab;
    [SerializeField] private DraftBanRoleHandler draftBanRolePrefab;
    [SerializeField] private GameObject randomRolePrefab;

    [Separator("Gamemodes UI", true)] [SerializeField]
    private RectTransform gamemodesObj;

    /// <summary>
    /// Points at the most recently created Falcon square. InitRoles runs after AddRoleSettings, so
    /// it ends on the copy in draftUnavailableRoles.
    /// </summary>
    private GameObject falconRole;
    public RoleDescriptionBoxHandler roleDesc;

    [SerializeField] private TextMeshProUGUI neutralDucksCount;
    /// <summary>
    /// Last player count given to UpdatePlayersNumber, replayed by OpenPanelFromRoleIcon so the
    /// chances match the current lobby.
    /// </summary>
    private int cachedPlayersNumber;

    /// <summary>
    /// While true and the help panel is shown, Update rebuilds every scroll layout each frame.
    /// OpenPanel sets it and ClosePanel clears it.
    /// </summary>
    private bool refreshRects;

    [Separator("TLC", true)] public TLCTeamsPanelHandler tlcTeamPanel;
    public TLCScoringPanelHandler tlcPanel;

    [Separator("Draft", true)] [SerializeField]
    private RectTransform draftObj;

    [SerializeField] private TMP_Text draftAvailableRolesText;
    [SerializeField] private Transform draftAvailableRoles;

    [SerializeField] private TMP_Text draftUnavailableRolesText;
    [SerializeField] private Transform draftUnavailableRoles;

    [SerializeField] private TMP_Text draftAllAvailableRolesText;
    [SerializeField] private Transform draftAllAvailableRoles;

    RandomRoleHandler randomRoleHandler;

    /// <summary>
    /// The goose and random-role flags decide whether Random and the regular Goose land in the
    /// available or unavailable draft group. duckNumbers is raised by AddDraftRoleBans.
    /// </summary>
    public bool showRandomRole, showRegularGoose;
    public int duckNumbers, neutralNumbers;

    [Separator("Game Info", true)] [SerializeField]
    private TMP_Text roomName;

    [SerializeField] private TMP_Text roomId;

    [SerializeField] private GameObject roomIdContainer;

    [SerializeField] private Button copyRoomIdButton;

    [SerializeField] private GameObject[] eyeButtons;
    [SerializeField] private Button eyeButton;

    [SerializeField] private TMP_Text gamemodeAndMaxPlayersText;

    [SerializeField] private TMP_Text gameModeDescriptionText;

    /// <summary>
    /// Flipped only by ToggleRoomCodeVisibility. SetContainerActive compares against it to decide
    /// whether to toggle.
    /// </summary>
    private bool isRoomCodeHidden;

    [Separator("Containers", true)] [SerializeField]
    private GameObject border;

    [SerializeField] private GameObject[] containers;
    [SerializeField] private HelpPanelButton[] buttons;

    /// <summary>
    /// Starts as a copy of buttons, and the Iterate coroutine appends role tabs to it.
    /// SetContainerActive(HelpPanelButton) uses a button's position in this list as its container
    /// index.
    /// </summary>
    private List<HelpPanelButton> availableButtons;

    [SerializeField] private ScrollRect[] scrollRects;

    [SerializeField] private RectTransform roleScrollRect;

    [SerializeField] private Image[] scrollRectImages;

    [SerializeField] private Color scrollRectOriginalColor, scrollRectHighlightColor;

    [Separator("Maps", true)]
    [Header(
        "This array defines all map feature descriptions used with a specific map.\n If you want a description to show for a specific map, add the description\n to that map's element.")]
    [SerializeField]
    public List<GameMapHelpInfo> allGameMapHelpInfo;

    [Header("This array defines all map feature descriptions. When a new description is\n added, add it to this array.")] [SerializeField]
    public List<MapHelpValue> mapHelpValues;

    /// <summary>
    /// Set at the end of Initialize. OnDisable returns early while this is false, so fields built
    /// during initialization are never touched before they exist.
    /// </summary>
    private bool initialized;
    private int currentIndex;

    [Separator("Gamepad", true)] [SerializeField]
    private GamepadNavHelper gamepadNavHelper;

    [SerializeField] private Image eyeHighlight, copyHighlight;
    /// <summary>
    /// Draft group child counts recorded by UpdateTeamNumbersForDraft. A reset stores -1 for the
    /// available count.
    /// </summary>
    private int lastAvailableCount, lastUnavailableCount;
    private Coroutine addNavigationCoroutine, refreshLayoutCoroutine;

    private bool openedFromRoleIcon;

    private Action onHelpPanelOpened;
    private Action onHelpPanelClosed;
    private bool canCloseHelpPanel;

    public bool CanCloseHelpPanel
    {
        get => canCloseHelpPanel;
        set => canCloseHelpPanel = value;
    }

    /// <summary>
    /// Maps a role to the game mode whose panel it belongs in. Every placement decision in this
    /// class goes through this call.
    /// </summary>
    private static EGameMode GetGamemode(RoleType type)
    {
        return new HelpValueGamemodeHandler().GetClassicGamemode(type);
    }

    private void OnDisable()
    {
        // Skipping before initialization avoids touching containers and coroutines that Initialize
        // has not set up yet.
        if (!initialized)
        {
            return;
        }

        // Stops both tracked coroutines and hides every container, so the panel re-enables with
        // nothing open and no stale layout or navigation work running.
        StopAddNavigation();
        StopRefreshLayout();
        CloseAllContainers();

        falconRole?.GetComponent<RoleSquareHandler>().HideFalconHoverable();
    }

    #region Updates

    private void Update()
    {
        // Rebuilding only while the help panel is shown limits this per-frame cost to when it is
        // visible.
        if (!refreshRects || SettingsHandler.shownPanel != ESettingsPanel.HellpPanel)
        {
            return;
        }

        foreach (var scrollRect in scrollRects)
        {
            var content = scrollRect.content;
            LayoutRebuilder.ForceRebuildLayoutImmediate(content);
            // GetComponentsInChildren also returns the content itself, so each content is rebuilt
            // twice per frame, once as the root and once in this loop, along with every
            // descendant.
            foreach (var child in content.GetComponentsInChildren<RectTransform>())
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(child);
            }
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(roleScrollRect);
    }

    #endregion

    #region Initialization

    /// <summary>
    /// The order matters. Gamemode groups are initialized before AddRoleSettings reads their roles
    /// and parents, and AddDraftRoleBans looks up squares that AddRoleSettings named.
    /// AddAvailableMapFeatures adds to the Revival group only after its roles are in place.
    /// </summary>
    public void Initialize()
    {
        gamemodesRoles.ForEach(g => g.Initialize());
        
        AddRoleSettings();
        AddDraftRoleBans();
        InitButtons();
        InitRoles();
        AddAvailableMapFeatures();
        initialized = true;
    }

    /// <summary>
    /// Creates one role square per allowed RoleType. Classic roles go under roleParent; every other
    /// mode, Draft included, goes under the matching gamemode group's parent.
    /// </summary>
    private void AddRoleSettings()
    {
        foreach (RoleType type in Enum.GetValues(typeof(RoleType)))
        {
            if (ForbiddenRoles.Contains(type))
            {
                continue;
            }

            var role = type;
            var gamemode = GetGamemode(role);
            // Find returns the first group with that mode, and a missing group throws here when
            // its roleParent is read.
            var spawnObj = gamemode is EGameMode.Classic ? roleParent : gamemodesRoles.Find(r => r.mode == gamemode).roleParent;
            var target = gamemode is EGameMode.Classic or EGameMode.Draft ? classicRolePrefab : gamemodeRolePrefab;
            var roleSquare = Instantiate(target, spawnObj);

            // The " s" suffix is a lookup key. AddDraftRoleBans finds Chaos and Revival squares by
            // this name, and C_AddNavigation drops the square named "Goose s".
            roleSquare.name = role + " s";
            roleSquare.SetupRole(role, roleIconData.GetIconForRole(role), roleIconData.GetColorForRole(role));
            if (roleSquare.TryGetComponent(out HelpRoleFaction comp))
            {
                comp.Faction = HelpRoleFaction.GetRoleFaction(role);
            }

            // Chaos and Revival squares take their info value from the group's role list. A role
            // missing from that list skips the rest of the iteration, so it gets no
            // HelpValueHandler and no special key.
            if (gamemode is EGameMode.Chaos or EGameMode.Revival)
            {
                var helpValue = gamemodesRoles.Find(h => h.mode == gamemode).roles.Find(a => a.type == role);

                if (!helpValue)
                {
                    continue;
                }

                var settingsValue = roleSquare.GetComponent<HelpInfoValue>();
                settingsValue.infoValue = helpValue;
            }
            else if (role is RoleType.Falcon)
            {
                roleSquare.GetComponent<RoleSquareHandler>().HideFalconHoverable();
                falconRole = roleSquare.gameObject;
            }

            // Classic and Draft roles get Draft registered as an extra parent before their own
            // mode, so one value serves both panels.
            var value = new HelpValueHandler(role);
            if (gamemode is EGameMode.Classic or EGameMode.Draft)
            {
                value.AddGameModeParent(EGameMode.Draft);
            }

            value.AddGameModeParent(gamemode, false, true, true);

            bool special = type.IsSpecialDuck();

            // The continue only ends this iteration. The warning shows only for special ducks;
            // ordinary roles without a key are silently skipped.
            if (!HelpPanelHandler.SpecialKeys.TryGetValue(type, out var key))
            {
                if (special)
                {
                    Debug.LogWarning($"No special key for {type}!");
                }

                continue;
            }

            value.AddKeyValue(key);
        }
    }

    /// <summary>
    /// Creates a draft-ban square for each non-Chaos, non-Revival role. For Chaos and Revival roles
    /// it re-applies setup to the squares AddRoleSettings made, found by name. It then sorts the
    /// draft groups and adjusts duckNumbers.
    /// </summary>
    private void AddDraftRoleBans()
    {
        // Counted before any draft squares exist. At this point roleParent holds only the classic
        // squares from AddRoleSettings.
        var classicRoleCount = roleParent.childCount;
        foreach (RoleType type in Enum.GetValues(typeof(RoleType)))
        {
            if (ForbiddenRoles.Contains(type))
            {
                continue;
            }

            var role = type;
            var gamemode = GetGamemode(role);
            if (gamemode is EGameMode.Chaos or EGameMode.Revival)
            {
                // Transform.Find returns null when no child has that exact name, and GetComponent
                // on it then throws.
                var roleObj = gamemodesRoles.Find(r => r.mode == gamemode).roleParent.Find(role + " s").GetComponent<RoleSquareHandler>();
                // Scale is forced to one before and after SetupRole.
                roleObj.transform.localScale = Vector3.one;
                roleObj.name = role + " s";
                roleObj.SetupRole(role, roleIconData.GetIconForRole(role), roleIconData.GetColorForRole(role));
                roleObj.transform.localScale = Vector3.one;

                var helpValue = gamemodesRoles.Find(h => h.mode == gamemode).roles.Find(a => a.type == role);

                if (!helpValue)
                {
                    continue;
                }

                var settingsValue = roleObj.GetComponent<HelpInfoValue>();
                settingsValue.infoValue = helpValue;
                continue;
            }

            var roleSquare = SpawnDraftRole(role);
            // The copy's first Image child receives the same icon and colour as the role square.
            roleSquare.copy.GetComponentInChildren<Image>().sprite = roleIconData.GetIconForRole(role);
            roleSquare.copy.GetComponentInChildren<Image>().color = roleIconData.GetColorForRole(role);
            if (HelpRoleFaction.GetRoleFaction(type) == EBasicFaction.Velnodex)
            {
                // Velnodex icons are drawn at 75% scale inside the copy.
                roleSquare.copy.transform.GetChild(0).transform.localScale = Vector3.one * 0.75f;
            }
        }

        SortDraftRoleBans();

        var draftRoleCount = draftBanRoles.Count;
        Debug.Log($"draft count: {draftRoleCount}; classic count: {classicRoleCount}");

        // Worked example: 30 draft squares against 25 classic squares adds 5 to duckNumbers.
        duckNumbers += (draftRoleCount - classicRoleCount);
        UpdateTeamNumbersForDraft();
    }

    /// <summary>
    /// Picks the starting group by faction. Neutral roles go to the all-available group and Good
    /// roles to the available group. Random goes to the available group only when showRandomRole is
    /// set, and the regular Goose only when showRegularGoose is set. Any other Velnodex or Evil
    /// role goes to available, and unmatched factions go to unavailable.
    /// </summary>
    private DraftBanRoleHandler SpawnDraftRole(RoleType type)
    {
        var factionTransform = HelpRoleFaction.GetRoleFaction(type) switch
        {
            EBasicFaction.Neutral => draftAllAvailableRoles,
            EBasicFaction.Good => draftAvailableRoles,
            EBasicFaction.Velnodex when !type.Equals(RoleType.Random) => draftAvailableRoles,
            EBasicFaction.Velnodex when type.Equals(RoleType.Random) => showRandomRole ? draftAvailableRoles : draftUnavailableRoles,
            EBasicFaction.Evil when !type.Equals(RoleType.Goose) => draftAvailableRoles,
            EBasicFaction.Evil when type.Equals(RoleType.Goose) => showRegularGoose ? draftAvailableRoles : draftUnavailableRoles,
            _ => draftUnavailableRoles
        };

        var spawn = Instantiate(draftBanRolePrefab, factionTransform);
        spawn.SetupDraftBanRole(type);

        return spawn;
    }

    /// <summary>
    /// Reorders each draft group by ascending RoleType value, registers every square in
    /// draftBanRoles, then destroys any square of a forbidden type.
    /// </summary>
    private void SortDraftRoleBans()
    {
        void SortRoles(Transform group)
        {
            // Includes inactive squares and nested descendants, not only direct children.
            var arrange = group.GetComponentsInChildren<DraftBanRoleHandler>(true).OrderBy(c => (int)c.type).ToArray();

            foreach (var c in arrange)
            {
                // Detaching everything first and re-adding in sorted order leaves the sibling
                // order equal to the enum order.
                c.transform.SetParent(null);
            }

            foreach (var c in arrange.Where(c => c))
            {
                // Dictionary.Add throws on a duplicate key, so each role type may own only one
                // draft square across all three groups.
                draftBanRoles.Add(c.type, c);
                c.transform.SetParent(group.transform);
            }

            // SetParent keeps world position by default, which can change local scale, so scale is
            // reset to one after reparenting.
            foreach (var c in group.GetComponentsInChildren<DraftBanRoleHandler>(true))
            {
                c.transform.localScale = Vector3.one;
            }
        }

        SortRoles(draftAvailableRoles);
        SortRoles(draftUnavailableRoles);
        SortRoles(draftAllAvailableRoles);

        draftBanRoles.Where(kv => ForbiddenRoles.Contains(kv.Key))
            .Select(kv => kv.Value)
            .Where(c => c.gameObject)
            .ForEach(c => c.gameObject.Obliterate());
    }

    /// <summary>
    /// Adds map feature squares to the Revival group. With ALL_MAPS_HELP_INFO off, only the current
    /// map's features are added; with it on, every map's list is walked. A feature listed under two
    /// maps is instantiated twice.
    /// </summary>
    private void AddAvailableMapFeatures()
    {
        if (!G.Sett.ALL_MAPS_HELP_INFO)
        {
            var map = G.Sett.CURRENT_MAP;
            var elem = allGameMapHelpInfo.Find(m => m.map == map);
            foreach (var i in elem.helpInfo)
            {
                // Each square receives the clone member of the MapHelpValue whose type matches the
                // listed feature.
                Instantiate(roleIconData.mapHelpSquarePrefab, SetupsMenu.Instance.helpPanel.gamemodesRoles.Find(m => m.mode == EGameMode.Revival)
                    .roleParent).SetMapHelpValue(mapHelpValues.Find(m => m.mapHelpInfoType == i).clone);
            }
            
            return;
        }
        
        foreach (var allMapInfo in allGameMapHelpInfo)
        {
            foreach (var mInfo in allMapInfo.helpInfo)
            {
                var value = mapHelpValues.Find(v => v.mapHelpInfoType == mInfo);
                Instantiate(roleIconData.mapHelpSquarePrefab, SetupsMenu.Instance.helpPanel.gamemodesRoles.Find(m => m.mode == EGameMode.Revival)
                    .roleParent).SetMapHelpValue(value.clone);
            }
        }
    }

    #endregion

    #region Type functions

    /// <summary>
    /// Shows the gamemode, draft and border objects for the given mode, refreshes the icons for
    /// that mode, then updates the header text and the localized description.
    /// </summary>
    public void UpdateGamemode(EGameMode _gamemode)
    {
        HideAllNonGamemodeRoleIcons();
        // Gamemode groups are visible for Chaos, Normal and Revival. The draft area is visible
        // only for Draft, and the border only for Draft, Classic and Normal.
        gamemodesObj.gameObject.SetActive(_gamemode.IsOneOf(EGameMode.Chaos, EGameMode.Normal, EGameMode.Revival));
        draftObj.gameObject.SetActive(_gamemode is EGameMode.Draft);
        border.SetActive(_gamemode.IsOneOf(EGameMode.Draft, EGameMode.Classic, EGameMode.Normal));

        // Normal matches no case, so it only gets the hiding pass and the text updates.
        switch (_gamemode)
        {
            case EGameMode.Classic:
            case EGameMode.Draft:
                RefreshAllNonGamemodeRoleIcons();
                break;
            case EGameMode.Chaos:
                var chaos = gamemodesRoles.Find(r => r.mode == EGameMode.Chaos);
                chaos.UpdateRoles();
                break;
            case EGameMode.Revival:
                var revival = gamemodesRoles.Find(r => r.mode == EGameMode.Revival);
                revival.UpdateRoles();
                break;
        }

        SetPlayerCountAndGameMode();

        gameModeDescriptionText.text = I2.Loc.LocalizationManager.GetTranslation($"Settings/Gamemodes/{_gamemode}/Description");
    }

    /// <summary>
    /// Collects every role type listed in any gamemode group, then calls
    /// UpdateGameModeValues(false) on the matching entry in nonGamemodeRoles. Types with no entry
    /// are skipped.
    /// </summary>
    private void HideAllNonGamemodeRoleIcons()
    {
        var gamemodeRoles = new List<RoleType>();

        foreach (var gamemodesRole in gamemodesRoles)
        {
            var roles = gamemodesRole.roles.Select(r => r.type);
            gamemodeRoles.AddRange(roles);
        }

        foreach (var roleType in gamemodeRoles)
        {
            var toHide = nonGamemodeRoles.Find(r => r.infoValue.roleType == roleType);

            if (!toHide)
            {
                continue;
            }

            toHide.UpdateGameModeValues(false);
        }
    }

    /// <summary>
    /// Reactivates every role square under roleParent and both draft groups, inactive ones
    /// included, then refreshes each HelpValueHandler for the current G.Sett.GameMode.
    /// draftAllAvailableRoles is not visited here.
    /// </summary>
    private void RefreshAllNonGamemodeRoleIcons()
    {
        static void RefreshAllRoles(Transform anchor)
        {
            var roles = anchor.GetComponentsInChildren<RoleSquareHandler>(true);

            foreach (var role in roles)
            {
                role.gameObject.SetActive(true);
            }

            var specialRoles = anchor.GetComponentsInChildren<HelpValueHandler>(true);

            foreach (var specialRole in specialRoles)
            {
                specialRole.UpdateGameModeValues(G.Sett.GameMode);
            }
        }

        RefreshAllRoles(roleParent);
        RefreshAllRoles(draftAvailableRoles);
        RefreshAllRoles(draftUnavailableRoles);
    }

    #endregion

    /// <summary>
    /// Recomputes each role's chance and maximum for the Normal, Chaos and Revival groups. The
    /// settings flags and the player count drive the result, and then the draft counts are
    /// refreshed.
    /// </summary>
    public void UpdatePlayersNumber(int playersNumber)
    {
        cachedPlayersNumber = playersNumber;

        void StartRoleHandlerNumberGeneration(HelpValueGamemodeHandler roleHelpValue, int cachedNumberOfPlayers)
        {
            bool isChaos = roleHelpValue.mode == EGameMode.Chaos;

            // Example: 10 players with DUCK_CHANCE 0.25 gives RoundToInt(2.5), which is 2 because
            // Mathf.RoundToInt rounds halves to even. Chaos and a disabled DUCK_GENERATE both
            // force 0.
            int initialDuckChance = isChaos ? 0 : Mathf.RoundToInt(cachedNumberOfPlayers * G.Sett.DUCK_CHANCE);
            if (!G.Sett.DUCK_GENERATE && !isChaos)
            {
                initialDuckChance = 0;
            }

            // Continuing the example with NEUTRAL_CHANCE 0.2: (10 - 2) × 0.2 = 1.6, which rounds
            // to 2. The zeroing below affects only this copy, not secondFactionChance.
            int initialSecondFactionChance = Mathf.RoundToInt((playersNumber - initialDuckChance) * G.Sett.NEUTRAL_CHANCE);
            if (!G.Sett.NEUTRAL_GENERATE)
            {
                initialSecondFactionChance = 0;
            }

            int secondFactionChance = Mathf.RoundToInt((playersNumber - initialDuckChance) * G.Sett.NEUTRAL_CHANCE);

            foreach (var role in roleHelpValue.roles)
            {
                var faction = role.GetFaction();

                switch (faction)
                {
                    case EBasicFaction.Evil:
                        // CalculateDuckChance returns 1000, 950 or 0 and also sets role.maxNumber
                        // as a side effect.
                        var chance = CalculateDuckChance(role);
                        var isRandom = role.type == RoleType.Goose && G.Sett.DUCK_GENERATE;
                        // Outside debug builds only 1000 counts as a hit, so a 950 result falls
                        // through to maxNumber 0.
                        var hasChance = chance == 1000 || Debug.isDebugBuild;
                        if (isChaos || hasChance)
                        {
                            if (isChaos || G.Sett.RANDOM_DUCK)
                            {
                                // With random ducks or Chaos, every role is initialized at 1000
                                // except a Goose that hit while DUCK_GENERATE is on. That Goose
                                // keeps chance 1000 but has its maximum zeroed.
                                if (!isRandom || !hasChance)
                                {
                                    role.Initialize(1000);
                                    break;
                                }

                                role.maxNumber = 0;
                                role.chance = 1000;
                                role.UpdateRoleNumberText();
                                break;
                            }

                            role.Initialize(G.Sett.GetRoleChance(role.type));
                            break;
                        }

                        role.maxNumber = 0;
                        role.chance = 1000;
                        role.UpdateRoleNumberText();

                        break;
                    // Velnodex roles are re-initialized only when TEAMS_GENERATE is on; otherwise
                    // they keep their previous values.
                    case EBasicFaction.Velnodex:
                        if (G.Sett.TEAMS_GENERATE)
                        {
                            role.Initialize(G.Sett.GetRoleChance(role.type));
                        }

                        break;
                    case EBasicFaction.Neutral:
                        // Taking the maximum restores the computed neutral count when
                        // NEUTRAL_GENERATE zeroed the first copy. With the numbers above it stays
                        // 2 either way.
                        var defaultChance = Mathf.Max(initialSecondFactionChance, secondFactionChance);
                        var maxNumber = roleHelpValue.mode switch
                        {
                            EGameMode.Chaos => 2,
                            _ => 1
                        };
                        bool genGoose = !Mathf.Approximately(G.Sett.GetRoleChance(RoleType.Goose), 0);
                        
                        // With neutrals enabled, the raw NEUTRAL_CHANCE is used for Chaos, when
                        // the Goose chance is non-zero, or for the Random role. Every other case,
                        // including disabled neutrals, uses the rounded count with a cap of 2 in
                        // Chaos and 1 elsewhere.
                        if (G.Sett.NEUTRAL_GENERATE && (maxNumber > 1 || genGoose || role.type == RoleType.Random))
                        {
                            role.Initialize(G.Sett.NEUTRAL_CHANCE);
                        }
                        else
                        {
                            role.Initialize(defaultChance, maxNumber);
                        }
                        
                        break;
                    // Factions not handled above show no maximum and chance 1.
                    default:
                        role.maxNumber = 0;
                        role.chance = 1;
                        role.UpdateRoleNumberText();

                        break;

                    // Sets maxNumber to the floor of (players minus non-Goose Evil roles in the
                    // group) × the role's chance. For Goose it takes the larger of that and
                    // round(players × DUCK_CHANCE). Example: 10 players, 3 such roles and chance
                    // 0.5 give floor(3.5) = 3. A Goose with DUCK_CHANCE 0.25 gets max(3, 2) = 3.
                    int CalculateDuckChance(HelpValueHandler roleHandler)
                    {
                        roleHandler.maxNumber = Mathf.Max(Mathf.FloorToInt((playersNumber -
                                                                            roleHelpValue.roles.FindAll(r => r.GetFaction() == EBasicFaction.Evil && r.type != RoleType.Goose).Count) * G.Sett.GetRoleChance(roleHandler.type)),
                            roleHandler.type == RoleType.Goose
                                ? Mathf.RoundToInt(cachedNumberOfPlayers * G.Sett.DUCK_CHANCE)
                                : roleHandler.maxNumber);

                        if (isChaos)
                        {
                            // In Chaos with RANDOM_DUCK, non-Goose roles return 1000, and Goose
                            // returns 1000 only with NEUTRAL_GENERATE or a debug build. Without
                            // RANDOM_DUCK every role returns 0.
                            return G.Sett.RANDOM_DUCK ? roleHandler.type != RoleType.Goose ? 1000 : G.Sett.NEUTRAL_GENERATE || Debug.isDebugBuild ? 1000 : 0 : 0;
                        }

                        // DUCK_CHANCE is compared directly with a value from 0 to 1.
                        var chc = G.Sett.DUCK_GENERATE && UnityEngine.Random.Range(0f, 1f) < G.Sett.DUCK_CHANCE
                            ? 1000
                            : 0;

                        // dck repeats the roll only for roles listed in alwaysDiscludedRoles and
                        // is 0 for all others.
                        var dck = this.roleIconData.alwaysDiscludedRoles != null &&
                                  Array.Exists(this.roleIconData.alwaysDiscludedRoles, r => r == roleHandler.type)
                                      ? chc
                                      : 0;

                        // An unlisted role that wins the roll returns 1000, and a listed one
                        // returns 950. A lost roll returns 0. The roll happens per call, so
                        // repeated calls can give different results.
                        return (chc == 1000 && dck != 1000)
                            ? 1000
                            : dck == 1000
                                ? 950
                                : dck;
                    }
                }
            }
        }

        StartRoleHandlerNumberGeneration(gamemodesRoles.Find(r => r.mode == EGameMode.Normal), playersNumber);
        StartRoleHandlerNumberGeneration(gamemodesRoles.Find(r => r.mode == EGameMode.Chaos), playersNumber);
        StartRoleHandlerNumberGeneration(gamemodesRoles.Find(r => r.mode == EGameMode.Revival), playersNumber);

        UpdateTeamNumbersForDraft();
    }

    #region Open/Close Methods

    /// <summary>
    /// Resets the Revival group first; the null-conditional tolerates its absence. ClosePanel runs
    /// before the Info container opens, so animator, navigation and events start from the closed
    /// state.
    /// </summary>
    public void OpenPanel()
    {
        gamemodesRoles.Find(g => g.mode == EGameMode.Revival)?.ResetAll();

        SetRoomId();
        SetPlayerCountAndGameMode();
        ClosePanel();
        // The regular Goose counts as shown when the goose chance control is hidden or its chance
        // is above zero.
        showRegularGoose = !SettingsHandler.Instance.gooseChance.gameObject.activeSelf ||
            SettingsHandler.Instance.gooseChance.chance > 0;
        containers[(int)EHelpPanelButton.Info].SetActive(true);
        // The animator is left disabled while open, and ClosePanel re-enables it.
        panelAnimator.enabled = false;
        onHelpPanelOpened?.Invoke();
        this.refreshRects = true;
        gamepadNavHelper.SetupNavigation();
    }

    /// <summary>
    /// Opens the Roles tab and simulates a click on the given role's square. If that square is
    /// inactive, everything is refreshed and the panel switches to the role's own game mode so the
    /// square becomes reachable.
    /// </summary>
    public void OpenPanelFromRoleIcon(RoleType role)
    {
        if (!initialized)
        {
            Initialize();
        }

        HideAllNonGamemodeRoleIcons();
        RefreshAllNonGamemodeRoleIcons();
        UpdatePlayersNumber(cachedPlayersNumber);
    
        ClosePanel();
        // The eye button's click listeners run once here and again at the end, around the role
        // selection.
        eyeButton.onClick.Invoke();
        availableButtons.Find(hp => hp.panelButton is EHelpPanelButton.Roles).OnClickEvent();

        var gamemode = GetGamemode(role);
        // Any mode other than Classic is searched in the gamemode groups' role lists; Classic
        // roles are searched in nonGamemodeRoles.
        bool gamemodeRole = gamemode is not EGameMode.Classic;

        RoleSquareHandler roleSquare;
        if (gamemodeRole)
        {
            roleSquare = gamemodesRoles.Find(g => g.mode == gamemode).roles.Find(r => r.type == role).GetComponent<RoleSquareHandler>();
        }
        else
        {
            roleSquare = nonGamemodeRoles.Find(r => r.infoValue.roleType == role).GetComponent<RoleSquareHandler>();
        }

        // An inactive square cannot be selected, so the refresh passes are repeated.
        // UpdateGamemode(gamemode) then shows that mode's icons before the lookup is redone.
        if (!roleSquare.gameObject.activeInHierarchy)
        {
            gamemodesRoles.Find(g => g.mode == EGameMode.Revival)?.ResetAll();
            RefreshAllNonGamemodeRoleIcons();
            HideAllNonGamemodeRoleIcons();
            UpdatePlayersNumber(cachedPlayersNumber);
            
            UpdateGamemode(gamemode);
            bool gamemodeRole2 = gamemode is not EGameMode.Classic;

            roleSquare = gamemodeRole2
                ? gamemodesRoles.Find(g => g.mode == gamemode).roles.Find(r => r.type == role).GetComponent<RoleSquareHandler>()
                : nonGamemodeRoles.Find(r => r.infoValue.roleType == role).GetComponent<RoleSquareHandler>();
        }

        // The simulated pointer event uses the current EventSystem, which must exist at this
        // point.
        roleSquare.CallEvent();
        roleSquare.PointerClick(new PointerEventData(EventSystem.current));
        
        eyeButton.onClick.Invoke();
    }

    /// <summary>
    /// Wires the fixed tab buttons to SwitchButton, then starts a coroutine that adds one role tab
    /// per role event trigger next to the Roles button.
    /// </summary>
    private void InitButtons()
    {
        for (var i = 0; i < buttons.Length; i++)
        {
            // A fresh copy per iteration gives each lambda its own index. Capturing i directly
            // would make every button use the final loop value.
            var i1 = i;
            buttons[i].onClickEvent += () => SwitchButton(i1);
        }

        availableButtons = new(buttons);
        StartCoroutine(Iterate());

        IEnumerator Iterate()
        {
            bool addButtons = true;
            
            // Waits until at least 10 role event triggers are registered, or stops waiting when
            // the gamemode screen is unavailable.
            yield return new WaitUntil(() => roleIconData.roleEventTriggers.Count >= 10 || !G.Sett.GamemodeScreenAvailable());
            
            while (addButtons)
            {
                addButtons = false;
                try
                {
                    // Random and DuckDraftBan triggers get no tab of their own.
                    foreach (var data in roleIconData.roleEventTriggers.Where(d => d.role is not RoleType.Random && d.role is not RoleType.DuckDraftBan))
                    {
                        var button = Instantiate(data.roleTab, buttons[(int)EHelpPanelButton.Roles].transform.parent);
                        button.GetComponent<HelpPanelRoleButton>().roleType = data.role;
                        availableButtons.Add(button.GetComponent<HelpPanelButton>());
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError($"IEnumerator threw error:\n{e}");
                    Debug.LogError("Retrying.");
                    // On any exception both availableButtons and the trigger list are cleared
                    // before another pass. That pass walks the now-empty trigger list, so the loop
                    // ends with availableButtons empty.
                    availableButtons.Clear();
                    roleIconData.roleEventTriggers.Clear();
                    addButtons = true;
                }
            }
        }

        // The copy button is shown only when there is a room code to copy.
        copyRoomIdButton.gameObject.SetActive(G.Sett.RoomCode.Length > 0);
        gamepadNavHelper.InitializeNavigation();
    }

    /// <summary>
    /// Adds the DuckDraftBan square first, then a classic square for every Classic-mode role into
    /// both the available and unavailable draft groups, so each such role appears twice in the
    /// draft area.
    /// </summary>
    private void InitRoles()
    {
        void InitRoles(Transform spawn)
        {
            foreach (RoleType role in Enum.GetValues(typeof(RoleType)))
            {
                if (ForbiddenRoles.Contains(role))
                {
                    continue;
                }

                if (GetGamemode(role) != EGameMode.Classic)
                {
                    continue;
                }

                var roleObj = Instantiate(classicRolePrefab, spawn);
                roleObj.name = role + " s";
                roleObj.SetupRole(role, roleIconData.GetIconForRole(role), roleIconData.GetColorForRole(role));

                if (role is RoleType.Falcon)
                {
                    roleObj.GetComponent<RoleSquareHandler>().HideFalconHoverable();
                    falconRole = roleObj.gameObject;
                }
            }
        }

        var draftRoleBan = Instantiate(draftBanRolePrefab, draftAvailableRoles);
        draftRoleBan.SetupDraftBanRole(RoleType.DuckDraftBan);
        InitRoles(draftAvailableRoles);
        InitRoles(draftUnavailableRoles);
    }

    /// <summary>
    /// Can run when the panel is already closed; OpenPanel relies on this to reset state before
    /// showing the Info container.
    /// </summary>
    public void ClosePanel()
    {
        panelAnimator.enabled = true;
        onHelpPanelClosed?.Invoke();
        this.refreshRects = false;
        gamepadNavHelper.StopNavigation();
        falconRole?.GetComponent<RoleSquareHandler>().HideFalconHoverable();

        if (SettingsHandler.Instance.rolePanel.activeInHierarchy)
        {
            SettingsHandler.Instance.rolePanel.SetActive(false);
        }

        // The role description is hidden only while the map features object is active.
        if (SetupsMenu.Instance.MapFeatures.activeInHierarchy)
        {
            roleDesc.gameObject.SetActive(false);
        }

        // OnRolePanelClosed gets null lists here, unlike the real lists C_AddNavigation passes.
        if (SettingsHandler.shownPanel == ESettingsPanel.GamemodeHelp && G.Sett.GameMode != EGameMode.Draft)
        {
            OnRolePanelClosed(null, null);
        }
    }

    /// <summary>
    /// Rebuilds each scroll content immediately, then hands layouts to StartRefreshLayout. That
    /// method keeps a single deferred-rebuild coroutine by stopping the previous one on each call.
    /// </summary>
    public void RefreshHelpPanel()
    {
        for (var i = 0; i < scrollRects.Length; i++)
        {
            var scrollRect = scrollRects[i];
            var content = scrollRect.content;
            LayoutRebuilder.ForceRebuildLayoutImmediate(content);
            StartRefreshLayout(content, scrollRect.viewport);
        }

        StartRefreshLayout(roleScrollRect);
    }

    /// <summary>
    /// Open means at least one container is active and the settings panel shows either help view.
    /// </summary>
    public bool IsOpen()
    {
        return containers.Sum(c => c.activeInHierarchy ? 1 : 0) >= 1
               && SettingsHandler.shownPanel is ESettingsPanel.HellpPanel or ESettingsPanel.GamemodeHelp;
    }

    #endregion

    #region Utils

    /// <summary>
    /// Draft yields a leading space plus the localized Draft name, and Classic yields nothing.
    /// Other modes use the uppercased, trimmed localized name of their gamemode transform. An empty
    /// or null result drops the "name | " prefix and shows only the max-players part.
    /// </summary>
    public void SetPlayerCountAndGameMode()
    {
        string gamemodeString;
        if (G.Sett.GameMode is EGameMode.Draft or EGameMode.Classic)
        {
            gamemodeString = G.Sett.GameMode switch
            {
                EGameMode.Draft => $" {Locs.Get("Lobbies/Gamemode/Draft")}",
                EGameMode.Classic => "",
                _ => throw new ArgumentOutOfRangeException()
            };
        }
        else
        {
            var gamemodeTransform = G.Sett.GetGamemodeTransform(G.Sett.GameMode);

            if (gamemodeTransform is null)
            {
                Debug.LogWarning("HelpPanel: GamemodeTransform is null");
                gamemodeString = null;
            }
            else
            {
                gamemodeString = I2.Loc.LocalizationManager.GetTranslation($"GameModes/{gamemodeTransform.name}_Name").ToUpper().Trim();
            }
        }

        gamemodeAndMaxPlayersText.text = !string.IsNullOrEmpty(gamemodeString)
            ? $"{gamemodeString} | {I2.Loc.LocalizationManager.GetTranslation("Lobbies/MaxPlayers")} {G.Sett.PlayersNumber}"
            : $"{I2.Loc.LocalizationManager.GetTranslation("Lobbies/MaxPlayers")} {G.Sett.PlayersNumber}";
    }

    public void SetHostName(string hostName)
    {
        roomName.text = hostName;
    }

    #endregion

    #region Draft Bans

    /// <summary>
    /// Recomputes the random-role and goose flags, then reparents every registered draft square
    /// except DuckDraftBan and forbidden types. When isDraft is false, all of them go to the
    /// unavailable group.
    /// </summary>
    public void UpdateDraftRoles(bool isDraft)
    {
        showRandomRole = G.Sett.TEAMS_GENERATE && G.Sett.RANDOM_DUCK;
        showRegularGoose = SettingsHandler.Instance.gooseChance.gameObject.activeSelf ? (SettingsHandler.Instance.gooseChance.chance > 0) : true;
        foreach (var pair in draftBanRoles)
        {
            var type = pair.Key;
            var helpPanelComponent = pair.Value;
            if (RoleType.DuckDraftBan == type || ForbiddenRoles.Contains(type))
            {
                continue;
            }

            if (isDraft)
            {
                var icon = helpPanelComponent.transform.GetChild(0).GetComponent<Image>();

                var targetTransform = HelpRoleFaction.GetRoleFaction(type) switch
                {
                    EBasicFaction.Good => draftAvailableRoles,
                    EBasicFaction.Evil => ((G.Sett.CHAOS_DUCK_GENERATE || G.Sett.DUCK_GENERATE) ? draftAvailableRoles : draftUnavailableRoles),
                    EBasicFaction.Neutral => ((G.Sett.CHAOS_NEUTRAL_GENERATE || G.Sett.NEUTRAL_GENERATE) ? draftAllAvailableRoles : draftUnavailableRoles),
                    EBasicFaction.Velnodex => (showRandomRole ? draftAvailableRoles : draftUnavailableRoles),
                    _ => draftUnavailableRoles,
                };

                // Reparenting only on change avoids touching squares already in place. Saving and
                // restoring local scale undoes the scale change SetParent can cause between
                // differently scaled parents.
                if (helpPanelComponent.transform.parent != targetTransform)
                {
                    var scale = helpPanelComponent.transform.localScale;

                    helpPanelComponent.transform.SetParent(targetTransform);

                    helpPanelComponent.transform.localScale = scale;
                }
                
                // Icons are rewritten only when the active game mode is Draft, even if isDraft was
                // passed as true.
                if (G.Sett.GameMode == EGameMode.Draft)
                {
                    icon.sprite = roleIconData.GetIconForRole(pair.Key);
                    icon.color = roleIconData.GetColorForRole(pair.Key);
                }
            }
            else
            {
                helpPanelComponent.transform.SetParent(draftUnavailableRoles);
            }

            if (pair.Key is RoleType.Falcon)
            {
                helpPanelComponent.GetComponent<RoleSquareHandler>().HideFalconHoverable();
            }
        }

        // The reset stores -1 as the available count.
        if (isDraft && G.Sett.GameMode is EGameMode.Draft)
        {
            UpdateTeamNumbersForDraft(true);
        }
    }

    /// <summary>
    /// Does nothing when no Random square is registered or it is already unavailable. Otherwise it
    /// moves the square and recounts.
    /// </summary>
    public void HideRandomRole()
    {
        if (!this.draftBanRoles.ContainsKey(RoleType.Random))
        {
            return;
        }

        var transform = draftBanRoles[RoleType.Random].transform;
        if (transform.parent == draftUnavailableRoles)
        {
            return;
        }

        transform.SetParent(draftUnavailableRoles);
        UpdateTeamNumbersForDraft();
    }

    public void HideRegularGooseRole()
    {
        // Indexes directly, so this throws if the regular Goose is not in draftBanRoles.
        var transform = this.draftBanRoles[RoleType.Goose]
            .transform;
        // Already unavailable means no move and no recount.
        if (transform.parent == draftUnavailableRoles)
        {
            return;
        }

        transform.SetParent(this.draftUnavailableRoles);
        UpdateTeamNumbersForDraft();
    }

    /// <summary>
    /// Records the current child counts of the available and unavailable draft groups. With reset,
    /// -1 is recorded for the available count.
    /// </summary>
    public void UpdateTeamNumbersForDraft(bool reset = false)
    {
        var availableCount = reset ? -1 : draftAvailableRoles.childCount;
        var unavailableCount = draftUnavailableRoles.childCount;

        lastAvailableCount = availableCount;
        lastUnavailableCount = unavailableCount;

        if (gamemodesRoles.Count <= 0)
        {
            Debug.Log("<color=red><b>NO GAMEMODE ROLES FOUND...</b></color>");
        }
    }

    #endregion

    #region Panel Functions

    /// <summary>
    /// GetComponentInChildren searches only active objects here, so the role panel must be active
    /// when this is called.
    /// </summary>
    public void CloseRolePanel()
    {
        GetComponentInChildren<NavigationRoleUI>().ClosePanel();
    }

    /// <summary>
    /// Shows the container for the requested tab. It also updates the eye buttons and room-code
    /// visibility for pointer input, then passes whether Teams was chosen to ChangeTab.
    /// </summary>
    public void SetContainerActive(EHelpPanelButton panelButton)
    {
        bool screen = G.Sett.GamemodeScreenAvailable(),
            isRoles = panelButton == EHelpPanelButton.Roles,
            isYellowStick = GamepadHandler.InputType == EInputType.YellowStick;

        // With YellowStick input and the gamemode screen available, every request is redirected to
        // Sabotages. isRoles was computed before the redirect and keeps the original request.
        if (isYellowStick && screen)
        {
            panelButton = EHelpPanelButton.Sabotages;
        }

        if (!isYellowStick)
        {
            foreach (var item in eyeButtons)
            {
                item.SetActive(screen);
            }

            eyeButton.enabled = screen;
            
            eyeHighlight.enabled = screen;

            // Toggles so the room code ends up visible exactly when the Info tab is chosen or the
            // gamemode screen is unavailable. Example: Mechanics with the screen available and the
            // code visible hides it.
            if ((panelButton == EHelpPanelButton.Info || !screen) == this.isRoomCodeHidden)
            {
                ToggleRoomCodeVisibility();
            }
        }

        if (G.Sett.GamemodeScreenAvailable())
        {
            containers[(int)EHelpPanelButton.Info].SetActive(panelButton == EHelpPanelButton.Info);
            // The Roles container stays off in this mode. A Roles request shows the Sabotages
            // container instead, while a direct Sabotages request shows no container there.
            containers[(int)EHelpPanelButton.Roles].SetActive(false);
            containers[(int)EHelpPanelButton.Sabotages].SetActive(isRoles);
            containers[(int)EHelpPanelButton.Mechanics].SetActive(panelButton == EHelpPanelButton.Mechanics);
            containers[(int)EHelpPanelButton.Score].SetActive(panelButton == EHelpPanelButton.Score);
            containers[(int)EHelpPanelButton.Teams].SetActive(panelButton == EHelpPanelButton.Teams);

            // The border is shown only on the Info container, never while Roles is requested.
            border.SetActive(!isRoles && containers[(int)EHelpPanelButton.Info].activeInHierarchy);
        }
        else
        {
            // Without the gamemode screen, at most the Roles container is shown, and only for a
            // Roles request.
            foreach (var container in containers)
            {
                container.SetActive(false);
            }

            containers[(int)EHelpPanelButton.Roles].SetActive(isRoles);
        }

        if (!isYellowStick)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }

        this.ChangeTab(panelButton == EHelpPanelButton.Teams);
    }

    /// <summary>
    /// Uses the button's position in availableButtons as the container index. Buttons outside the
    /// container range are ignored. Other containers are left as they are.
    /// </summary>
    public void SetContainerActive(HelpPanelButton button)
    {
        int index = this.availableButtons.IndexOf(button);
        if (index < 0 || index >= containers.Length)
        {
            return;
        }

        containers[index].SetActive(true);
        if (SettingsHandler.shownPanel is not ESettingsPanel.HellpPanel and not ESettingsPanel.GamemodeHelp)
        {
            return;
        }

        // Stopping the earlier coroutine keeps only one navigation setup running.
        if (this.addNavigationCoroutine != null)
        {
            StopCoroutine(this.addNavigationCoroutine);
        }

        this.addNavigationCoroutine = StartCoroutine(C_AddNavigation(true, index));
    }

    private void CloseAllContainers()
    {
        foreach (var t in containers)
        {
            t.SetActive(false);
        }
    }

    /// <summary>
    /// Only the fixed buttons wired in InitButtons call this, with their array index.
    /// </summary>
    private void SwitchButton(int index)
    {
        bool isRoles = index == (int)EHelpPanelButton.Roles;

        if (isRoles)
        {
            eyeButton.onClick.Invoke();
        }

        // Without the gamemode screen only the Roles container can change; other tabs hide it.
        if (!G.Sett.GamemodeScreenAvailable())
        {
            containers[(int)EHelpPanelButton.Roles].SetActive(isRoles);
            return;
        }

        // Indexes above Mechanics collapse: Teams stays 5 and anything else becomes 4 (Score). For
        // example, 4 stays 4 and 7 becomes 4.
        index = index > (int)EHelpPanelButton.Mechanics
            ? index == (int)EHelpPanelButton.Teams
                ? 5
                : 4
            : index;

        SetContainerActive((EHelpPanelButton)index);
    }

    /// <summary>
    /// Stops any pending refresh first, so at most one deferred rebuild coroutine is tracked in
    /// refreshLayoutCoroutine.
    /// </summary>
    private void StartRefreshLayout(params RectTransform[] content)
    {
        StopRefreshLayout();
        refreshLayoutCoroutine = StartCoroutine(C_RefreshLayout(content: content));
    }

    private void StopRefreshLayout()
    {
        if (refreshLayoutCoroutine is null)
        {
            return;
        }

        StopCoroutine(refreshLayoutCoroutine);
        refreshLayoutCoroutine = null;
    }

    /// <summary>
    /// Rebuilds immediately and again one frame later, so the second pass picks up sizes that
    /// changed after the first.
    /// </summary>
    private IEnumerator C_RefreshLayout(params RectTransform[] content)
    {
        content.ForEach(c => LayoutRebuilder.ForceRebuildLayoutImmediate(c));
        yield return null;
        content.ForEach(c => LayoutRebuilder.ForceRebuildLayoutImmediate(c));
    }

    #endregion

    #region Info Panel

    /// <summary>
    /// Copies the room code into the label with spaces and colons removed. Example: "AB 12:CD"
    /// becomes "AB12CD".
    /// </summary>
    private void SetRoomId()
    {
        var codeArray = G.Sett.RoomCode.ToCharArray();
        var blacklist = new List<char> { ' ', ':' };
        roomId.text = string.Empty;
        for (var i = 0; i < codeArray.Length; i++)
        {
            var c = codeArray[i];
            if (blacklist.Contains(c))
            {
                continue;
            }

            roomId.text += c.ToString();
        }
    }

    public void CopyRoomId()
    {
        // The stripped label text is copied, while the popup shows the unstripped G.Sett.RoomCode.
        roomId.text.Copy();

        SettingsHandler.Instance.ShowHelpPopup($"Copied \"<size=25px>{G.Sett.RoomCode}</size>\" to clipboard", -1);
    }

    public void ToggleRoomCodeVisibility()
    {
        isRoomCodeHidden = !isRoomCodeHidden;
        roomIdContainer.SetActive(!isRoomCodeHidden);
    }

    #endregion

    #region Gamepad

    /// <summary>
    /// Keeps the coroutine handle so StopAddNavigation and OnDisable can stop it.
    /// </summary>
    public void AddNavigation(bool navigateToObject, int startingIndex = 0, bool enableNav = true, bool enableTabs = true) =>
        addNavigationCoroutine = StartCoroutine(C_AddNavigation(navigateToObject, startingIndex, enableNav, enableTabs));

    private void StopAddNavigation()
    {
        if (addNavigationCoroutine is null)
        {
            return;
        }

        StopCoroutine(addNavigationCoroutine);
        addNavigationCoroutine = null;
    }

    /// <summary>
    /// Waits one frame so activations made this frame are in place. It then builds gamepad
    /// navigation lists from the active role squares of whichever area is showing.
    /// </summary>
    private IEnumerator C_AddNavigation(bool navigateToObject, int startingIndex = 0, bool enableNav = true, bool enableTabs = true)
    {
        yield return null;
        List<GamepadNavigationGridElement> first;
        List<GamepadNavigationGridElement> second;

        if (containers[(int)EHelpPanelButton.Roles].activeInHierarchy)
        {
            // On the Roles tab, the active squares from roleParent and every gamemode group are
            // handed to the role panel's NavigationRoleUI as siblings.
            var roleSquares = roleParent.GetComponentsInChildren<RoleSquareHandler>().ToList<GamepadNavigationGridElement>();

            roleSquares.AddRange(gamemodesRoles.SelectMany(c => c.roleParent.GetComponentsInChildren<RoleSquareHandler>().ToList<GamepadNavigationGridElement>()));

            roleSquares.RemoveAll(data => !data.gameObject.activeInHierarchy);

            var menu = SettingsHandler.Instance.rolePanel;

            Debug.Log("helppanel");
            roleSquares.ForEach(e => e.DeselectButton());

            // The role panel is activated only briefly to assign the siblings, then closed again.
            menu.SetActive(true);

            Debug.Log(menu.GetComponentInChildren<NavigationRoleUI>(true));

            menu.GetComponentInChildren<NavigationRoleUI>(true).siblings = roleSquares;

            menu.SetActive(false);
            // The coroutine stops its own handle and clears the field, then ends before the draft
            // branch runs.
            StopAddNavigation();
            yield break;
        }

        if (draftUnavailableRoles.childCount > 0 || draftAvailableRoles.childCount > 0 || this.draftAllAvailableRoles.childCount > 0)
        {
            var availableRoles = draftAvailableRoles.GetComponentsInChildren<RoleSquareHandler>()
                .ToList<GamepadNavigationGridElement>().Where(data => data.gameObject.activeInHierarchy)
                .ToList();

            var allAvailableRoles = draftAllAvailableRoles.GetComponentsInChildren<RoleSquareHandler>()
                .ToList<GamepadNavigationGridElement>().Where(data => data.gameObject.activeInHierarchy)
                .ToList();
            // All-available squares are appended after the available ones, skipping any already
            // present.
            var finalAvailableRoles = availableRoles.Concat(allAvailableRoles.Except(availableRoles)).ToList();
            availableRoles = finalAvailableRoles;

            var unavailableRoles = draftUnavailableRoles.GetComponentsInChildren<RoleSquareHandler>()
                .ToList<GamepadNavigationGridElement>().Where(data => data.gameObject.activeInHierarchy)
                .ToList();

            // In Draft mode the available squares come first. Otherwise the unavailable squares
            // lead and the available squares follow.
            first = G.Sett.GameMode == EGameMode.Draft
                ? availableRoles
                : unavailableRoles;

            second = G.Sett.GameMode == EGameMode.Draft
                ? unavailableRoles
                : availableRoles;

            // Active gamemode-group squares are added to the second list unless already in it. In
            // Draft mode this extends the unavailable list itself.
            second.AddRange(gamemodesRoles
                .SelectMany(c => c.roleParent.GetComponentsInChildren<RoleSquareHandler>().ToList<GamepadNavigationGridElement>())
                .Where(data => data.gameObject.activeInHierarchy)
                .Except(second)
                .ToList());
        }
        else
        {
            var roleSquares = roleParent.GetComponentsInChildren<RoleSquareHandler>().ToList<GamepadNavigationGridElement>();

            // Ordinal sort by object name, so the order follows the "<role> s" names rather than
            // enum order.
            roleSquares.Sort((c1, c2) => String.Compare(c1.gameObject.name, c2.gameObject.name, StringComparison.Ordinal));

            // Removing a missing item is a no-op, so this is harmless when no "Goose s" square
            // exists.
            var remove = roleSquares.Find(g => g.gameObject.name.Equals("Goose s"));
            roleSquares.Remove(remove);

            first = roleSquares;
            second = null;
        }

        OnRolePanelClosed(first, second);
        EnableNavigation(enableNav, enableTabs);
    }

    /// <summary>
    /// First throws when no scroll rect is active. Otherwise the highlight images turn on only when
    /// the content is taller than the viewport. Example: a 650 content in a 400 viewport enables
    /// them.
    /// </summary>
    public void HighlightScroll()
    {
        var activeScroll = scrollRects.First(s => s.gameObject.activeInHierarchy);
        var fl = activeScroll.viewport.GetComponent<RectTransform>().rect.height;
        // The content is rebuilt before measuring, so the height comparison uses the current
        // layout.
        LayoutRebuilder.ForceRebuildLayoutImmediate(activeScroll.content);
        var ul = activeScroll.content.rect.height;

        scrollRectImages.ForEach(image => image.enabled = ul > fl);
    }

    #endregion
}
