using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.PrefabAttachedHandlers;
using Managers;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The match's HUD (the game panel and what it holds): the settings cog, the help and chat buttons (and the help
    /// panel the help button opens), the task list
    /// with its toggle, the role icon, the HUD text, the minimap with its map panel, and the death stinger; the map's
    /// handlers point at them. The game's configuration and gameplay manager, which the minimap reads, and the
    /// level (how the name tags show the roles) lie on the scene too, and the game controls' keys are joined to their targets (MatchScene.Keys).
    /// </summary>
    public static partial class MatchScene
    {
        public static readonly Rect SettingsCog = new Rect(1860, 1030, 80, 80);
        public static readonly Rect HelpButton = new Rect(1760, 1030, 80, 80);
        public static readonly Rect HudChatButton = new Rect(1660, 1030, 80, 80);
        public static readonly Rect TasksButton = new Rect(300, 40, 200, 60);
        public static readonly Rect MiniMapButton = new Rect(120, 960, 200, 200);
        public static readonly Rect MapPanel = new Rect(960, 540, 1200, 800);
        public static readonly Rect RoleIcon = new Rect(1860, 300, 100, 100);
        public static readonly Rect HudText = new Rect(960, 860, 800, 60);
        public static readonly Rect HelpPanelPlace = new Rect(960, 540, 1600, 900);
        public static readonly Rect HelpClose = new Rect(1720, 950, 60, 60);

        static void BuildHud(MapManager map, GameObject hud)
        {
            GameObject game = Root("Game Config");
            game.AddComponent<GameConfigHandler>();
            game.AddComponent<GameplayManager>();
            game.AddComponent<Handlers.GameHandlers.PlayerHandlers.Classic>();
            // The match's clock, glitches and logic (a death reads its time, clears the glitches and marks the map's riddle).
            game.AddComponent<Handlers.GameHandlers.PlayerHandlers.GameTimer>();
            game.AddComponent<Handlers.GameHandlers.PlayerHandlers.GlitchManager>();
            game.AddComponent<GameLogicManager>();
            // The room's members (their names and teams, which the death stinger reads) and the HUD's hover descriptions.
            game.AddComponent<Handlers.LobbyHandlers.LobbyHandler>();
            HoverDescriptionsHandler hover = hud.AddComponent<HoverDescriptionsHandler>();
            hover.descriptionPanel = Child(hud, "Description Panel");
            hud.AddComponent<UserInputManager>();

            GamePanelHandler panel = Child<GamePanelHandler>(hud, "Game Panel");
            panel.gameObject.SetActive(false);
            map.gamePanel = panel.gameObject;
            Set(panel, "micButton", map.micButtons[0].gameObject);
            panel.settingsCog = HudButton(hud, "Settings Cog", SettingsCog, panel.OpenClientSettings, () =>
                global::Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.Instance.ClientSettingsPanel.gameObject.SetActive(true));
            map.helpPanelHandler = HelpPanel(hud);
            panel.helpButton = HudButton(hud, "Help", HelpButton, panel.OpenHelpPanel, () =>
            {
                map.helpPanelHandler.gameObject.SetActive(true);
                map.helpPanelHandler.OpenPanel();
            });
            panel.chatButton = HudButton(hud, "Chat", HudChatButton, panel.OpenChatPanel, () => map.chatPanelHandler?.OpenPanel());
            panel.chatButtonImage = panel.chatButton.GetComponent<Image>();
            TaskList(panel, map, hud);
            panel.uiRoleIconHandler = Parts(UiChild<UIRoleIconHandler>(hud, "Role Icon"));
            panel.uiRoleIconHandler.transform.position = new Vector3(RoleIcon.x, RoleIcon.y, 0f);
            Parts(panel);
            panel.gameObject.SetActive(true);

            HUDTextHandler text = UiChild<HUDTextHandler>(hud, "HUD Text");
            text.transform.position = new Vector3(HudText.x, HudText.y, 0f);
            Parts(text);
            map.miniMapHandler = MiniMap(hud);
            map.deathStingerSplash = DeathStinger(hud);
            if (MainManager.I.roomManager.GetCurrentGameMode() == EGameMode.Tutorial) TutorialGuide(hud);
            BindKeys(map, panel);
        }

        /// <summary>
        /// The help panel (hidden until the HUD's help button opens it; over the screen's middle, it takes the clicks that
        /// fall on it): its pages (the first, Info, shows the room's code and its mode with its most players), its
        /// animator and navigation, and its close button, which closes it and hides it (the close animation's end). The
        /// settings screen it belongs to (its role panel, its goose chance, its map features' view) lies beside it.
        /// </summary>
        static global::Handlers.SettingsHandler.HelpPanelHandler HelpPanel(GameObject hud)
        {
            GameObject setups = Child(hud, "Setups Menu");
            var settings = setups.AddComponent<global::Handlers.SettingsHandler.SettingsHandler>();
            settings.gooseChance = Child<global::Handlers.SettingsHandler.RoleChanceHandler>(setups, "Goose Chance");
            settings.rolePanel = Child(setups, "Role Panel");
            settings.rolePanel.SetActive(false);
            SetupsMenu menu = setups.AddComponent<SetupsMenu>();
            menu.MapFeatures = Child(setups, "Map Features");
            menu.MapFeatures.SetActive(false);

            Button frame = Button(hud, "Help Panel", HelpPanelPlace);
            GameObject go = frame.gameObject;
            Object.DestroyImmediate(frame);
            go.SetActive(false);
            var help = go.AddComponent<global::Handlers.SettingsHandler.HelpPanelHandler>();
            var pages = new GameObject[System.Enum.GetValues(typeof(global::Handlers.SettingsHandler.HelpPanelHandler.EHelpPanelButton)).Length];
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = UiChild<RectTransform>(go, ((global::Handlers.SettingsHandler.HelpPanelHandler.EHelpPanelButton)i).ToString()).gameObject;
                pages[i].SetActive(false);
            }
            Set(help, "containers", pages);
            GameObject code = UiChild<RectTransform>(pages[0], "Room Code").gameObject;
            Set(help, "roomIdContainer", code);
            Set(help, "roomId", UiChild<TextMeshProUGUI>(code, "Code"));
            Set(help, "gamemodeAndMaxPlayersText", UiChild<TextMeshProUGUI>(pages[0], "Mode And Players"));
            // The layouts it rebuilds while open: its pages' scroll views (none holds one here) and the roles' one.
            Set(help, "scrollRects", new ScrollRect[0]);
            Set(help, "roleScrollRect", UiChild<RectTransform>(pages[1], "Roles Scroll"));
            Set(help, "panelAnimator", go.AddComponent<Animator>());
            Set(help, "gamepadNavHelper", go.AddComponent<GamepadNavHelper>());
            help.gamemodesRoles = new System.Collections.Generic.List<global::Handlers.SettingsHandler.HelpValueGamemodeHandler>();
            Button(go, "Close", HelpClose).onClick.AddListener(() => { help.ClosePanel(); go.SetActive(false); });
            menu.helpPanel = help;
            return help;
        }

        /// <summary>A HUD button at its place; a click runs the game panel's response, then opens what it stands for.</summary>
        static GameObject HudButton(GameObject hud, string name, Rect place, UnityEngine.Events.UnityAction response, UnityEngine.Events.UnityAction open)
        {
            Button button = Button(hud, name, place);
            button.onClick.AddListener(response);
            button.onClick.AddListener(open);
            return button.gameObject;
        }

        /// <summary>
        /// The task list (bottom left): the duties' panel with its list (the object named TaskList, which the game panel
        /// finds, holding the list's content), the button that shows and hides it, and the task handler's task UI (an
        /// entry: the task's name), whose entries go under the list.
        /// </summary>
        static void TaskList(GamePanelHandler panel, MapManager map, GameObject hud)
        {
            var duties = UiChild<Image>(hud, "Duties");
            duties.raycastTarget = false;
            Set(panel, "dutiesRect", duties.rectTransform);
            Set(panel, "duitiesBG", duties);
            GameObject list = Child(duties.gameObject, "TaskList");
            GameObject tasks = UiChild<VerticalLayoutGroup>(list, "Tasks").gameObject;
            Set(list.AddComponent<TaskList>(), "content", tasks);
            Set(panel, "tasksList", tasks);
            ScrollRect scroll = list.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)tasks.transform;
            Set(panel, "tasksListScrollRect", scroll);
            Button(hud, "Tasks", TasksButton).onClick.AddListener(panel.TaskListToggleVisibility);

            if ((map as GameplayMapManager)?.tasksHandler is not TasksHandler handler) return;
            var prefabs = new GameObject("Task UI");
            prefabs.SetActive(false);
            prefabs.transform.SetParent(hud.transform, false);
            GameObject entry = Child(prefabs, "Task");
            entry.AddComponent<RectTransform>();
            Set(entry.AddComponent<TaskPrefabHandler>(), "taskText", UiChild<TextMeshProUGUI>(entry, "Name"));
            handler.taskUIPrefab = entry;
            handler.taskList = tasks.transform;
        }

        /// <summary>
        /// The minimap (top left; a click, or the map key, opens its map panel over the screen's middle): its layer for
        /// the map's one dimension (a world unit a pixel, centred), the player's dot, and the panel with its map, its
        /// target and blood moon images (two each, as the panel reads them) and its room label.
        /// </summary>
        static MiniMapHandler MiniMap(GameObject hud)
        {
            GameObject go = Child(hud, "MiniMap");
            go.SetActive(false);
            go.AddComponent<RectTransform>();
            go.transform.position = new Vector3(MiniMapButton.x, MiniMapButton.y, 0f);
            MiniMapHandler miniMap = go.AddComponent<MiniMapHandler>();
            UIMapHandler panel = UiChild<UIMapHandler>(go, "Map Panel");
            panel.gameObject.SetActive(false);
            Button mapArea = Button(panel.gameObject, "Map", MapPanel);
            Object.DestroyImmediate(mapArea);
            Set(panel, "map", mapArea.GetComponent<Image>());
            Set(panel, "targetImages", new[] { UiChild<Image>(panel.gameObject, "Target A"), UiChild<Image>(panel.gameObject, "Target B") });
            Set(panel, "bloodMoonImages", new[] { UiChild<Image>(panel.gameObject, "Blood Moon A"), UiChild<Image>(panel.gameObject, "Blood Moon B") });
            Set(panel, "miniMaps", new SerializableDictionary<EMapDimension, MiniMapHandler.BaseMiniMapLayer>());
            Parts(panel);
            Set(miniMap, "blipImage", UiChild<Image>(mapArea.gameObject, "Player Dot"));
            var layer = new MiniMapHandler.RoomMiniMapLayer { baseLayer = StartSettings.MiniMapLayer() };
            Set(miniMap, "currentLayer", layer);
            Set(miniMap, "miniLayers", new SerializableDictionary<EMapDimension, MiniMapHandler.RoomMiniMapLayer> { { EMapDimension.Default, layer } });
            Parts(miniMap);
            // The minimap's button lies over its parts.
            Button(go, "Open Map", MiniMapButton).onClick.AddListener(miniMap.TogglePanel);
            go.SetActive(true);
            return miniMap;
        }

        /// <summary>The death stinger (hidden until a death): its backdrop, the killer's and the victim's names, its animation.</summary>
        static DeathStingerSplash DeathStinger(GameObject hud)
        {
            GameObject go = Child(hud, "Death Stinger");
            go.SetActive(false);
            DeathStingerSplash splash = go.AddComponent<DeathStingerSplash>();
            GameObject backDrop = Child(go, "Back Drop");
            backDrop.AddComponent<SpriteRenderer>();
            Set(splash, "backDrop", backDrop);
            return Parts(splash);
        }
    }
}
