using System.Collections.Generic;
using System.Linq;
using Coffee.UIEffects;
using Handlers.MenuSceneHandlers;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The game creator (the choice of the game the menu makes, which lives on across the scenes), and the menu's
    /// screens where a player picks a mode and a map and hosts the room: screen 0's Host Game button opens the mode
    /// select screen (ModeSelectHandler, a bubble a mode); a bubble clicked shows the create-game screen
    /// (CreateGameHandler: the mode and map chosen; Host, HostButtonHandler; Find, HostFindHandler, quick play in that
    /// mode), whose map button opens the map grid (MapSelectionGridHandler, a tile a map). Screen 0 also holds quick play's
    /// mode tiles (QuickPlayGameModeObject). Places and data are in StartSettings.Host.
    /// </summary>
    public static partial class FirstScene
    {
        /// <summary>The game creator with its creation handler: it lives on across the scenes, so it is made once.</summary>
        static void GameCreatorObject()
        {
            if (GameCreator.HasInstance) return;
            GameObject creator = Root("GameCreator");
            creator.AddComponent<CreateRoomHandler>();
            creator.AddComponent<GameCreator>().persistent = true;
        }

        static void BuildHosting(GameObject menu, GameObject menuCanvas, MainMenuScreenHandler screen, MenuSceneHandler handler, MainManager manager)
        {
            MapsData maps = ScriptableObject.CreateInstance<MapsData>();
            maps.mapsInfo = StartSettings.MenuMaps();
            GameModesData modes = ScriptableObject.CreateInstance<GameModesData>();
            Dictionary<EGameMode, GameModeData> offered = StartSettings.MenuModes(maps.mapsInfo[0]);
            modes.modesMenu = new Utilities.SerializableDictionary<EGameMode, GameModeData>();
            foreach (var (mode, data) in offered) modes.modesMenu[mode] = data;
            // The game's kernel holds the modes the mode select screen lists.
            Root("GameKernel").AddComponent<GameKernelHandler>().gameModeData = offered;

            GameObject canvas = MatchScene.Canvas(menu, "Hosting Canvas");
            canvas.GetComponent<Canvas>().sortingOrder = StartSettings.HostingSortingOrder;
            CanvasGroup modeScreen = HostScreen(canvas, "Mode Select"), createScreen = HostScreen(canvas, "Create Game"), mapScreen = HostScreen(canvas, "Map Select");
            HostButton(menuCanvas, "Host Game", () => screen.TransitionTo(modeScreen));

            ModeSelectHandler modeSelect = ModeSelect(modeScreen.gameObject, screen, modes);
            HostButton(modeScreen.gameObject, "Back", () => screen.TransitionTo(screen.GetStartScene()));

            // The create-game screen: the choice shown, and the buttons that change it, host it or find a game of its mode.
            CreateGameHandler create = createScreen.gameObject.AddComponent<CreateGameHandler>();
            Set(create, "modeSelectHandler", modeSelect);
            Set(create, "modeNameText", HostText(createScreen.gameObject, "Mode Name"));
            Set(create, "mapNameText", HostText(createScreen.gameObject, "Map Name"));
            MatchScene.Parts(create);
            MapSelectionGridHandler grid = MapGrid(mapScreen.gameObject, maps);
            HostButtonHandler host = createScreen.gameObject.AddComponent<HostButtonHandler>();
            host.modeSelectHandler = modeSelect;
            host.mapHandler = grid;
            HostFindHandler find = createScreen.gameObject.AddComponent<HostFindHandler>();
            find.findButtonObj = HostButton(createScreen.gameObject, "Find", handler.quickPlayPanel.QuickPlay);
            find.findButton = find.findButtonObj.gameObject.AddComponent<ModularUIButtonHandler>();
            find.findButton.button = find.findButtonObj;
            find.findButton.colorLibrary = StartSettings.ButtonColors;
            MatchScene.Parts(find.findButton);
            find.findButtonUnlockLevelText = HostText(createScreen.gameObject, "Find Level").gameObject;
            find.findButtonUnlockLevelText.SetActive(false);
            HostButton(createScreen.gameObject, "Change Mode", () => screen.TransitionTo(modeScreen));
            HostButton(createScreen.gameObject, "Change Map", () => screen.TransitionTo(mapScreen));
            HostButton(createScreen.gameObject, "Host", host.HostGameFromModeSelectHandler);
            HostButton(createScreen.gameObject, "Back", () => screen.TransitionTo(screen.GetStartScene()));
            HostButton(mapScreen.gameObject, "Back", () => screen.TransitionTo(createScreen));

            // A bubble clicked: the menu keeps the mode, and the create-game screen shows (before the bubble's own click
            // tells it the mode) with Find open or not for the mode.
            foreach (ModeSelectButton bubble in modeScreen.GetComponentsInChildren<ModeSelectButton>(true))
            {
                EGameMode mode = (EGameMode)bubble.transform.GetSiblingIndex();
                bubble.GetComponent<Button>().onClick.AddListener(() =>
                {
                    handler.UpdateGamemode(mode);
                    screen.TransitionTo(createScreen);
                    create.TransitionedTo();
                    find.PublicFindLevelOption();
                });
            }
            // A tile clicked: the menu keeps the map, and the create-game screen shows it (before the tile's own click
            // makes it the grid's choice).
            for (int i = 0; i < grid.gridElements.Length; i++)
            {
                MapsData.MapBubble map = maps.mapsInfo[i];
                grid.gridElements[i].GetComponent<Button>().onClick.AddListener(() =>
                {
                    handler.ChangeLevelSelected(map.mapId);
                    screen.TransitionTo(createScreen);
                    modeSelect.SelectMap(map);
                });
            }

            QuickPlayTiles(handler.quickPlayPanel.gameObject, manager.QuickPlayData);
        }

        /// <summary>A hosting screen (hidden until the menu's screen handler moves to it): its backdrop takes the clicks that fall on it.</summary>
        static CanvasGroup HostScreen(GameObject canvas, string name)
        {
            CanvasGroup group = UI<CanvasGroup>(canvas, name);
            Image backdrop = UI<Image>(group.gameObject, "Backdrop");
            backdrop.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            backdrop.rectTransform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            group.gameObject.SetActive(false);
            return group;
        }

        /// <summary>
        /// The mode select screen: its title and description, and a bubble a mode (in the modes' order): the bubble's
        /// button with its trigger and selection helper, its backing, its image and its lock (shown on a mode not playable).
        /// </summary>
        static ModeSelectHandler ModeSelect(GameObject screenObject, MainMenuScreenHandler screen, GameModesData modes)
        {
            ModeSelectHandler modeSelect = screenObject.AddComponent<ModeSelectHandler>();
            modeSelect.title = HostText(screenObject, "Mode Title");
            modeSelect.description = HostText(screenObject, "Mode Description");
            Set(modeSelect, "menuScreenHandler", screen);
            Set(modeSelect, "modesData", modes);
            GameObject row = UI<RectTransform>(screenObject, "Bubbles").gameObject;
            var bubbles = new List<GameObject>();
            foreach (var (mode, data) in modes.modesMenu)
            {
                Button button = MatchScene.Button(row, mode + " Bubble", Step(StartSettings.HostPlaces["Mode Bubble"], bubbles.Count, StartSettings.ModeBubbleStep));
                button.gameObject.AddComponent<SelectAndInputHelper>();
                ModeSelectButton bubble = button.gameObject.AddComponent<ModeSelectButton>();
                Set(bubble, "pointerTrigger", button.gameObject.AddComponent<EventTrigger>());
                Set(bubble, "button", button);
                button.gameObject.AddComponent<MainUIButtonHandler>().button = button;
                data.menuInfos.Bubble = UI<Image>(button.gameObject, "Back");
                data.menuInfos.Image = UI<Image>(button.gameObject, "Image");
                data.menuInfos.Image.gameObject.AddComponent<UIShadow>();
                GameObject locks = UI<RectTransform>(button.gameObject, "Unusable").gameObject;
                UI<Image>(locks, "Lock");
                UI<Image>(locks, "Ranked Lock");
                bubbles.Add(button.gameObject);
            }
            Set(modeSelect, "bubblesPool", bubbles.ToArray());
            return modeSelect;
        }

        /// <summary>
        /// The map grid: a tile a map (its button with its trigger, picture, title, borders and lock cover), the chosen map's
        /// details (title, description, players, features) and its play, unlock and why-offline buttons (no targets here).
        /// </summary>
        static MapSelectionGridHandler MapGrid(GameObject screenObject, MapsData maps)
        {
            MapSelectionGridHandler grid = screenObject.AddComponent<MapSelectionGridHandler>();
            Set(grid, "mapsData", maps);
            GameObject details = UI<RectTransform>(screenObject, "Map Details").gameObject;
            Set(grid, "mapDetails", details.GetComponent<RectTransform>());
            Set(grid, "title", HostText(details, "Map Title"));
            foreach (string part in new[] { "description", "recommendedPlayers", "features" })
                Set(grid, part, UI<TextMeshProUGUI>(details, part));
            details.SetActive(false);
            grid.playButton = MenuButton(screenObject, "Play");
            grid.UnlockMapButton = MenuButton(screenObject, "Unlock Map");
            grid.WhyAmIOfflineButton = MenuButton(screenObject, "Why Am I Offline");
            var tiles = new MapSelectionGridElement[maps.mapsInfo.Length];
            for (int i = 0; i < tiles.Length; i++)
            {
                Button button = MatchScene.Button(screenObject, maps.mapsInfo[i].name + " Tile", Step(StartSettings.HostPlaces["Map Tile"], i, StartSettings.MapTileStep));
                MapSelectionGridElement tile = button.gameObject.AddComponent<MapSelectionGridElement>();
                Set(tile, "pointerTrigger", button.gameObject.AddComponent<EventTrigger>());
                Set(tile, "button", button);
                MatchScene.Parts(tile);
                tile.lockScreenHandler = UI<MapLockScreenHandler>(tile.lockScreen, "Lock Screen Handler");
                tile.lockScreenHandler.lockedRemain = UI<RectTransform>(tile.lockScreen, "Locked Remain").gameObject;
                tiles[i] = tile;
            }
            grid.gridElements = tiles;
            return grid;
        }

        /// <summary>
        /// Quick play's mode tiles, under the quick play panel: one for each mode the quick play list has on, bound to its
        /// place in the list (its picture, name, difficulty stars, level note, highlight).
        /// </summary>
        static void QuickPlayTiles(GameObject panel, Objects.QuickPlayElements quickPlay)
        {
            GameObject row = UI<RectTransform>(panel, "Quick Play Modes").gameObject;
            int shown = 0;
            for (int i = 0; i < quickPlay.QuickPlayGameModeList.Length; i++)
            {
                if (!quickPlay.QuickPlayGameModeList[i].Enabled) continue;
                Rect place = Step(StartSettings.HostPlaces["Quick Play Tile"], shown++, StartSettings.QuickPlayTileStep);
                Button button = MatchScene.Button(row, quickPlay.QuickPlayGameModeList[i].Name + " Tile", place);
                QuickPlayGameModeObject tile = button.gameObject.AddComponent<QuickPlayGameModeObject>();
                tile.PanelEventTrigger = button;
                tile.DifficultyStarImages = Enumerable.Range(1, 3).Select(star => UI<Image>(button.gameObject, "Star " + star)).ToArray();
                MatchScene.Parts(tile);
                tile.AttachQPGameModeIndex(i, quickPlay.QuickPlayGameModeList[i]);
            }
        }

        /// <summary>A hosting button at its place (StartSettings.HostPlaces), calling its target.</summary>
        static Button HostButton(GameObject parent, string name, UnityEngine.Events.UnityAction target)
        {
            Button button = MatchScene.Button(parent, name, StartSettings.HostPlaces[name]);
            button.onClick.AddListener(target);
            return button;
        }

        /// <summary>A text at its place (StartSettings.HostPlaces).</summary>
        static TextMeshProUGUI HostText(GameObject parent, string name)
        {
            TextMeshProUGUI text = UI<TextMeshProUGUI>(parent, name);
            Rect place = StartSettings.HostPlaces[name];
            text.rectTransform.sizeDelta = place.size;
            text.rectTransform.position = new Vector3(place.x, place.y, 0f);
            return text;
        }

        /// <summary>The place of the n-th item of a grid that starts at the first place and steps (x, y) with so many a row.</summary>
        static Rect Step(Rect first, int n, (float x, float y, int perRow) step) =>
            new Rect(first.x + n % step.perRow * step.x, first.y + n / step.perRow * step.y, first.width, first.height);
    }
}
