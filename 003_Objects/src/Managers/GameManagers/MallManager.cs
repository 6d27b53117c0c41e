/*
 * Runs the mall map by keeping the additive "Monke_Lobby" scene loaded. It loads that scene when
 * the map loads, unloads it when the map unloads, and reloads it from FixedUpdate when the
 * player's current scene is neither the lobby nor the current level's mall scene.
 * currentLoadedScene records what is loaded and is emptied when an unload completes.
 * isLoadingLobby allows only one reload at a time. OnMapLoad must run before OnMapEventReceive,
 * because it registers the events module that incoming events are forwarded to.
 */
using System.Collections;
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.Mall;
using Objects.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers.GameManagers
{
    public partial class MallManager : MapManager, IMap, IMapHasDoors
    {
        [SerializeField, Separator("Handlers")]
        private MallLocationHandler locationHandler;
        [SerializeField]
        private MallDataHandler mallDataHandler;
        /// <summary>
        /// Set after a load completes and emptied by an unload's completion callback; FixedUpdate
        /// and LoadLobby both read it.
        /// </summary>
        private string currentLoadedScene;
        private MallEvents eventsModule;
        /// <summary>
        /// Becomes true when FixedUpdate starts LoadLobby and false only in that load's completion
        /// callback.
        /// </summary>
        private bool isLoadingLobby;
        
        public static MallManager Instance => Mall.Instance;
        
        public MallLocationHandler MallLocationHandler => locationHandler;
        public MallDataHandler MallDataHandler => mallDataHandler;
        public override bool LoungeMode => false;

        public void OnMapLoad()
        {
            StartCoroutine(LoadAdditiveSceneAsync("Monke_Lobby"));
            // Keeps the registered module so OnMapEventReceive can forward to it; before this
            // runs, eventsModule is null.
            eventsModule = (MallEvents)MapEventManager.RegisterEventModule(typeof(MallEvents), this);
            // Removed again in OnMapUnload, so repeated load and unload cycles do not stack
            // handlers.
            OnRoomUpdated += UpdateRoom;
        }
        
        public void OnMapUnload()
        {
            StartCoroutine(UnloadAdditiveSceneAsync("Monke_Lobby"));
            OnRoomUpdated -= UpdateRoom;
        }

        public void OnMapStart()
        {
        }
        public void OnMapStop()
        {
        }

        public void OnReconnectGame(ReconnectionData _data)
        {
            
        }
        public void OnReconnectLocalPlayer(ReconnectionData _data)
        {
        }
        public void OnReconnectOtherPlayers(ReconnectionData _data)
        {
        }
        
        public void OnPlayerJoin(Handlers.GameHandlers.PlayerHandlers.PlayableEntity _joiner)
        {
        }
        public void OnPlayerQuit(Handlers.GameHandlers.PlayerHandlers.PlayableEntity _leaver)
        {
        }
        
        public void OnPlayerDeath(bool _isKillerKnown, Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killer, Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killed)
        {
        }
        public void OnPlayerSpecialDeath(Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killed, EDeathReason _deathReason)
        {
        }
        
        /// <summary>
        /// A null room only resets the view; otherwise data is cleaned only when the room's level
        /// differs, e.g. handler level 2 and room level 3.
        /// </summary>
        protected override void UpdateRoom(RoomAdvancedInfo _room)
        {
            if (_room == null)
            {
                mallDataHandler.ResetView();
                return;
            }

            if (GameManager.Instance.RoomInfo.CurrentLevel != mallDataHandler.Level)
                mallDataHandler.CleanUp();
        }

        protected override void FixedUpdate()
        {
            // With level 3 and currentLoadedScene "Monke_Lobby", a player scene of "Mall_3" or
            // "Monke_Lobby" leaves things alone, while any other non-empty name starts a reload.
            if (PhotonRoomManager.IsPlayerConnectedAndReadyInRoom 
                && !isLoadingLobby
                && currentLoadedScene == "Monke_Lobby" 
                && !string.IsNullOrEmpty(Player.Instance.CurrentSceneName) 
                && Player.Instance.CurrentSceneName != "Monke_Lobby"
                && Player.Instance.CurrentSceneName != "Mall_" + GameManager.Instance.RoomInfo.CurrentLevel)
            {
                // Set before the coroutine starts, so later ticks do not start a second reload.
                isLoadingLobby = true;
                StartCoroutine(LoadLobby());
            }
        }

        public void OnMapEventReceive(object[] _eventData)
        {
            eventsModule.OnMapEventReceive(_eventData);   
        }

        public IEnumerator LoadLobby()
        {
            StartCoroutine(UnloadAdditiveSceneAsync("Monke_Lobby", false));
            // Polls until the unload's completion callback empties currentLoadedScene.
            yield return new WaitWhile(() => currentLoadedScene == "Monke_Lobby");
            
            LoadingManager.Instance.SetSceneName(Player.Instance.CurrentSceneName);
            
            
            AsyncOperation asyncLoad =  SceneManager.LoadSceneAsync("Monke_Lobby", LoadSceneMode.Additive);
            // Map type, tracked scene, the loading flag and the analytics name are all updated
            // only once the load has finished.
            asyncLoad.completed += _asyncOperation =>
            {
                GameManager.Instance.SetCurrentMap(MapType.Lobby);
                currentLoadedScene = "Monke_Lobby";
                isLoadingLobby = false;
                AnalyticsManager.Instance.SetMapName(currentLoadedScene);
            };
        }
        
        
        public IEnumerator LoadAdditiveSceneAsync(string _scene)
        {
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(_scene, LoadSceneMode.Additive);
            // The scene's root objects are looked up only after the load finishes.
            yield return asyncLoad;
            
            Scene scene = SceneManager.GetSceneByName(_scene);
            foreach (GameObject sceneObject in scene.GetRootGameObjects())
                sceneObject.SetActive(true);

            // Replaces the requested name, so currentLoadedScene holds the expected scene name,
            // and FixedUpdate's check runs only while that equals "Monke_Lobby".
            _scene = MapsManager.Instance.GetExpectedSceneName();
            currentLoadedScene = _scene;
            LoadingManager.Instance.SetSceneName(_scene);
            
            PlayerManager.Instance.CreateLocalPlayer(_scene);
        }
        public IEnumerator UnloadAdditiveSceneAsync(string _sceneName, bool _disableLoadingPanel = true)
        {
            AsyncOperation asyncUnload = SceneManager.UnloadSceneAsync(_sceneName);
            
            // If the scene is not loaded or the unload has already finished, this exits without
            // clearing currentLoadedScene.
            if (asyncUnload == null || asyncUnload.isDone)
                yield break;

            asyncUnload.completed += _ => currentLoadedScene = string.Empty;
            yield return asyncUnload;
        }
        public void UnloadAdditiveScene(string _sceneName)
        {
            StartCoroutine(UnloadAdditiveSceneAsync(_sceneName));
        }
        
        
        public ESoundSFX GetDoorOpenSound()
        {
            return ESoundSFX.MALL_DOOR_OPEN;
        }
        public ESoundSFX GetDoorCloseSound()
        {
            return ESoundSFX.MALL_DOOR_CLOSE;
        }
    }
}
