using System;
using System.Collections.Generic;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Objects.PlayerRoles;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests.Modes
{
    /// <summary>
    /// A game of the mode on GooseChapel, in the scene host/ builds for it (the room made as the menu's create button
    /// makes it), started; the exceptions the player loop reports are kept. Disposed, the scene, the players and the
    /// room go.
    /// </summary>
    sealed class ModeGame : IDisposable
    {
        public readonly List<string> Exceptions = new List<string>();

        public ModeGame(EGameMode mode)
        {
            Application.logMessageReceived += OnLog;
            HostRun.CreateRoom(HostRun.HookedMainManager(), EMap.GooseChapel, mode);
            MapManager.Instance.StartGame();
            Frames.Wait(GameManager.Instance.startGameDelay + 0.2f);
        }

        public GameModeManager Mode => GameModeHandler.currentGameMode;

        public PlayerController Local => PlayerController.LocalPlayerController;

        /// <summary>The master client deals the local player the role (the hand-out's own call), and a frame runs.</summary>
        public T Deal<T>(RoleType type) where T : GGDRole
        {
            Local.PhotonView.RPC(nameof(PlayableEntity.RPC_ReceiveRole), RpcTarget.All, (int)type);
            EngineLoop.RunFrame();
            return (T)Local.PlayerRole;
        }

        void OnLog(string message, string stack, LogType type)
        {
            if (type == LogType.Exception) Exceptions.Add(message + "\n" + stack);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            SceneManager.LoadScene(0);
            EngineLoop.RunFrame();
            PlayableEntity.PlayableEntities.Clear();
            PlayerController.PlayerControllers.Clear();
            HostRun.LeaveTheRoom();
            Frames.Wait(0.1f);
        }
    }
}
