using System;
using Handlers;
using UnityEngine;

namespace MenuScene
{
    /// <summary>
    /// The menu's state as the game setup moves it, and the prompt to change the game map.
    /// </summary>
    public partial class MenuSceneManager
    {
        public enum MenuState
        {
            IDLE,
            CONNECTING,
            IN_GAME
        }

        [SerializeField] private GameObject gameMapPrompt;

        public MenuState CurrentMenuState { get; private set; } = MenuState.IDLE;

        /// <summary>The map the player was asked to change to.</summary>
        public GameMapHandler PromptedGameMap { get; private set; }

        /// <summary>Raised when the game starts from the menu.</summary>
        public event Action OnGameStart;

        public void SetMenuState(MenuState state) => CurrentMenuState = state;

        /// <summary>Leaves the menu for the game.</summary>
        public void GameStart()
        {
            SetMenuState(MenuState.IN_GAME);
            OnGameStart?.Invoke();
        }

        /// <summary>Asks the player whether to change to the map.</summary>
        public void OpenGameMapPrompt(GameMapHandler map)
        {
            PromptedGameMap = map;
            if (gameMapPrompt != null)
                gameMapPrompt.SetActive(true);
        }
    }
}
