using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers
{
    /// <summary>
    /// The game manager's parts the map handlers use: the game events, the map controller, the
    /// dimension portals, the spawned players and the local player's bus warning.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>Events of the whole game (not of one round).</summary>
        public class GameEventHub
        {
            /// <summary>Raised when a game has loaded (its first round starts).</summary>
            public event Action OnGameLoad;

            public void GameLoaded() => OnGameLoad?.Invoke();
        }

        /// <summary>The spawned players' controllers.</summary>
        public class PlayerFactory
        {
            public List<PlayerController> playerControllers => PlayerController.PlayerControllers.Values.ToList();
        }

        private GameEventHub gameEvents;
        private MapController mapController;

        public GameEventHub GameEvents
        {
            get
            {
                if (gameEvents == null)
                {
                    gameEvents = new GameEventHub();
                    OnRoundStart += isFirstRound =>
                    {
                        if (isFirstRound)
                            gameEvents.GameLoaded();
                    };
                }
                return gameEvents;
            }
        }

        public MapController MapController => mapController ??= new MapController();

        public readonly PlayerFactory factory = new PlayerFactory();

        /// <summary>Whether the dimension portals can be used.</summary>
        public bool DimensionPortalsOpen { get; private set; } = true;

        /// <summary>Raised when the dimension portals open (true) or close (false).</summary>
        public event Action<bool> OnDimensionPortalsChanged;

        /// <summary>Closes the dimension portals, or with reopen opens them again.</summary>
        public void CloseDimensionPortals(bool reopen)
        {
            DimensionPortalsOpen = reopen;
            OnDimensionPortalsChanged?.Invoke(reopen);
        }

        /// <summary>Whether the local player has been warned of the coming bus.</summary>
        public bool LocalPlayerBusWarningActive { get; private set; }

        public event Action OnLocalPlayerBusWarning;

        public void ActivateLocalPlayerBusWarning()
        {
            LocalPlayerBusWarningActive = true;
            OnLocalPlayerBusWarning?.Invoke();
        }

        /// <summary>
        /// Whether a map event's arguments can be handled now: there are some, and a game (not the
        /// lobby) is running.
        /// </summary>
        public static bool IsMapEventValid(object[] args) =>
            args != null && args.Length > 0 && Instance != null && !Instance.IsInLobby();

        /// <summary>Raised when the map of the game changes.</summary>
        public Action<MapData> OnCurrentMapChanged;

        /// <summary>Raised when the map chosen first is replaced by another.</summary>
        public Action<MapData> OnOverrideOriginalMap;

        private MapData currentMapData;

        /// <summary>
        /// The map and mode of the game. Until a map has been set, it holds no map and the mode
        /// the game mode controller has.
        /// </summary>
        public MapData CurrentMapData =>
            currentMapData ?? new MapData { Gamemode = Handlers.GameModeController.CurrentGameMode };

        /// <summary>
        /// Whether a game is of the classic mode: the given map data, or with null the current
        /// one.
        /// </summary>
        public bool IsClassicGamemode(MapData mapData = null) =>
            (mapData ?? CurrentMapData).Gamemode == EGameMode.Classic;

        public void CurrentMapChanged(MapData mapData)
        {
            currentMapData = mapData;
            OnCurrentMapChanged?.Invoke(mapData);
        }

        public void OverrideOriginalMap(MapData mapData)
        {
            currentMapData = mapData;
            OnOverrideOriginalMap?.Invoke(mapData);
        }
    }
}
