using System;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.LoadingSceneHandlers;
using Handlers.MenuSceneHandlers;
using Host;
using Managers;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program from the start, played by a player's input through the input queue (as HOST_INPUT's lines are), and
    /// the leave back to the scene the test began in.
    /// </summary>
    static class HostRun
    {
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) EngineLoop.RunFrame();
            return condition();
        }

        /// <summary>A player's press of the key or click at the place's centre.</summary>
        public static void Press(string control, Rect? place = null)
        {
            if (place is Rect at) InputQueue.Move("<Mouse>/position", new Vector2(at.x, at.y));
            InputQueue.Press(control);
            EngineLoop.RunFrame();
            InputQueue.Release(control);
            EngineLoop.RunFrame();
        }

        /// <summary>A click at the place's centre.</summary>
        public static void Click(Rect place) => Press("<Mouse>/leftButton", place);

        /// <summary>
        /// The deal is random: the engine's generator starts over (as ENGINE_RANDOM_SEED starts it) on the seed, whose first
        /// draws make the deal.
        /// </summary>
        public static void Seed(int seed) =>
            typeof(UnityEngine.Random).GetField("rng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, new System.Random(seed));

        /// <summary>Types the text key by key (shift held for capitals and "@").</summary>
        public static void Type(string text)
        {
            foreach (char c in text)
            {
                bool shift = c == '@' || char.IsUpper(c);
                string key = c switch { '@' => "2", '.' => "period", '-' => "minus", ' ' => "space", _ => char.ToLowerInvariant(c).ToString() };
                if (shift) InputQueue.Press("<Keyboard>/leftShift");
                Press("<Keyboard>/" + key);
                if (shift) InputQueue.Release("<Keyboard>/leftShift");
            }
        }

        /// <summary>A click on the object of that name (a bubble or a tile), at its place.</summary>
        public static void ClickOn(string name)
        {
            GameObject go = GameObject.Find(name);
            Assert.NotNull(go);
            Click(new Rect(go.transform.position.x, go.transform.position.y, 1, 1));
        }

        /// <summary>Host Game, the mode's bubble, the map's tile (through Change Map), Host: the room is made on them.</summary>
        public static void HostRoom(EGameMode mode, EMap map)
        {
            Click(StartSettings.HostPlaces["Host Game"]);
            ClickOn(mode + " Bubble");
            Click(StartSettings.HostPlaces["Change Map"]);
            ClickOn(map + " Tile");
            Click(StartSettings.HostPlaces["Host"]);
        }

        /// <summary>Program.Start, in real time until the menu's screen is up (the menu's, 0, once the loading screen has loaded).</summary>
        public static void StartToTheMenu(int screen = 0)
        {
            EngineLoop.RealTime = true;
            try
            {
                Program.Start();
                Assert.True(RunUntil(() => scr_MenuManager.I.currentMenu == screen && (screen != 0 || UnityEngine.Object.FindObjectOfType<LoadingSceneHandler>().isLoaded), 1800));
            }
            finally { EngineLoop.RealTime = false; }
        }

        /// <summary>StartToTheMenu, then on until the menu scene's handler is up.</summary>
        public static void StartToTheMenuScene()
        {
            StartToTheMenu();
            Assert.True(RunUntil(() => MenuSceneHandler.Instance != null, 60));
        }

        /// <summary>
        /// Program.Start to the lobby of the room Enter on the menu creates, the other players given following the local
        /// player in; the players' list starts over (the deal seats the players in the order they joined it).
        /// </summary>
        public static GameManager StartToTheLobby(int others)
        {
            PlayerController.PlayerControllers.Clear();
            PlayableEntity.PlayableEntities.Clear();
            StartToTheMenu();
            OtherPlayers.Start(others, 0);
            Press("<Keyboard>/enter");
            GameManager game = null;
            Assert.True(RunUntil(() => (game = GameManager.Instance) != null && game.IsInLobby(), 60));
            return game;
        }

        /// <summary>The local player (if a map's lobby spawned it), the main manager and the room go, then the scene the test began in is back.</summary>
        public static void Leave(string startScene)
        {
            EngineLoop.RealTime = false;
            if (PlayerController.LocalPlayerController is PlayerController local)
            {
                PlayableEntity.PlayableEntities.Remove(local.UserID);
                PlayerController.PlayerControllers.Remove(local.UserID);
            }
            LeaveTheRoom();
            EngineLoop.RunFrame(); // the room client hears the leave before the scene goes
            SceneManager.LoadScene(startScene);
            EngineLoop.RunFrame();
        }

        /// <summary>The local player's controller, the game scene's flag, the winning role, the main manager and the room go.</summary>
        public static void LeaveTheRoom()
        {
            PlayerController.LocalPlayerController = null;
            LocalPlayer.Instance.controller = null;
            MapManager.InGameScene = false;
            ClassicRole.winningRole = RoleType.None;
            if (MainManager.HasInstance) UnityEngine.Object.DestroyImmediate(MainManager.I.gameObject);
            PhotonNetwork.Disconnect();
        }

        /// <summary>The main manager with its room manager, and the maps' scenes hooked as the program hooks them.</summary>
        public static MainManager HookedMainManager()
        {
            var go = Frames.Inactive("MainManager");
            MainManager main = go.AddComponent<MainManager>();
            StartSettings.Apply(main);
            main.roomManager = go.AddComponent<RoomManager>();
            go.SetActive(true);
            for (EMap each = 0; each < EMap.COUNT; each++) SceneBuilder.Hook(Extensions.MapToScene(each), MatchScene.Build);
            return main;
        }

        /// <summary>A room on the map in the mode, made as the menu's create button makes it (the creation handler's map and mode).</summary>
        public static void CreateRoom(MainManager main, EMap map, EGameMode mode)
        {
            GameCreator.Instance.CreateHandler.LocationIndex = (int)map;
            GameCreator.Instance.CreateHandler.GameMode = mode;
            PhotonNetwork.ConnectToRegion("eu");
            main.roomManager.StartGame();
            Frames.Wait(0.1f);
        }
    }

    /// <summary>The exceptions logged while it lives, but the start-up's own (MainManager.GGDInitCalls, still running: the start's tests judge them).</summary>
    sealed class Faults : System.Collections.Generic.List<string>, IDisposable
    {
        public Faults() => Application.logMessageReceived += OnLog;
        void OnLog(string text, string stack, LogType type) { if (type == LogType.Exception && !stack.Contains("C_GGDInitCalls")) Add(text + "\n" + stack); }
        public void Dispose() => Application.logMessageReceived -= OnLog;
    }
}
