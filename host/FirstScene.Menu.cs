using Handlers.CommonHandlers.UIHandlers;
using Handlers.MenuSceneHandlers;
using Handlers.QuickPlayHandler;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The menu's objects, on the first scene (the start-up switches to the menu on the same scene): the menu scene's
    /// handler (its Start is the menu's entry point) with its rooms list, the main menu's screen handler with its
    /// canvases, the global panels with their popups, the quick-play handler, and the buttons of screen 0 with the
    /// targets the game names for them. Their places on the screen are in StartSettings.Menu.
    /// </summary>
    public static partial class FirstScene
    {
        static void BuildMenu(scr_MenuManager menus, MainManager manager)
        {
            ChatScreens(menus);

            // The menu's objects lie under screen 0, so they start when the start-up switches to it.
            GameObject canvas = MatchScene.Canvas(menus.menus[0], "Main Menu Canvas");

            // The main menu's screen: its start canvas (shown first), the nickname field and the version text.
            MainMenuScreenHandler screen = Child<MainMenuScreenHandler>(menus.menus[0], "MainMenuScreenHandler");
            CanvasGroup start = UI<CanvasGroup>(canvas, "Start Canvas");
            Set(screen, "startCanvas", start);
            Set(screen, "tutorialNotification", UI<Image>(start.gameObject, "Tutorial Badge"));
            screen.nicknames = new[] { NicknameField(start.gameObject) };
            screen.version = UI<TextMeshProUGUI>(start.gameObject, "Version");

            // The menu scene's handler, with the parts of its scene it reaches.
            GameObject menuScene = Child(menus.menus[0], "MenuSceneHandler");
            MenuSceneHandler handler = MatchScene.Parts(menuScene.AddComponent<MenuSceneHandler>());
            handler.roomsListHandler = RoomsList(canvas, manager, handler);
            handler.findGamePanel = FindGame(canvas);
            CodePanels(canvas);
            handler.regionsDropdown.AddOptions(StartSettings.MenuRegions);
            handler.regionsQuickPlayDropdown.AddOptions(StartSettings.MenuRegions);
            handler.menuTimersHandler = MatchScene.Parts(Child<MenuTimersHandler>(menuScene, "Menu Timers"));
            handler.quickPlayPanel = Child<QuickPlayPanelHandler>(canvas, "Quick Play Panel");
            handler.TryOnlineButton = TryOnlineButton(canvas, handler);
            handler.TryOnlineButton.fireButtonPress = Child(handler.TryOnlineButton.gameObject, "Fire");
            // The tutorials an offline menu offers: the first topic, and the play-all button (dimmed offline).
            TutorialButtonHandler firstTutorial = TutorialButton(canvas, "Tutorial");
            TutorialButtonHandler playAll = TutorialButton(canvas, "Tutorial Play All");
            UI<RawImage>(playAll.gameObject, "Play All");
            Set(handler, "availableTutorials", new[] { firstTutorial, playAll });
            TutorialButton(canvas, "Tutorial Duck");
            // The button reloading the player's data (its target is set by its handler's Init, at the menu's start).
            Button refreshData = MatchScene.Button(canvas, "Refresh Data", StartSettings.MenuButtons["Refresh Data"]);
            UserDataRefreshButton refresh = refreshData.gameObject.AddComponent<UserDataRefreshButton>();
            Set(refresh, "button", refreshData);
            Set(handler, "userDataRefreshButton", refresh);
            // The menu's lobby connections, public and private.
            DisconnectRooms connections = Child<DisconnectRooms>(menuScene, "Room Connections");
            connections.PublicConnected = Child<RoomConnection>(connections.gameObject, "Public");
            connections.PrivateConnected = Child<RoomConnection>(connections.gameObject, "Private");
            // The workshop's entrance, which an offline menu hides by name.
            Child(canvas, "WorkshopEntranceButton");

            // The global panels: the popups every error and prompt goes through (they live on: made once).
            if (!GlobalPanelsHandler.HasInstance)
            {
                GlobalPanelsHandler panels = MatchScene.Parts(Root("GlobalPanelsHandler").AddComponent<GlobalPanelsHandler>());
                StartSettings.Apply(panels);
                GameObject popupCanvas = MatchScene.Canvas(panels.gameObject, "Popup Canvas");
                popupCanvas.GetComponent<Canvas>().sortingOrder = StartSettings.PopupSortingOrder;
                var popups = new Utilities.SerializableDictionary<GenericPopupHandler.PopupVariant, GenericPopupHandler>();
                foreach (var variant in StartSettings.PopupVariants)
                    popups[variant] = Popup(popupCanvas, variant);
                Set(panels, "genericPopups", popups);
            }

            // The translation manager: the languages' files under StreamingAssets/<its directory> (none shipped: the
            // game's own localisation answers until a language is there).
            Velnodex.Translation.TranslationManager translations = Root("TranslationManager").AddComponent<Velnodex.Translation.TranslationManager>();
            translations.Settings = ScriptableObject.CreateInstance<Velnodex.Translation.TranslateScriptableObject>();
            translations.Settings.TranslationDirectory = StartSettings.TranslationDirectory;

            // The quick-play handler that the main manager holds.
            manager.qpHandler = Root("QuickPlayHandler").AddComponent<QuickPlayHandler>();

            // Screen 0's buttons, each calling the target the game names for it.
            Button(canvas, "Quick Play", handler.quickPlayPanel.QuickPlay);
            Button(canvas, "Explore", () => handler.Explore(StartSettings.ExploreMap));
            Button(canvas, "Lounge", handler.StartLounge);
            Button(canvas, "Refresh Rooms", handler.RefreshRooms);
            Button(canvas, "Join Room", handler.JoinRoom);
            Button(canvas, "Settings", screen.OpenClientSettings);
            Button(canvas, "Customize", () => screen.OpenCustomizationPanel(StartSettings.CustomizationSubTab));
            Button(canvas, "Shop", screen.OpenShopPanel);
            Button(canvas, "Discord", () => screen.OpenURL(StartSettings.DiscordUrl));
            Button(canvas, "Quit", screen.CloseApplication);
            BuildHosting(menus.menus[0], canvas, screen, handler, manager);
        }

        /// <summary>The chat check's screens (shown while loading goes on): their text says whether the account may chat.</summary>
        static void ChatScreens(scr_MenuManager menus)
        {
            foreach (var (screen, text) in StartSettings.ChatScreenTexts)
                UI<TextMeshProUGUI>(MatchScene.Canvas(menus.menus[screen], "Canvas"), "Message").text = text;
        }

        /// <summary>The find-game browser: its language, mode and map filters (in its filter menu, at their places), and its refresh, filter and join buttons.</summary>
        static FindGameHandler FindGame(GameObject canvas)
        {
            GameObject go = Child(canvas, "Find Game Browser");
            go.SetActive(false);
            FindGameHandler browser = go.AddComponent<FindGameHandler>();
            browser.filterMenu = UI<RectTransform>(go, "Filter Menu").gameObject;
            browser.filterMenu.SetActive(false);
            browser.languageFilterDropdown = FilterDropdown(browser.filterMenu, "Language Filter");
            browser.gameModeFilterDropdown = OptionsFilter(browser.filterMenu, "Mode Filter");
            browser.mapFilterDropdown = OptionsFilter(browser.filterMenu, "Map Filter");
            foreach (var (field, name) in new[] { ("refreshRoomsButton", "Find Refresh"), ("filterButton", "Find Filter"), ("joinGameButton", "Join Game") })
            {
                ModularUIButtonHandler button = MatchScene.Button(canvas, name, StartSettings.MenuButtons[name]).gameObject.AddComponent<ModularUIButtonHandler>();
                button.button = button.GetComponent<Button>();
                button.colorLibrary = StartSettings.ButtonColors;
                Set(browser, field, MatchScene.Parts(button));
            }
            go.SetActive(true);
            return browser;
        }

        /// <summary>A filter whose options its helper lays out under its option parent.</summary>
        static DropdownHelper OptionsFilter(GameObject parent, string name)
        {
            DropdownHelper helper = FilterDropdown(parent, name).gameObject.AddComponent<DropdownHelper>();
            helper.optionTranslateKeys = new string[0];
            helper.optionParent = UI<RectTransform>(helper.gameObject, "Options");
            return helper;
        }

        /// <summary>A dropdown of the filter menu at its place (StartSettings.FindFilters), its list's template under it.</summary>
        static TMP_Dropdown FilterDropdown(GameObject filterMenu, string name)
        {
            TMP_Dropdown dropdown = UI<TMP_Dropdown>(filterMenu, name);
            Place(dropdown.gameObject, StartSettings.FindFilters[name]);
            ListTemplate(dropdown, name);
            return dropdown;
        }

        /// <summary>The find-game panel (the lobby's panel, on its rooms tab) and its rooms list with the list's filters.</summary>
        static RoomsListHandler RoomsList(GameObject canvas, MainManager manager, MenuSceneHandler handler)
        {
            GameObject findGame = Child(canvas, "Find Game");
            LobbyMainPanelHandler lobby = MatchScene.Parts(findGame.AddComponent<LobbyMainPanelHandler>());
            lobby.createRoomButton = MenuButton(findGame, "Create Room");
            // The lobby's create-room button (selected once the rooms list empties) creates a room on the map set.
            lobby.createRoomButton.button.onClick.AddListener(() => handler.CreateRoom(false));
            GameObject listObject = Child(findGame, "Rooms List");
            listObject.SetActive(false);
            RoomsListHandler rooms = listObject.AddComponent<RoomsListHandler>();
            rooms.gameModeFilterDropdown = Filter(listObject, "Mode Filter", manager.gamemodeNameLookup);
            rooms.mapFilterDropdown = Filter(listObject, "Map Filter", manager.mapNameLookup);
            rooms.refreshRoomsButton = MenuButton(listObject, "Refresh");
            rooms.playButton = MenuButton(listObject, "Play");
            rooms.applyFilterButton = MenuButton(listObject, "Apply Filter");
            Set(rooms, "gamepadNavHelper", Child<GamepadNavHelper>(listObject, "Gamepad Nav"));
            MatchScene.Parts(rooms);
            // Set only while the filter panel is open.
            rooms.filterObjectToSelectWhenClosed = null;
            StartSettings.Apply(rooms);
            RoomRows(rooms);
            lobby.roomsList = rooms;
            listObject.SetActive(true);
            return rooms;
        }

        /// <summary>A UI object (laid out in a rectangle) holding T.</summary>
        static T UI<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        /// <summary>The menu's button: its button and image, and its parts.</summary>
        static MainUIButtonHandler MenuButton(GameObject parent, string name)
        {
            MainUIButtonHandler button = UI<MainUIButtonHandler>(parent, name);
            button.button = button.gameObject.AddComponent<Button>();
            return MatchScene.Parts(button);
        }

        /// <summary>A multi-select filter listing the names given, with its dropdown helper.</summary>
        static MultiSelectDropdown Filter(GameObject parent, string name, System.Collections.Generic.List<string> options)
        {
            MultiSelectDropdown dropdown = UI<MultiSelectDropdown>(parent, name);
            dropdown.gameObject.AddComponent<DropdownHelper>().optionTranslateKeys = new string[0];
            // Its list's template (hidden): the viewport's content holds the item with its label.
            RectTransform template = UI<RectTransform>(dropdown.gameObject, "Template");
            GameObject item = UI<RectTransform>(UI<RectTransform>(UI<RectTransform>(template.gameObject, "Viewport").gameObject, "Content").gameObject, "Item").gameObject;
            dropdown.itemText = UI<TextMeshProUGUI>(item, "Item Label");
            template.gameObject.SetActive(false);
            dropdown.template = template;
            dropdown.AddOptions(options);
            return dropdown;
        }

        /// <summary>A button of screen 0 at its place (StartSettings.MenuButtons), calling its target.</summary>
        static void Button(GameObject canvas, string name, UnityEngine.Events.UnityAction target) =>
            MatchScene.Button(canvas, name, StartSettings.MenuButtons[name]).onClick.AddListener(target);

        /// <summary>A popup of one variant (hidden): its text, its two buttons with their labels, its header, picture, details button and checkbox.</summary>
        static GenericPopupHandler Popup(GameObject parent, GenericPopupHandler.PopupVariant variant)
        {
            GameObject go = Child(parent, variant + " Popup");
            go.SetActive(false);
            GenericPopupHandler popup = variant == GenericPopupHandler.PopupVariant.TwoButtons
                ? go.AddComponent<GenericPopupCheckboxHandler>() : go.AddComponent<GenericPopupHandler>();
            var buttons = new Button[2];
            var labels = new TMP_Text[2];
            for (int i = 0; i < 2; i++)
            {
                buttons[i] = MatchScene.Button(go, "Button " + (i + 1), StartSettings.PopupButtons[i]);
                labels[i] = UI<TextMeshProUGUI>(buttons[i].gameObject, "Label");
            }
            Set(popup, "buttons", buttons);
            Set(popup, "buttonTexts", labels);
            GameObject header = UI<RectTransform>(go, "Header").gameObject;
            UI<TextMeshProUGUI>(header, "Header Text");
            Set(popup, "headerIcon", header);
            return MatchScene.Parts(popup);
        }
    }
}
