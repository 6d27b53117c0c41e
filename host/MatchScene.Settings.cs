using System;
using System.Collections;
using System.Reflection;
using Handlers;
using Handlers.SettingsHandler;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Velnodex;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        /// <summary>The lobby's settings button (top right) and the settings panel's rows' buttons (on the left).</summary>
        public static readonly Rect SettingsButton = new Rect(1400, 1020, 160, 60);
        public static readonly Rect DucksDownButton = new Rect(120, 700, 60, 60);
        public static readonly Rect DucksUpButton = new Rect(280, 700, 60, 60);
        public static readonly Rect KillCooldownDownButton = new Rect(120, 600, 60, 60);
        public static readonly Rect KillCooldownUpButton = new Rect(280, 600, 60, 60);
        public static readonly Rect NeutralsDownButton = new Rect(120, 500, 60, 60);
        public static readonly Rect NeutralsUpButton = new Rect(280, 500, 60, 60);

        /// <summary>
        /// The lobby's game settings, in the HUD: the lobby panel with its settings button, which opens the map's
        /// settings panel (MapManager.OpenClientSettings), and the panel (NewSettingsPanelHandler, the room client's
        /// settings handler) with the parts its loading, opening and sending read: its modes (the host's and the
        /// master's), the role square it makes one of for each role, its role sorting and search, its navigation, the
        /// teams panel, the presets, the automatic ducks' and neutrals' counters, and its rows: the number of ducks,
        /// the kill cooldown and the number of neutrals, each a counter with its down and up buttons. A row changed sends the settings
        /// (every setting, SendSettings(true)).
        /// </summary>
        static void LobbySettings(MapManager map, GameObject hud, RoomClient room)
        {
            // The lobby panel (a singleton) is the one the lobby's chat is on (MatchScene.Chat), when the scene holds it.
            LobbyPanelHandler lobby = hud.GetComponentInChildren<LobbyPanelHandler>(true) ?? Deep<LobbyPanelHandler>(hud, "Lobby Panel");
            Button open = Button(lobby.gameObject, "Settings", SettingsButton);
            Set(lobby, "settingsButton", open.transform);
            open.onClick.AddListener(map.OpenClientSettings);
            Set(Deep<UIMenuHandler>(hud, "Menu"), "currentScreen", UIMenuHandler.Screens.Room);

            Deep<UISoundManager>(hud, "UI Sounds");
            NewSettingsPanelHandler panel = Deep<NewSettingsPanelHandler>(hud, "Settings Panel");
            Set(panel, "rolesGroup", Deep<SettingGroupHandler>(panel.gameObject, "Roles Group"));
            Set(panel, "roleSortingHandler", Deep<CycleSettingHandler>(panel.gameObject, "Role Sorting"));
            Set(panel, "manageTeamsContentPanel", Deep<TLCTeamsPanelHandler>(panel.gameObject, "Teams"));
            panel.numberOfDucksSlider = Deep<CounterSliderSettingValueHandler>(panel.gameObject, "Automatic Ducks");
            panel.numberOfNeutralsSlider = Deep<CounterSliderSettingValueHandler>(panel.gameObject, "Automatic Neutrals");
            map.settingsPanelHandler = panel;
            room.SettingsHandler = panel;
            room.MapHandler = Graphic<GameMapHandler>(hud, "Room Map");
            // The room screen's online overlay, with its online settings (which F2 hides; the panel's opening closes the overlay).
            Image online = Graphic<Image>(hud, "Online Overlay");
            online.raycastTarget = false;
            TextMeshProUGUI onlineSettings = Graphic<TextMeshProUGUI>(online.gameObject, nameof(Velnodex) + "Online");
            onlineSettings.text = "Online";
            onlineSettings.raycastTarget = false;
            room.OnlineHandler = online;
            var mapModes = new System.Collections.Generic.List<GameModeHandler>();
            GameModesData modes = StartSettings.SettingsModes();
            Set(panel, "gameModesData", modes);
            panel.gameSettings = new Objects.GameSettings();
            foreach (EGameMode mode in StartSettings.PanelModes)
            {
                GameModeHandler handler = Deep<GameModeHandler>(panel.gameObject, mode + " Mode");
                handler.mode = mode;
                handler.GamepadNavHelper = Deep<GamepadNavHelper>(handler.gameObject, "Navigation");
                handler.gameObject.AddComponent<GamepadNavigationHelper>();
                StartSettings.Apply(handler);
                mapModes.Add(handler);
            }
            // The maps' settings (EGameMap's one, Pennywall, whose modes the master mode takes): the panel's modes.
            panel.mapSettings = new[] { new Objects.MapSettings { gameModeHandlers = mapModes.ToArray() } };

            var assets = new GameObject("Role Square Prefab");
            assets.SetActive(false);
            RoleSquareSettingsHandler square = Graphic<RoleSquareSettingsHandler>(assets, "Role Square");
            square.id = "";
            square.gameObject.AddComponent<GridElementSortHandler>();
            Set(panel, "roleSettingPrefab", square);

            Transform roles = (Transform)Get(panel, "rolesContent");
            ((ScrollRect)Get(panel, "rolesScroll")).content = (RectTransform)roles;
            SettingGroupHandler group = (SettingGroupHandler)Get(panel, "rolesGroup");
            var groupNavigation = group.gameObject.AddComponent<GamepadNavigationHelper>();
            for (int i = 0; i < 4; i++)
            {
                SettingObjectHandler setting = Deep<SettingObjectHandler>(Deep<VerticalLayoutGroup>(group.gameObject, "Column " + i).gameObject, "Setting");
                group.settings.Add(setting);
                groupNavigation.settings.Add(setting.gameObject);
            }
            GameObject filters = (GameObject)Get(panel, "topFilterBar");
            GamepadNavHelper filterNavigation = Graphic<GamepadNavHelper>(filters, "Navigation");
            UI(filterNavigation.gameObject, "Search");
            Graphic<GamepadNavHelper>(UI(filterNavigation.gameObject, "Sort"), "Navigation");
            StartSettings.Apply((CycleSettingHandler)Get(panel, "roleSortingHandler"));
            GamepadNavHelper navigation = Deep<GamepadNavHelper>(UI(panel.gameObject, "Settings Grid"), "Navigation");
            navigation.gameObject.AddComponent<GridLayoutGroup>();
            Set(panel, "gamepadNavHelper", navigation);
            panel.PresetsPanelHandler = Deep<PresetPanelHandler>(panel.gameObject, "Presets");
            Set(panel, "extraObjects", new SerializableDictionary<int, NewSettingsPanelHandler.ExtraGamepadSettingsObjects>
                { [0] = new NewSettingsPanelHandler.ExtraGamepadSettingsObjects { extras = new[] { UI(panel.gameObject, "Presets Tab").transform } } });
            Deep<NewSMM>(panel.gameObject, "Modes Menu");
            TeamsPanel((TLCTeamsPanelHandler)Get(panel, "manageTeamsContentPanel"));

            SettingRow(panel, "NumberOfDucks", DucksDownButton, DucksUpButton, StartSettings.Apply);
            SettingRow(panel, "KillCooldown", KillCooldownDownButton, KillCooldownUpButton, StartSettings.Apply);
            SettingRow(panel, "NumberOfNeutrals", NeutralsDownButton, NeutralsUpButton, StartSettings.Apply);
            RolesTab(panel);
        }

        /// <summary>
        /// The panel's roles tab: its button (the roles category's toggle) opens and closes its page, which holds the
        /// roles' grid (the scroll's content) with a square of each role the tab shows. A square's maybe-toggle is the
        /// square's button: a click turns the role on (or off), the square shows it selected, and the panel sends it.
        /// </summary>
        static void RolesTab(NewSettingsPanelHandler panel)
        {
            GameObject page = UI(panel.gameObject, "Roles Page");
            Place(page.AddComponent<Image>(), StartSettings.LobbyRolesPage);
            CategoryHandler tab = Graphic<CategoryHandler>(panel.gameObject, "Roles Tab");
            Place(tab.gameObject.AddComponent<Image>(), StartSettings.LobbyRolesTab);
            tab.toggle = tab.gameObject.AddComponent<Toggle>();
            tab.container = page;
            Fill(tab);
            tab.toggle.onValueChanged.AddListener(tab.ChangeSelectedCategory);
            Set(panel, "rolesCategory", tab);

            var scroll = (ScrollRect)Get(panel, "rolesScroll");
            scroll.transform.SetParent(page.transform, false);
            scroll.content.SetParent(scroll.transform, false);
            GridLayoutGroup grid = scroll.content.gameObject.AddComponent<GridLayoutGroup>();
            Place(grid, StartSettings.LobbyRoleGrid);
            grid.cellSize = StartSettings.LobbyRoleCell;
            grid.spacing = StartSettings.LobbyRoleSpacing;
            var squares = new System.Collections.Generic.List<RoleSquareSettingsHandler>();
            foreach (RoleType role in StartSettings.LobbyRoles)
            {
                RoleSquareSettingsHandler square = Graphic<RoleSquareSettingsHandler>(grid.gameObject, role + " Square");
                square.id = role.ToString();
                square.RoleSettingsTextShower = square.titleText = Graphic<TextMeshProUGUI>(square.gameObject, "Title");
                square.titleText.raycastTarget = false;
                Fill(square);
                square.gameObject.AddComponent<Image>();
                MaybeToggleSettingValueHandler toggle = square.gameObject.AddComponent<MaybeToggleSettingValueHandler>();
                toggle.button = square.gameObject.AddComponent<Button>();
                Fill(toggle);
                square.GenerateRole(role, null, null, null);
                square.onChangeSetting.AddListener(() => panel.SendSettings(true));
                squares.Add(square);
            }
            Set(panel, "allRoles", squares);
        }

        /// <summary>A row of the panel: the setting of the id, its counter between its down and up buttons.</summary>
        static void SettingRow(NewSettingsPanelHandler panel, string id, Rect down, Rect up, Action<SettingObjectHandler, CounterSettingValueHandler> values)
        {
            GameObject go = UI(panel.gameObject, id + " Setting");
            SettingObjectHandler setting = go.AddComponent<SettingObjectHandler>();
            setting.id = id;
            CounterSettingValueHandler counter = go.AddComponent<CounterSettingValueHandler>();
            counter.downButton = Button(go, "Down", down);
            counter.upButton = Button(go, "Up", up);
            GameObject text = UI(go, "Count");
            text.transform.position = new Vector3((down.x + up.x) / 2, down.y, 0f);
            counter.counter = text.AddComponent<TextMeshProUGUI>();
            values(setting, counter);
            setting.onChangeSetting.AddListener(() => panel.SendSettings(true));
        }

        /// <summary>The teams panel's parts its refresh reads: its frame, a team container and the gamepad cursor.</summary>
        static void TeamsPanel(TLCTeamsPanelHandler teams)
        {
            GameObject frame = ((RectTransform)Get(teams, "mainFrame")).gameObject;
            Deep<VerticalLayoutGroup>(frame, "Column");
            Set(teams, "teamContainers", new[] { Deep<VerticalLayoutGroup>(frame, "Team").gameObject });
            Set(teams, "gamepadCursor", Deep<GamepadCursor>(teams.gameObject, "Cursor"));
        }

        /// <summary>
        /// A UI child holding T, filled as its prefab would be: the engine's parts it serializes (objects, transforms,
        /// images, texts, widgets), art only (they take no clicks); its texts empty, its lists and arrays empty. The game's
        /// own parts are built by the callers.
        /// </summary>
        static T Deep<T>(GameObject parent, string name) where T : MonoBehaviour
        {
            T component = Graphic<T>(parent, name);
            Fill(component);
            return component;
        }

        /// <summary>A UI child: an object with its rectangle.</summary>
        static GameObject UI(GameObject parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static void Fill(MonoBehaviour component)
        {
            for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    // Only what Unity serializes (public or [SerializeField]) comes with the prefab; its texts are empty.
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)) || field.IsNotSerialized) continue;
                    object value = field.GetValue(component);
                    if (value != null && !(value is UnityEngine.Object o && !o)) continue;
                    Type kind = field.FieldType == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : field.FieldType;
                    // Engine parts, and the game's own kinds of the engine's widgets (a slider that plays sounds).
                    bool engine = typeof(Component).IsAssignableFrom(kind) && !kind.IsAbstract
                        && ((kind.Namespace ?? "").StartsWith("UnityEngine") || kind.Namespace == "TMPro" || typeof(Selectable).IsAssignableFrom(kind));
                    if (kind == typeof(GameObject) || engine)
                    {
                        GameObject part = UI(component.gameObject, field.Name);
                        Component added = kind == typeof(GameObject) || kind == typeof(Transform) || kind == typeof(RectTransform) ? null : part.AddComponent(kind);
                        // A part is art only: it takes no clicks.
                        if (added is Graphic graphic) graphic.raycastTarget = false;
                        field.SetValue(component, kind == typeof(GameObject) ? part : added == null ? part.transform : added);
                    }
                    else if (kind == typeof(string))
                        field.SetValue(component, "");
                    else if (kind.IsArray)
                        field.SetValue(component, Array.CreateInstance(kind.GetElementType(), 0));
                    else if (typeof(IList).IsAssignableFrom(kind) && kind.GetConstructor(Type.EmptyTypes) != null)
                        field.SetValue(component, Activator.CreateInstance(kind));
                }
            if (component is ModularUIButtonHandler button)
                button.colorLibrary = new[] { Color.white, Color.white, Color.white, Color.white, Color.white };
        }
    }
}
