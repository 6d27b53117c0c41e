/*
 * Manages a map's teleporter network: a serialized dictionary of TeleportLocation entries, each
 * naming a connecting ID. OnFeatureEnable shows or hides each teleporter by game mode and wires
 * its hover outline and click action to LocalPlayerGenericTeleport. That method restarts the
 * cooldown, plays audio, moves the local player to a point at the destination and records the
 * pairing on the player, then raises a reliable Photon event to the other clients. GenericTeleport
 * does the same for any user ID. The remaining methods toggle teleporters for callers such as the
 * sabotage handler and answer position and info queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using APIs.DragAndDrop;
using ExitGames.Client.Photon;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Events;
using Utilities;

namespace Handlers.Eagleton
{
    public class TeleporterMapFeature : MapFeature
    {
        public delegate void LocalTeleportEvent( EMapDimension newDimension);
        /// <summary>
        /// Invoked only by CallLocalTeleportEvent.
        /// </summary>
        private LocalTeleportEvent onLocalTeleportEvent;

        /// <summary>
        /// Subscribers attach to the private delegate through these accessors, while invocation
        /// stays inside this class.
        /// </summary>
        public event LocalTeleportEvent OnLocalTeleportEvent
        {
            add => onLocalTeleportEvent += value;
            remove => onLocalTeleportEvent -= value;
        }
        
        /// <summary>
        /// Inspector-set data for one teleporter. As a struct, each dictionary read yields a copy,
        /// but the copy still refers to the same Interactable, so SetActive on a copy changes the
        /// scene object.
        /// </summary>
        [Serializable]
        public struct TeleportLocation
        {
            [SerializeField] private Vector3 worldLocation;
            [SerializeField] private Interactable interactableObject;
            [SerializeField] private AudioClip teleportSFX;
            [SerializeField] private string nameOfRoom;
            [SerializeField] private string connectingTeleporterID;
            [SerializeField] private EGameMode[] enabledInGamemodeByDefault;
            [SerializeField] private EMapDimension teleporterDimension;

            public Vector3 WorldLocation() => worldLocation;
            public Interactable InteractableObject() => interactableObject;
            public AudioClip TeleportSFX() => teleportSFX;
            public string NameOfRoom() => nameOfRoom;
            public string ConnectingTeleporterID() => connectingTeleporterID;

            /// <summary>
            /// Linear scan of the mode array; an empty array means the teleporter is not enabled by
            /// default in any mode.
            /// </summary>
            public bool EnabledByDefault(EGameMode gameMode)
            {
                foreach (EGameMode mode in enabledInGamemodeByDefault)
                {
                    if (mode == gameMode) 
                        return true;
                }
                
                return false;
            }
            
            public EMapDimension TeleporterDimension() => teleporterDimension;

            public void SetActive(bool active)
            {
                interactableObject.gameObject.SetActive(active);
            }
        }
        
        [Header("Teleporters")] 
        [SerializeField] protected SerializableDictionary<string, TeleportLocation> teleporters;
        [SerializeField] protected AudioSource audioSource;
        [SerializeField] protected Animator effectAnimator;
        /// <summary>
        /// Seconds counted down per frame by RunCooldown.
        /// </summary>
        [SerializeField] protected float teleporterCooldown;
        /// <summary>
        /// Handle to the running cooldown, kept so that a new teleport can stop it and start a
        /// fresh one.
        /// </summary>
        private Coroutine teleporterCooldownCoroutine;

        private void Awake()
        {
            
        }

        private void OnDestroy()
        {
            
        }

        public override void OnFeatureEnable()
        {
            // Paired with the unsubscribe in OnFeatureDisable.
            gameManager.OnRoundStart += OnRoundStart;
            
            // Teleporters that are disabled for the current mode start hidden but get their
            // listeners too, so enabling them later with TeleporterSetActive makes them usable.
            foreach (KeyValuePair<string, TeleportLocation> kvp in teleporters)
            {
                if (kvp.Value.EnabledByDefault(gameManager.modeOfPlay))
                {
                    kvp.Value.InteractableObject().gameObject.SetActive(true);
                }
                else
                {
                    kvp.Value.InteractableObject().gameObject.SetActive(false);
                }

                // The lambdas capture kvp per iteration, so each listener uses its own teleporter.
                // The outline is shown when any hovering controller is local and hidden otherwise.
                kvp.Value.InteractableObject().OnHover.AddListener(
                    multiController => kvp.Value.InteractableObject().GetComponent<SpriteOutlineController>()
                        .ToggleGroupOutline(multiController.Any(c => c.IsLocal)));

                kvp.Value.InteractableObject().OnAction.AddListener(
                    multiController =>
                    {
                        // A click teleports through this teleporter's own key; the TOT subclass
                        // routes clicks through its pair map instead.
                        LocalPlayerGenericTeleport(kvp.Key);
                    });
                
            }
        }

        public override void OnFeatureDisable()
        {
            gameManager.OnRoundStart -= OnRoundStart;
        }
        
        protected void OnRoundStart(bool _isFirstRound)
        {
        }

        #region value added assets: APIs

        /// <summary>
        /// Teleports the local player through the given teleporter if it can be used.
        /// </summary>
        /// <param name="teleporterID"></param>
        public virtual void RunTeleporterTrigger(string teleporterID)
        {
            // fail conditions first
            if (!teleporters.ContainsKey(teleporterID)) return;

            // A teleporter is usable if it is enabled by default for the mode or its object is
            // currently active; the trigger is ignored only when both are false.
            if (!teleporters.TryGetValue(teleporterID, out TeleportLocation outLocation) ||
                (!outLocation.EnabledByDefault(gameManager.modeOfPlay) && !outLocation.InteractableObject().gameObject.activeSelf)) 
                return;

            LocalPlayerGenericTeleport(teleporterID);
        }

        /// <summary>
        /// Teleporters not enabled by default for the current mode stay hidden whatever the
        /// argument, so passing true cannot show them.
        /// </summary>
        public void SetInteractableAllTeleporters(bool active)
        {
            foreach (KeyValuePair<string, TeleportLocation> kvp in teleporters)
            {
                if (kvp.Value.EnabledByDefault(gameManager.modeOfPlay))
                {
                    kvp.Value.InteractableObject().gameObject.SetActive(active);
                }
                else
                {
                    kvp.Value.InteractableObject().gameObject.SetActive(false);
                }
            }
        }
        
        public void TeleporterSetActive(string teleporterID, bool active)
        {
            if (!teleporters.TryGetValue(teleporterID, out TeleportLocation location))
            {
                Debug.LogError($"[Teleporter MapFeature] Couldn't find teleporter with ID {teleporterID}");
                return;
            }
            
            // location is a copy, but SetActive acts on the shared Interactable's game object, so
            // the change takes effect in the scene.
            location.SetActive(active);
        }

        /// <summary>
        /// Handles local player teleportation and any form of multiplayer synchronization/effects.
        /// All local player usage should go through this function.
        /// </summary>
        /// <param name="teleporterId">ID of the teleporter to use</param>
        public void LocalPlayerGenericTeleport(string teleporterId)
        {
            // A bound local player cannot teleport; this check comes before any cooldown, audio or
            // network traffic.
            if (gameManager.localPlayer.isBinded)
            {
                return;
            }
            
            if (!teleporters.TryGetValue(teleporterId, out TeleportLocation selected))
            {
                Debug.LogError($"Teleporter ID was not found in dictionary {teleporterId} does not exist!");
                return;
            }

            string destinationTeleporterId = selected.ConnectingTeleporterID();

            // The destination is validated here, so a teleporter with a missing partner fails
            // before the cooldown and audio start.
            if (!teleporters.TryGetValue(destinationTeleporterId, out TeleportLocation _))
            {
                Debug.LogError($"(Provided ID: {teleporterId}) - Teleporter does not have destination assigned: {destinationTeleporterId} DNE");
                return;
            }
            
            // Stopping and restarting means the countdown always measures from the latest
            // teleport.
            if (teleporterCooldownCoroutine != null)
                StopCoroutine(teleporterCooldownCoroutine);

            teleporterCooldownCoroutine = StartCoroutine(RunCooldown()); 
            // running cooldowns continue even when teleporter is disabled.
            
            gameManager.MapFeatures.TryGetFeature(out MapAudioMapFeature audioFeature);
            // TryGetFeature's result is not checked, so the audio feature must be present.
            audioFeature.PlayAudioClip(selected.TeleportSFX());

            // Only the PlayerControls controller type moves and broadcasts; other controller types
            // still get the cooldown and the sound but are not moved.
            if (gameManager.localPlayer.controllerType == ControllerTypes.PlayerControls)
            {
                TeleportControllerLocal(gameManager.localPlayer, teleporterId);
                this.TeleportControllerRemote(gameManager.localPlayer, teleporterId);
                
                // Other clients receive the teleporter ID and the local Photon player. The sender
                // has already moved itself above, so the event targets only the others.
                PhotonNetwork.RaiseEvent( (byte)EExecutableEvents.TeleportRemote, new object[] { teleporterId, 
                    PhotonNetwork.LocalPlayer }, new RaiseEventOptions {Receivers = ReceiverGroup.Others }, 
                    SendOptions.SendReliable);
            }
            else
            {
                Debug.Log("Teleport did not execute remotely.");
            }
        }

        /// <summary>    
        /// Generic teleport method to be used by any script. Handles teleporter cooldown, audio, animations, etc.
        /// </summary>
        /// <param name="userId">The player's user id</param>
        /// <param name="teleporterId">Teleporter id</param>
        /// <param name="networked">Whether the teleport is also sent to the other players</param>
        public virtual void GenericTeleport(string userId, string teleporterId, bool networked = true)
        {
            // Fail condition: cannot find player by entityID
            if (!PlayerMappings.TryGetPlayerEntity(userId, out PlayableEntity playerEntity, EntityMapTypes.Any, true)) return;

            // IsTeleporting stays true for the rest of the method and is lowered at the end on
            // every path after the entity lookup, including a missing destination.
            playerEntity.IsTeleporting = true;
            
            // Owner technically isnt required
            playerEntity.gameObject.GetPhotonView()?.TransferOwnership(PhotonNetwork.LocalPlayer);
            
            // Fail condition: cannot find destination via search ID!
            if (teleporters.TryGetValue(teleporterId, out TeleportLocation teleportLocation))
            {
                // Iterates a ToList snapshot so that removals do not modify the collection being
                // enumerated.
                if (playerEntity.ActiveTeleporters.Any())
                {
                    foreach (GameObject objectInTeleporter in playerEntity.ActiveTeleporters.ToList())
                    {
                        playerEntity.ActiveTeleporters.Remove(objectInTeleporter);
                    }

                    // The shared audio stops only when every teamer is mid-teleport; a single
                    // teamer with IsTeleporting false keeps it playing.
                    bool stopAudio = true;
                    foreach (PlayableEntity players in PlayerMappings.PlayerEntities(EntityMapTypes.Teamers))
                    {
                        if (players.IsTeleporting == false)
                        {
                            stopAudio = false;
                            break;
                        }
                    }
                    
                    if (stopAudio)
                       audioSource.Stop();
                }
                        
                // Both branches move the player the same way; only the networked branch plays the
                // teleporter's clip and raises TeleportRemote to the other clients.
                if (networked)
                {
                    // Teleport (local):
                    TeleportControllerLocal(playerEntity, teleporterId);
                    // Teleport (remote):
                    TeleportControllerRemote(playerEntity, teleporterId);
                    
                    // Audio Effects: this is fine to not to be within scene's range
                    audioSource.clip = teleportLocation.TeleportSFX();
                    audioSource.Play();

                    // Raise Event
                    var data = new object[] { teleporterId, PhotonNetwork.LocalPlayer };
                    RaiseEventOptions options = new() { Receivers = ReceiverGroup.Others };
                    PhotonNetwork.RaiseEvent((byte)EExecutableEvents.TeleportRemote, 
                        data, options, SendOptions.SendReliable);
                }
                else
                {
                    TeleportControllerLocal(playerEntity, teleporterId);
                    TeleportControllerRemote(playerEntity, teleporterId);
                }
            }
            else
            {
                Debug.LogWarning($"No Destination ID found");
            }
            
            playerEntity.IsTeleporting = false;
        }

        /// <summary>
        /// Looks up the used teleporter, follows its connecting ID and places the player at the
        /// point RandomPointInTeleporter returns for the destination's world location. It then
        /// copies the destination's dimension to the player and the UI dimension controller.
        /// </summary>
        protected virtual void TeleportControllerLocal(PlayableEntity player, string teleporterId)
        {
            if (!teleporters.TryGetValue(teleporterId, out TeleportLocation teleporterLocation))
            {
                Debug.LogError($"[TELEPORTER MAP FEATURE]Teleporter ID was not found in dictionary {teleporterId} does not exist!");
                return;
            }

            string destinationTeleporterId = teleporterLocation.ConnectingTeleporterID();

            if (!teleporters.TryGetValue(destinationTeleporterId, out TeleportLocation desTeleportLocation))
            {
                Debug.LogError($"(Provided ID: {teleporterId}) - Teleporter does not have destination assigned: {destinationTeleporterId} DNE");
                return;
            }

            // Update Player Position and Map Dimension
            player.gameObject.transform.position = TeleporterMapExtentionsionMapFeature.RandomPointInTeleporter(desTeleportLocation.WorldLocation());

            player.CurrentMapDimension = desTeleportLocation.TeleporterDimension();
            UIManager.Instance.MapDimensionController.MapDimension = player.CurrentMapDimension;
            // Records the destination ID, not the ID of the teleporter that was used.
            player.LastTeleporterInvokedID = destinationTeleporterId;
        }
        
        /// <summary>
        /// Adds only the first teleporter whose connecting ID equals teleporterId. For a symmetric
        /// pair A to B and B to A, using A adds B's object to the player's ActiveTeleporters.
        /// </summary>
        public void TeleportControllerRemote(PlayableEntity player, string teleporterId)
        {
            Debug.Log($"{player.name} is using teleporter ID {teleporterId}");
            foreach (KeyValuePair<string, TeleportLocation> teleporter in teleporters)
            {
                if (teleporter.Value.ConnectingTeleporterID() == teleporterId)
                {
                    player.ActiveTeleporters.Add(teleporter.Value.InteractableObject().gameObject);
                    break;
                }
            }
        }
        
        private IEnumerator RunCooldown()
        {
            float remainingCooldown = teleporterCooldown;

            // Counts down by frame time. With teleporterCooldown at 0 or below the loop never
            // runs, and OnCooldownComplete fires at once inside the StartCoroutine call.
            while (remainingCooldown > 0.0f)
            {
                remainingCooldown -= Time.deltaTime;
                yield return null;
            }

            OnCooldownComplete();
        }

        /// <summary>
        /// Hook for subclasses; the base does nothing when the cooldown ends.
        /// </summary>
        protected virtual void OnCooldownComplete() { }

        #endregion

        #region API's - Variable

        /// <summary>
        /// Compares squared distances, which keeps the same order without square roots. Only
        /// teleporters in the given dimension count; with none, the result stays (Infinity,
        /// Infinity). The winning Vector3 is narrowed to a Vector2, which drops z.
        /// </summary>
        public Vector2 FindClosestTeleporterPosition(Vector3 targetDistance, EMapDimension mapDimension = EMapDimension.Normal)
        {
            Vector3 bestTarget = new ();
            float closestDistanceSqr = Mathf.Infinity;
            Vector2 closestTeleporterPos = new (Mathf.Infinity, Mathf.Infinity);

            foreach (KeyValuePair<string, TeleportLocation> teleporter in teleporters)
            {
                if (teleporter.Value.TeleporterDimension() != mapDimension)
                    continue;

                bestTarget = teleporter.Value.WorldLocation();
                Vector3 directionToTarget = bestTarget - targetDistance;
                float dSqrToTarget = directionToTarget.sqrMagnitude;

                if (dSqrToTarget < closestDistanceSqr)
                {
                    closestDistanceSqr = dSqrToTarget;
                    closestTeleporterPos = bestTarget;
                }
            }
            
            return closestTeleporterPos;
        }
        
        public Vector3 GetTeleporterWorldLocation(string teleporterID)
        {
            // An unknown ID returns Vector3.zero rather than logging.
            if (!teleporters.TryGetValue(teleporterID, out TeleportLocation teleporterLocation)) 
                return Vector3.zero;
            
            return teleporterLocation.WorldLocation();
        }

        public void CallLocalTeleportEvent(EMapDimension dimension)
        {
            // Does nothing when no one has subscribed.
            if (onLocalTeleportEvent == null)
            {
                return;
            }
            onLocalTeleportEvent(dimension);
        }

        public void PlayTeleportSFX(string teleporterId)
        {
            // Unknown IDs are ignored without logging.
            if (teleporters.TryGetValue(teleporterId, out TeleportLocation teleportLocation))
            {
                audioSource.clip = teleportLocation.TeleportSFX();
                audioSource.Play();
            }
        }
        
        public TeleportLocationInfo[] GetTeleportLocationInfos()
        {
            // When the extension feature exists, its extended infos replace this list entirely.
            if (gameManager.MapFeatures.TryGetFeature(out TeleporterMapExtentionsionMapFeature extMapFeature))
                return extMapFeature.GetTeleportLocationInfosExtended();
            
            List<TeleportLocationInfo> locationInfos = new ();

            for (int i = 0; i < teleporters.Count; i++)
            {
                KeyValuePair<string, TeleportLocation> teleporterKeyValPair = teleporters.ElementAt(i);
                
                // Each entry is marked accessible and carries its teleporter's dimension and key.
                locationInfos.Add(new TeleportLocationInfo
                {
                    teleporterDimension = teleporterKeyValPair.Value.TeleporterDimension(),
                    HasAccess = true,
                    teleporterID = teleporterKeyValPair.Key,
                });
            }

            // OrderBy is a stable sort, so entries with equal Distance keep the dictionary's
            // enumeration order.
            return locationInfos.OrderBy(x => x.Distance).ToArray();
        }

        #endregion
    }
}
