/*
 * Tracks which mall floor each player is on and loads the matching floor scene. SendNewLocation
 * broadcasts the local player's new floor through EventHandler, then unloads the current floor
 * scene and loads the new one. EnterNewLocation loads a floor additively from event data and makes
 * it the active scene. UpdatePlayerLocations records every player's floor and raises a PLAYER
 * event with two flags: whether everyone is at the commuter location, and whether everyone shares
 * the local player's floor. The local player's entry must already be in playerLocations before a
 * warp starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Cinemachine;
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;
using Managers;
using Managers.GameManagers;
using EventHandler = Handlers.GameHandlers.EventHandler;



namespace Handlers.Mall
{
    public class MallLocationHandler : MonoBehaviour
    {
        [SerializeField] private string scenePrefix;
        /// <summary>
        /// Keyed by floor number cast from MallFloorNumbers or MallWarp values. Each value gives
        /// the build index of the scene to load.
        /// </summary>
        [SerializeField] private SerializableDictionary<int, MallFloor> mallLocations;

        /// <summary>
        /// Created lazily on the first location event and keyed by player key. Reading it before
        /// that event throws.
        /// </summary>
        private Dictionary<string, PlayerMallLocation> playerLocations;
        private PlayerMallLocation currentLocation;

        /// <summary>
        /// Set when a warp starts and cleared once the next scene is entered.
        /// </summary>
        public bool currentlySwitchingScenes;
        private Coroutine unloadLocationCoroutine;
        private Coroutine loadLocationCoroutine;

        #region MonoBehaviour Functions
        private void Awake()
        {
            // Adds a key for every floor enum value so lookups by floor do not throw. Missing
            // floors get the default value of MallFloor.
            var floorValues = Enum.GetValues(typeof(MallFloorNumbers));
            for (int i = 0; i < floorValues.Length; i++)
            {
                int floor = (int)floorValues.GetValue(i);
                if (!mallLocations.ContainsKey(floor))
                {
                    mallLocations.Add(floor, default);
                }
            }
        }

        private void OnDestroy()
        {
            EventHandler.RemoveListener(EventHandler.GetEventKey<PlayerMallLocation>(EventHandler.EventCategory.MALL, (int)MallEvents.MALL_CHANGE_LOCATION, this), UpdatePlayerLocations);
        }

        private void Update()
        {
            // Number keys 1 to 6 warp to global floors 1 to 6. Only the first key pressed in a
            // frame is handled.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                SendNewLocation(MallWarp.GLOBAL_FLOOR_1);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                SendNewLocation(MallWarp.GLOBAL_FLOOR_2);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                SendNewLocation(MallWarp.GLOBAL_FLOOR_3);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                SendNewLocation(MallWarp.GLOBAL_FLOOR_4);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                SendNewLocation(MallWarp.GLOBAL_FLOOR_5);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha6))
            {
                SendNewLocation(MallWarp.GLOBAL_FLOOR_6);
            }
        }
        #endregion

        public void SendNewLocation(MallWarp newLocation)
        {
            // The event carries the local player's key, and UpdatePlayerLocations records it for
            // each player.
            PlayerMallLocation playerLocation = new PlayerMallLocation(PlayerSceneManager.instance.PlayerKey, (int)newLocation);
            EventHandler.ExecuteEvent(EventHandler.GetEventKey<PlayerMallLocation>(EventHandler.EventCategory.MALL, (int)MallEvents.MALL_CHANGE_LOCATION, this), playerLocation);

            currentlySwitchingScenes = true;

            // Stopping the earlier coroutine stops a still-running transition from continuing
            // alongside the new one.
            StopUnLoadLocationCoroutine();
            unloadLocationCoroutine = StartCoroutine(C_UnloadLocation(newLocation));
        }

        private void StopUnLoadLocationCoroutine()
        {
            if (unloadLocationCoroutine == null)
                return;

            StopCoroutine(unloadLocationCoroutine);
            unloadLocationCoroutine = null;
        }

        private IEnumerator C_UnloadLocation(MallWarp newLocation)
        {
            // The commuter scene is loaded on top of what is open. Any other floor loads in Single
            // mode, which replaces all loaded scenes.
            LoadSceneMode loadMode = newLocation == MallWarp.COMMUTER ? LoadSceneMode.Additive : LoadSceneMode.Single;
            // The floor scene is unloaded first unless the player is at the commuter location. A
            // missing entry for the local key throws KeyNotFoundException.
            if (playerLocations[PlayerSceneManager.instance.PlayerKey].floor != (int)MallWarp.COMMUTER)
            {
                AsyncOperation unloadOperation = SceneManager.UnloadSceneAsync(mallLocations[playerLocations[PlayerSceneManager.instance.PlayerKey].floor].sceneBuildIndex);
                yield return new WaitUntil(() => unloadOperation.isDone == true);
            }

            // The scene is looked up by the target floor's build index.
            AsyncOperation operation = SceneManager.LoadSceneAsync(mallLocations[(int)newLocation].sceneBuildIndex, loadMode);
            yield return new WaitUntil(() => operation.isDone == true);
        }

        public void EnterNewLocation(object[] data)
        {
            // As with unloading, a newer request stops the earlier load coroutine.
            StopLoadLocationCoroutine();
            loadLocationCoroutine = StartCoroutine(C_EnterNewLocation(data));
        }

        private void StopLoadLocationCoroutine()
        {
            if (loadLocationCoroutine == null)
                return;

            StopCoroutine(loadLocationCoroutine);
            loadLocationCoroutine = null;
        }

        private IEnumerator C_EnterNewLocation(object[] data)
        {
            // data[0] must be a PlayerMallLocation, or the cast throws.
            PlayerMallLocation locationData = (PlayerMallLocation)data[0];
            AsyncOperation operation = SceneManager.LoadSceneAsync(mallLocations[locationData.floor].sceneBuildIndex, LoadSceneMode.Additive);
            yield return new WaitUntil(() => operation.isDone == true);

            if (locationData.floor != (int)MallWarp.COMMUTER)
            {
                // GetSceneAt(1) is the second scene in the loaded-scene list.
                Scene oldScene = SceneManager.GetSceneAt(1);
                if (oldScene.buildIndex == mallLocations[locationData.floor].sceneBuildIndex)
                {
                    AsyncOperation unloadOperation = SceneManager.UnloadSceneAsync(oldScene);
                    yield return new WaitUntil(() => unloadOperation.isDone == true);
                }
            }

            Scene newlyLoadedScene = SceneManager.GetSceneByBuildIndex(mallLocations[locationData.floor].sceneBuildIndex);
            // Making the new scene active means objects instantiated afterwards are placed in it.
            SceneManager.SetActiveScene(newlyLoadedScene);
            foreach (GameObject item in newlyLoadedScene.GetRootGameObjects())
            {
                Animator anim = item.GetComponentInChildren<Animator>();
                if (anim != null)
                {
                    // Layer 5 is Unity's built-in UI layer. Only the first Animator under each
                    // root object is checked.
                    if (anim.gameObject.layer == 5 && anim.GetComponent<UIEffect>() != null)
                    {
                        anim.gameObject.GetComponent<UIEffect>().blurFactor = 0.1f;
                    }
                }

                if (currentlySwitchingScenes)
                {
                    currentlySwitchingScenes = false;
                    TradeBoothChecker tradebooth = item.GetComponentInChildren<TradeBoothChecker>();
                    if (tradebooth != null)
                    {
                        tradebooth.RefreshTradeBooth();
                    }
                }
            }
        }

        public void UpdatePlayerLocations(object[] data)
        {
            // data[0] must be a PlayerMallLocation, or the cast throws.
            PlayerMallLocation playerLocation = (PlayerMallLocation)data[0];
            if (playerLocations == null)
            {
                playerLocations = new Dictionary<string, PlayerMallLocation>();
            }

            // A player's entry is replaced on each event, so each key holds only its latest floor.
            if (playerLocations.ContainsKey(playerLocation.key))
            {
                playerLocations[playerLocation.key] = playerLocation;
            }
            else
            {
                playerLocations.Add(playerLocation.key, playerLocation);
            }
            // Both flags start true, and any player that breaks a condition sets the flag to
            // false.
            bool allUnloaded = true;
            bool allSibs = true;
            foreach (KeyValuePair<string, PlayerMallLocation> kvp in playerLocations)
            {
                if (allUnloaded && kvp.Value.floor != (int)MallWarp.COMMUTER)
                {
                    allUnloaded = false;
                }
                // For example, if the local player is on floor 2 and another player is also on 2,
                // allSibs stays true. It becomes false if anyone is on the commuter floor or the
                // local key is missing.
                if (allSibs && (kvp.Value.floor == (int)MallWarp.COMMUTER || !playerLocations.ContainsKey(PlayerSceneManager.instance.PlayerKey) || kvp.Value.floor != playerLocations[PlayerSceneManager.instance.PlayerKey].floor))
                {
                    allSibs = false;
                }
            }
            // Sends the two flags in order: allUnloaded, then allSibs.
            EventHandler.ExecuteEvent(EventHandler.GetEventKey<bool, bool>(EventHandler.EventCategory.PLAYER, (int)PlayerEvents.ALL_SIBLINGS_AREA, this), allUnloaded, allSibs);
        }
    }
}
