/*
 * Keeps a local day, evening or night state for the map and applies it to rendering, player
 * sorting layers, the corpse pool, the minimap clock and sounds. OnGameStart must run first: it
 * picks the cycle info for the current game mode, applies Day and subscribes to visual corruption
 * changes. CycleChange is the entry point: it runs InternalCycleChange unless told to skip, then
 * raises OnCycleChanged, whose handler added in Awake plays the transition sound. While visuals
 * are corrupted, only the state is recorded, and leaving corruption reapplies it.
 * ReplicateCycleState caches the elapsed cycle time, corrected by network delay, before applying a
 * replicated state.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.PrefabAttachedHandlers;
using Managers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Utilities;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    public class DayAndNightMapFeature : MapFeature
    {
        /// <summary>
        /// playSound travels with every notification so listeners can change state without sound,
        /// as corruption changes do.
        /// </summary>
        public delegate void CycleChanged(CycleState cycleState_, bool playSound = true);
        
        #region Cycle State Section
        [Header("Cycle State Section")]
        [SerializeField]
        MapDayAndNightCycleInfo[] cycleTimesByGameMode;
        /// <summary>
        /// Updated even while corruption suppresses the visuals, so the real state can be reapplied
        /// once corruption ends.
        /// </summary>
        private CycleState localCycleState = CycleState.Day;
        
        public CycleState GetLocalCycleState => localCycleState;
        public event CycleChanged OnCycleChanged
        {
            add
            {
                // A handler already in the invocation list is not added again, so each handler
                // runs once per change; remove likewise ignores handlers that are not present.
                if (onCycleChanged == null || !onCycleChanged.GetInvocationList().Contains(value))
                    onCycleChanged += value;
            }
            remove
            {
                if (onCycleChanged != null && onCycleChanged.GetInvocationList().Contains(value))
                    onCycleChanged -= value;
            }
        }
        #endregion
        #region Minimap Clock
        [Space(5f)]
        [Header("Minimap Clock")]
        [SerializeField]
        int clockIndicatorChildIndex = 0;
        BloodhavenUIMapHandler.ShowGlowPip[] dayClockIndicators = null;
        BloodhavenUIMapHandler.ShowGlowPip[] nightClockIndicators = null;
        [SerializeField]
        Animator[] dayNightAnimators = null;
        Animator minimapGlowAnimator = null;
        
        #endregion
        #region Sounds
        [Space(5f)]
        [Header("Sounds")]
        [SerializeField]
        AudioSource audioSource = null;
        [SerializeField]
        AudioClip morningSound = null;
        [SerializeField]
        AudioClip nightSound = null;
        
        #endregion
        
        // Events
        private CycleChanged onCycleChanged;
        // Full info
        private MapDayAndNightCycleInfo cycleTimes;
        // Bloodhaven UI elements
        private BloodhavenUIMapHandler UIMiniMapHandlerBloodhaven;
        
        #region UI Elements
        void Awake()
        {
            // Every raised change plays its morning or night clip through this handler, passing on
            // the playSound flag.
            onCycleChanged += (cycleState_, playSound) => PlaySound(GetTransitionSound(cycleState_), playSound);
        }

        void OnDestroy()
        {
            onCycleChanged = null;
            
            // Clears the material fields on the selected info object itself, which is also the
            // element held in cycleTimesByGameMode.
            if (cycleTimes != null)
            {
                if (cycleTimes.maskMaterial != null)
                    cycleTimes.maskMaterial = null;

                if (cycleTimes.scenerayLowLightMaterial != null)
                    cycleTimes.scenerayLowLightMaterial = null;

                if (cycleTimes.scenerayFullLightMaterial != null)
                    cycleTimes.scenerayFullLightMaterial = null;

                if (cycleTimes.surfaceMaterial != null)
                    cycleTimes.surfaceMaterial = null;
            }

            UIMiniMapHandlerBloodhaven = null;
        }
        
        public void OnGameStart()
        {
            // InternalCycleChange reads materials and sorting layers from cycleTimes; it stays
            // null when no entry matches the game mode.
            cycleTimes = GetMapDayAndNightCycleInfo();
            CycleChange(CycleState.Day);
            
            ManagementServices.GetManager<VisualCorruptionManager>().OnCorruptionChange += OnVisualCorruptionChange;
        }

        /// <summary>
        /// Example: the state is Night and corruption turns on, so listeners and the minimap get
        /// Day while localCycleState stays Night. When corruption turns off, ForceCycleState
        /// reapplies the Night visuals and the event fires with Night.
        /// </summary>
        void OnVisualCorruptionChange(bool newCorruptionState, bool playSound)
        {
            if (!newCorruptionState)
            {
                ResetToGlobalCycle(playSound);
                onCycleChanged?.Invoke(localCycleState, playSound);
                return;
            }
            // skipInternalChanges leaves rendering and localCycleState alone; only listeners see
            // Day.
            CycleChange(CycleState.Day, 0.0f, skipInternalChanges: true, playSound);
            SetupMiniMapElements(CycleState.Day);
        }
        #endregion
        #region Logic
        void InternalCycleChange(CycleState cycleState_, bool sendCycleChange = true, bool playSound = true)
        {
            // Offline, nothing changes, not even localCycleState.
            if (!NetworkConnectionHandler.IsConnectedToNetwork)
                return;
            
            // While corrupted, only the state is recorded; the visuals are left for
            // ResetToGlobalCycle to reapply later.
            if (ManagementServices.GetManager<VisualCorruptionManager>().IsCorrupted)
            {
                localCycleState = cycleState_;
                return;
            }
            
            localCycleState = cycleState_;
            // The scanlines pass is on only at night; Evening counts as not night here.
            MonoBehaviourHelper.GetCamera().VisualsCamera.GetUniversalAdditionalCameraData().scriptableRenderer.SetActiveRenderPassByName("BloodhavenScanlines", (localCycleState == CycleState.Night));

            // Full-light scenery material is used only by day on the map named GG2_Monument; every
            // other case gets the low-light one.
            bool scenerayFullLight = (cycleState_ == CycleState.Day) && (MonoBehaviourHelper.GetGameManager().GetMapHandler.GetMap().name == "GG2_Monument");

            // Set this asset bundle only to the camera for sceneray
            ManagementServices.GetManager<AssetManagerBH>().CurrentAssetBundleReference.ExecuteOnce((loadedAssetBundle) => 
            {
                MonoBehaviourHelper.GetCamera().VisualsCamera.GetComponent<UniversalAdditionalCameraData>().scriptableRenderer.SetActiveRenderPassByName("BloodhavenPixelPass", true);
                Camera sceneryCamera = MonoBehaviourHelper.GetCamera().VisualsCamera;
                Material targetMaterial = scenerayFullLight ? cycleTimes.scenerayFullLightMaterial : cycleTimes.scenerayLowLightMaterial;
                // Takes the first BlitFullscreenPixelSpace in the camera's active pass queue and
                // loads the chosen material into it.
                BlitFullscreenPixelSpace blitFullscreenPixelSpace = sceneryCamera.GetUniversalAdditionalCameraData().scriptableRenderer.activeRenderPassQueue.Find(x => x is BlitFullscreenPixelSpace) as BlitFullscreenPixelSpace;
                blitFullscreenPixelSpace.LoadMaterial(targetMaterial);
            });
            
            // The shader global is 1 at night and 0 for both Day and Evening.
            Shader.SetGlobalFloat("_LocalTime", localCycleState == CycleState.Night ? 1f : 0f);
            
            // Map Mask for the islands
            UnityEngine.Rendering.Volume volume;
            MapNames mapName = MonoBehaviourHelper.GetGameManager().GetCurrentMap();
            if ((mapName == MapNames.GG2_Monument))
            {
                volume = MonoBehaviourHelper.GetMapManager().GetMonumentVolume;
            }
            else
            {
                volume = MonoBehaviourHelper.GetMapManager().GetBHVolume;
            }
            UnityEngine.Rendering.VolumeProfile volumeProfile = volume.profile;
            BlitFullscreenMask blit;
 
            // Runs only if the volume profile has a BlitFullscreenMask override; each branch
            // assigns the same maskMaterial.
            if (volumeProfile.TryGet(out blit))
            {
                Material material;
    
                if (localCycleState == CycleState.Day)
                {
                    material = cycleTimes.maskMaterial;        
                }
                else
                {
                    if (localCycleState == CycleState.Evening)
                    {
                        material = cycleTimes.maskMaterial;
                    }
                    else // Night
                    {
                        material = cycleTimes.maskMaterial;
                    }
                }
                
                // Blitz the material
                blit.passMaterial.overrideMaterial = material;            
            }
            // End of Map Mask Section
            
            MonoBehaviourHelper.GetPlayerManager()
                .GetAllPlayerRefs()
                .Values.ForEach(entityReference =>
                {
                    // Each player's swapper gets the default sorting layer by day and the
                    // night-time layer for both Evening and Night.
                    entityReference.GetEntity<PlayableEntity>().GetComponentInChildren<SortingGroupRenderSwapper>()
                        .SetBlitSortingLayer(localCycleState == CycleState.Day
                            ? cycleTimes.defaultSortingLayer
                            : cycleTimes.nightTimeSortingLayer);
                });

            // The corpse pool is always given the default layer, whatever the state.
            ManagementServices.GetManager<GameManager>().GetCorpsePool().ReloadConfiguration(cycleTimes.defaultSortingLayer);
            
            // UI Icons
            SetupMiniMapElements(localCycleState);            
        }
        #endregion
        /// <summary>
        /// The event fires with the requested state even when the internal changes are skipped or
        /// InternalCycleChange returned early because the client is offline.
        /// </summary>
        public void CycleChange(CycleState cycleState_, float cycleProgress_ = 0.0f, bool skipInternalChanges = false,
            bool playSound = true)
        {
            if (!skipInternalChanges)
                InternalCycleChange(cycleState_, playSound: playSound);

            onCycleChanged?.Invoke(cycleState_, playSound);
        }

        void ResetToGlobalCycle(bool playSound)
        {
            // Reapplies the recorded localCycleState as it is; nothing about the state is fetched
            // from elsewhere.
            ForceCycleState(localCycleState, playSound: playSound);
        }

        private void ForceCycleState(CycleState cycleState_, bool sendCycleChange = true, bool playSound = true)
        {
            localCycleState = cycleState_;
            InternalCycleChange(localCycleState, sendCycleChange, playSound);
        }

        #region UI Logic
        /// <summary>
        /// Only acts in BloodHaven games. Day and Evening both show the day clock and the "Day"
        /// animation.
        /// </summary>
        public void SetupMiniMapElements(CycleState startCycle = CycleState.Day)
        {
            if (MonoBehaviourHelper.GetGameManager().GetGameType == GameType.BloodHaven)
            {
                var day = startCycle == CycleState.Day || startCycle == CycleState.Evening;
                
                if (dayClockIndicators != null)
                foreach (var indicator in dayClockIndicators)
                {
                    indicator.Anchor.GetChild(clockIndicatorChildIndex).gameObject.SetActive(day);
                }
                if (nightClockIndicators != null)
                foreach (var indicator in nightClockIndicators)
                {
                    indicator.Anchor.GetChild(clockIndicatorChildIndex).gameObject.SetActive(!day);
                }
                
                foreach (var animator in dayNightAnimators)
                {
                    animator.Play(day ? "Day" : "Night");
                }
                
                if (minimapGlowAnimator != null)
                    minimapGlowAnimator.Play(day ? "Day" : "Night");

                if (UIMiniMapHandlerBloodhaven != null)
                    UIMiniMapHandlerBloodhaven.SetReactorState((ReactorGlowState)System.Enum.Parse(typeof(ReactorGlowState), startCycle.ToString()));
            }
        }

        #endregion
        
        /// <summary>
        /// Stops any clip already playing and uses the UI FX volume; it does nothing when the
        /// source, the clip or the volume controller is missing.
        /// </summary>
        public void PlaySound(AudioClip clip, bool playSound = true)
        {
            if (!playSound)
                return;

            if (audioSource != null && clip != null && AudioVolumeController.Instance != null)
            {
                if (audioSource.isPlaying)
                    audioSource.Stop();

                audioSource.volume = AudioVolumeController.Instance.GetUIFXVolume();
                audioSource.clip = clip;
                audioSource.Play();
            }
        }

        public void Update()
        {
            // Polls each frame until the minimap handler can be found, then pushes the current
            // state to it once.
            if (UIMiniMapHandlerBloodhaven == null)
            {
                BloodhavenUIMapHandler uIMiniMapHandlerBloodhaven = null;
                if (ManagementServices.TryRetrieveReference<BloodhavenUIMapHandler>(out uIMiniMapHandlerBloodhaven))
                {
                    UIMiniMapHandlerBloodhaven = uIMiniMapHandlerBloodhaven;
                    
                    UIMiniMapHandlerBloodhaven.SetReactorState((ReactorGlowState)System.Enum.Parse(typeof(ReactorGlowState), localCycleState.ToString()));
                }
            }
        }

        public AudioClip GetTransitionSound(CycleState cycleState)
        {
            // Evening and Night both use nightSound.
            if (cycleState == CycleState.Day)
                return morningSound;
            else
                return nightSound;
        }

        public void ReplicateCycleState(int replicatedTime_, int cycleTimeElapsed_, CycleState cycleState_, int cycleDuration_)
        {
            // Makes sure the key exists before TryUpdateData writes to it.
            if (!UniversalDataManager.Instance.HasCachedData(UniversalDataKeys.DayNightMapFeatureTimeData))
            {
                UniversalDataManager.Instance.TryAddDataNoOverride(UniversalDataKeys.DayNightMapFeatureTimeData, new DayNightCachedData() { ElapsedTime = 0 });
            }
            
            // Elapsed time is the sender's value plus the time since it was stamped, clamped at
            // zero. Example: 40 elapsed, stamped at 1000, now 1003, gives 43; if now reads 998, it
            // stays 40.
            UniversalDataManager.Instance.TryUpdateData<DayNightCachedData, Metadata>(null, UniversalDataKeys.DayNightMapFeatureTimeData, new DayNightCachedData() { ElapsedTime = cycleTimeElapsed_ + Mathf.Max(NetworkConnectionHandler.GetCurrentServerTimestamp() - replicatedTime_, 0) });
            
            CycleChange(cycleState_);
        }

        MapDayAndNightCycleInfo GetMapDayAndNightCycleInfo()
        {
            MapDayAndNightCycleInfo[] infos = cycleTimesByGameMode;
            
            for (int infoIndex = 0; infoIndex < infos.Length; ++infoIndex)
            {
                // Returns the first entry whose game mode matches, so entry order decides
                // overlaps; null when none matches.
                if (infos[infoIndex].IsGameModeUsingInfo(MonoBehaviourHelper.GetGameManager().modeOfPlay))
                {
                    return infos[infoIndex];
                }
            }

            return null;
        }
        
        public MapDayAndNightCycleInfo[] GetMapDayAndNightCycleInfos()
        {
            // Builds a new array, so changing it leaves the field alone, though the elements are
            // the same objects.
            List<MapDayAndNightCycleInfo> info = new List<MapDayAndNightCycleInfo>(cycleTimesByGameMode.Length);
            for (int i = 0; i < cycleTimesByGameMode.Length; ++i)
            {
                info.Add(cycleTimesByGameMode[i]);
            }
            return info.ToArray();
        }
    }
}
