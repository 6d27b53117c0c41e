using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Host;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Maps
{
    /// <summary>
    /// The program from the start up to a game on a map in a mode, hosted by a player's clicks (Host Game, the mode's
    /// bubble, Change Map, the map's tile, Host, then the lobby's Start); the exceptions logged are kept. Disposing it
    /// leaves the room and the scene.
    /// </summary>
    sealed class MapStage : IDisposable
    {
        public readonly Faults Errors = new Faults();
        readonly string startScene = SceneManager.GetActiveScene().name;

        public PlayerController Local => PlayerController.LocalPlayerController;

        public MapStage(EMap map, EGameMode mode = EGameMode.Classic)
        {
            StartToTheMenu();
            HostRoom(mode, map);
            Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 120));
            Click(MatchScene.StartButton);
            Assert.True(RunUntil(() => GameManager.Instance.IsInGame(), 300));
        }

        /// <summary>Holds the key down for the frames.</summary>
        public static void Hold(string control, int frames) => Tests.Match.MatchStage.Hold(control, frames);

        public void Dispose()
        {
            Errors.Dispose();
            Leave(startScene);
        }
    }
}
