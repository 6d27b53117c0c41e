using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Host;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Match
{
    /// <summary>
    /// The program from the start up to the lobby of a room on GooseChapel, made by the menu's Create Game (Enter),
    /// played by a player's input (the input queue, as HOST_INPUT's lines are); the lines the run logs are kept, and
    /// the exceptions logged.
    /// Disposing it leaves the room and the scene, as the other match test does.
    /// </summary>
    sealed class MatchStage : IDisposable
    {
        public readonly List<string> Log = new List<string>();
        public readonly List<string> Errors = new List<string>();
        readonly string startScene = SceneManager.GetActiveScene().name;

        public GameManager Game => GameManager.Instance;
        public PlayerController Local => PlayerController.LocalPlayerController;

        public MatchStage()
        {
            Application.logMessageReceived += OnLog;
            StartToTheLobby(0);
        }

        void OnLog(string text, string stack, LogType type)
        {
            Log.Add(text);
            // The start-up's own (MainManager.GGDInitCalls, still running) are the start's tests' to judge.
            if (type == LogType.Exception && !stack.Contains("C_GGDInitCalls")) Errors.Add(text + "\n" + stack);
        }

        public int Count(string line) => Log.FindAll(l => l.Contains(line)).Count;

        /// <summary>Holds the key down for the frames.</summary>
        public static void Hold(string control, int frames)
        {
            InputQueue.Press(control);
            for (int i = 0; i < frames; i++) EngineLoop.RunFrame();
            InputQueue.Release(control);
            EngineLoop.RunFrame();
        }

        /// <summary>The lobby's Start, then the game's start delay: the game is on.</summary>
        public void StartTheGame()
        {
            Press("<Mouse>/leftButton", MatchScene.StartButton);
            Assert.True(RunUntil(Game.IsInGame, 300));
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Leave(startScene);
        }
    }
}
