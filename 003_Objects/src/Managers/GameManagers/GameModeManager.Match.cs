using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    public abstract partial class GameModeManager
    {
        private RoundManager rounds;
        private GameModeStats stats;

        /// <summary>The connection the mode plays over.</summary>
        public NetworkConnection Network => Managers.Network.CurrentConnection;

        /// <summary>The mode's rounds.</summary>
        public RoundManager Rounds => rounds ??= new RoundManager();

        /// <summary>The stats the mode records in the match.</summary>
        public GameModeStats Stats => stats ??= new GameModeStats();

        /// <summary>Whether the match is an annexation (no one is revived in it).</summary>
        public bool IsAnnexation { get; set; }

        /// <summary>
        /// The mode joins the match of the room's game scene, before its map does: it is preloaded, then hears the game
        /// manager's moments through its hooks (the game's load with the mode's UI, its start and end, the
        /// reconnections, the spectators' info, the players' deaths and quits, the frames while the game runs, the rounds, the meetings and
        /// the sabotages, as far as the mode has them).
        /// </summary>
        public void JoinMatch()
        {
            GameManager game = GameManager.Instance;
            Debug.Log($"[MATCH] The room plays {GetGameMode()} ({GetType().Name})");
            if (this is IGameMode mode)
            {
                mode.OnGameModePreload();
                game.OnGameLoad += () => mode.OnGameModeLoad(FindObjectOfType<GameModeUI>());
                game.OnGameStart += mode.OnGameModeStart;
                game.OnGameEnd += mode.OnGameModeStop;
                game.OnReconnectGame += mode.OnReconnectGame;
                game.OnReconnectLocalPlayer += mode.OnReconnectLocalPlayer;
                game.OnReconnectOtherPlayers += mode.OnReconnectOtherPlayers;
                game.OnSpectatorInfoReceived += mode.OnSpectatorInfoReceived;
                game.OnPlayerDeath += mode.OnPlayerDeath;
                game.OnPlayerQuit += mode.OnPlayerQuit;
            }
            // The mode's frames run while its game does (from the game's start to its end).
            if (this is IGameModeUpdatable updatable)
            {
                game.OnGameStart += () => game.OnGameUpdate += updatable.OnGameModeUpdate;
                game.OnGameEnd += () => game.OnGameUpdate -= updatable.OnGameModeUpdate;
            }
            if (this is IGameModeFixedUpdatable fixedUpdatable)
            {
                game.OnGameStart += () => game.OnGameFixedUpdate += fixedUpdatable.OnGameModeFixedUpdate;
                game.OnGameEnd += () => game.OnGameFixedUpdate -= fixedUpdatable.OnGameModeFixedUpdate;
            }
            if (this is IGameModeWithRounds rounds)
            {
                game.OnRoundStart += rounds.OnRoundStart;
                game.OnRoundStop += rounds.OnRoundStop;
            }
            if (this is IGameModeWithMeetings meetings)
            {
                game.OnMeetingStart += meetings.OnMeetingStart;
                game.OnMeetingStop += meetings.OnMeetingStop;
            }
            if (this is IGameModeWithSabotages sabotages)
            {
                game.OnSabotageStart += sabotages.OnSabotageStart;
                game.OnSabotageStop += sabotages.OnSabotageStop;
            }
        }

        /// <summary>
        /// The mode's setup: its in-game infos in the game's mode data (GameManager.gamemodesData), as the mode
        /// preloads it; null when the game holds none for the mode.
        /// </summary>
        protected T LoadSetup<T>() where T : Handlers.GameHandlers.GameModeSetup
        {
            GameModesData modes = GameManager.Instance != null ? GameManager.Instance.gamemodesData : null;
            return modes != null && modes.modesMenu != null && modes.modesMenu.TryGetValue(GetGameMode(), out GameModeData data)
                ? data.inGameInfos as T
                : null;
        }

        /// <summary>The mode is unloaded with its scene (as the scene goes, while its objects are still there).</summary>
        protected virtual void OnDisable() => (this as IGameMode)?.OnGameModeUnload();

        /// <summary>The sandbox's entities playing the role.</summary>
        public List<PlayableEntity> PlayersFilteredByRole(RoleType role) =>
            Managers.Sandbox.AllPlayableEntities.Where(p => p.Playable.EntityType == role).ToList();
    }
}
