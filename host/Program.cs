using System;
using System.Linq;
using System.Reflection;
using Handlers.LoadingSceneHandlers;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Plays the Unity host's part: builds the first scene, starts the game's start-up and runs the player loop.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 && int.TryParse(args[0], out var n) ? n : 600;
            Debug.Log($"Host: running up to {frames} frames");
            if (Environment.GetEnvironmentVariable("HOST_INPUT") is string input && input.Length > 0) InputScript.Load(input);
            // A player's frames keep to the clock, so the backend's answers arrive in the frames they would.
            EngineLoop.RealTime = true;
            Start();
            int run = EngineLoop.Run(frames);
            var game = Managers.GameManagers.GameManager.Instance;
            Debug.Log(game != null
                ? $"Host: ran {run} frames; the match is {game.gameState} (round {game.RoundNumber}, winner {game.Winner})"
                  + (Handlers.GameHandlers.PlayerHandlers.PlayerController.LocalPlayerController is { } local ? $"; the player stands at {(Vector2)local.transform.position}" : "")
                : $"Host: ran {run} frames; the menu shows screen {Managers.scr_MenuManager.I.currentMenu}");
            return 0;
        }

        /// <summary>
        /// The start, as Unity runs it: the game's backend (its stand-in on this machine, serving this build's
        /// version), the [RuntimeInitializeOnLoadMethod] methods before and after the first scene, and the
        /// first scene, whose objects start the game's start-up. The player loop then runs it.
        /// </summary>
        public static LoadingSceneHandler Start()
        {
            Handlers.VerificationHandler.I.backendUrl = GameBackend.Start(StartSettings.Version);
            // The sign-in (the backend's address and the session) lives across the scenes.
            UnityEngine.Object.DontDestroyOnLoad(Handlers.VerificationHandler.I.gameObject);
            Environment.SetEnvironmentVariable("GGD_SERVICES_URL", GameServicesBackend.Start());
            GameBackend.LoadCatalog(System.IO.Path.Combine(System.AppContext.BaseDirectory, StartSettings.BackendCatalog));
            // Each map's game scene is built by the one builder, for the map the room is on.
            for (EMap map = 0; map < EMap.COUNT; map++) SceneBuilder.Hook(Extensions.MapToScene(map), MatchScene.Build);
            ResourcePrefabs.Add();
            RunInitializeOnLoadMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
            LoadingSceneHandler loadingScene = FirstScene.Build();
            OtherPlayers.Start(StartSettings.OtherPlayers, StartSettings.OtherRooms);
            RunInitializeOnLoadMethods(RuntimeInitializeLoadType.AfterSceneLoad);
            return loadingScene;
        }

        /// <summary>
        /// Calls the game's [RuntimeInitializeOnLoadMethod] methods of one load type, as Unity does at start.
        /// </summary>
        static void RunInitializeOnLoadMethods(RuntimeInitializeLoadType loadType)
        {
            var methods = typeof(SROptions).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == loadType);
            foreach (var method in methods) method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
