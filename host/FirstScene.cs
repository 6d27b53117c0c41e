using Handlers.LoadingSceneHandlers;
using Managers;
using Managers.InfoManagers;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The first scene: the main manager (which lives across scenes) with its managers, and the loading
    /// scene's objects: its handler, the loading panel and the menu screens. Once they are up, the scene
    /// starts the game's start-up (MainManager.GGDInitCalls).
    /// </summary>
    public static partial class FirstScene
    {
        /// <summary>The screens of the menu manager, by index; those the start-up switches to are named.</summary>
        static readonly string[] menuNames =
        {
            "News", "Menu 1", "Menu 2", "Message", "Must Update", "Menu 5", "Menu 6", "Menu 7", "Menu 8", "Menu 9", "Menu 10",
            "Menu 11", "Loading Screen Message", "Chat", "Menu 14", "Chat Banned", "Menu 16", "Menu 17", "Menu 18", "Menu 19",
            "Mail Daemon", "Menu 21", "Menu 22", "Separate Message"
        };

        public static LoadingSceneHandler Build()
        {
            LoadingSceneHandler loadingScene = null;
            SceneBuilder.Build(SceneManager.GetActiveScene(), () => loadingScene = CreateObjects());
            CloseClientSettings();
            MainManager.I.GGDInitCalls(loadingScene);
            return loadingScene;
        }

        static LoadingSceneHandler CreateObjects()
        {
            GameObject main = Root("MainManager");
            MainManager manager = main.AddComponent<MainManager>();
            StartSettings.Apply(manager);
            manager.userInfoManager = Child<UserInfoManager>(main, "UserInfoManager");
            manager.photonMasterManager = Child<PhotonMasterManager>(main, "PhotonMasterManager");
            manager.unlockablesManager = Child<UnlockablesManager>(main, "UnlockablesManager");
            manager.roomManager = Child<RoomManager>(main, "RoomManager");
            // The local player's profile (its cosmetics kept as its own) and the players' presence its changes update.
            Child<Handlers.MenuSceneHandlers.PlayerProfileHandler>(main, "PlayerProfileHandler");
            Child<Handlers.GameHandlers.PlayerHandlers.PresenceHandler>(main, "PresenceHandler");
            GameCreatorObject();
            return SceneObjects(manager).loading;
        }

        /// <summary>
        /// The scene's own objects (all but those that live on: the main manager, the game creator, the input manager),
        /// built at the start and again whenever the first scene is loaded once a room is left.
        /// </summary>
        internal static (LoadingSceneHandler loading, scr_MenuManager menus) SceneObjects(MainManager manager)
        {
            GameObject loading = Root("LoadingScene");
            LoadingSceneHandler handler = loading.AddComponent<LoadingSceneHandler>();
            handler.loadingPanel = Child(loading, "Loading Panel");
            handler.loadingMessage = Child<TextMeshProUGUI>(handler.loadingPanel, "Loading Message");
            GameObject testMenu = Child(loading, "Test Menu");
            handler.testMenu.dropdown_Map = Dropdown(testMenu, "Map");
            handler.testMenu.dropdown_Mode = Dropdown(testMenu, "Mode");
            handler.testMenu.playerName = Child<TMP_InputField>(testMenu, "Player Name");
            handler.testMenu.randomizeSprites = Child<Toggle>(testMenu, "Randomize Sprites");
            handler.testMenu.playerColor = Child<TMP_Dropdown>(testMenu, "Player Color");
            handler.testMenu.lsd = Child<Toggle>(testMenu, "LSD");
            handler.testMenu.lsdImage = Child(testMenu, "LSD Image");
            handler.testMenu.chatBubble = Child<Toggle>(testMenu, "Chat Bubble");

            GameObject loadManager = Root("LoadManager");
            LoadingPanelHandler panel = Child<LoadingPanelHandler>(loadManager, "Loading");
            Set(panel, "background", Child<Image>(panel.gameObject, "Background"));
            Set(panel, "loading", Child(panel.gameObject, "Loading"));
            loadManager.AddComponent<LoadManager>().Loading = panel;

            scr_MenuManager menus = Root("Menus").AddComponent<scr_MenuManager>();
            foreach (string name in menuNames)
            {
                GameObject menu = Child(menus.gameObject, name);
                menu.SetActive(false);
                menus.menus.Add(menu);
            }
            MatchScene.CreateGameButton(menus.menus[0], manager.roomManager);
            BuildMenu(menus, manager);
            BuildMenuPanels(menus, manager);
            BuildLogin();
            BuildSocial(menus, manager);
            BuildProgress(menus, manager);
            return (handler, menus);
        }

        /// <summary>The menu's panels that its screens open (customization, store, settings...) and the input manager.</summary>
        static partial void BuildMenuPanels(scr_MenuManager menus, MainManager manager);

        /// <summary>A search filter: a gamepad-navigable element holding a dropdown.</summary>
        static GamepadNavigationGridElement Dropdown(GameObject parent, string name)
        {
            GamepadNavigationGridElement element = Child<GamepadNavigationGridElement>(parent, name);
            element.dropdown = element.gameObject.AddComponent<TMP_Dropdown>();
            return element;
        }
    }
}
