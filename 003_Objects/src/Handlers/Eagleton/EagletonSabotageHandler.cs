/*
 * Drives Eagleton's sabotage visuals and the bus hazard. OnSabotage and OnCompleteTask take string
 * IDs, record the latest one in currentSabotageID, and route Start and Completed IDs to
 * OnAnyESSabotage or RemoveAnyESSabotage. Those methods toggle animator booleans, dimension
 * portals and named teleporters, and maintain the activeSabotages set that the query methods read.
 * OnEvent dispatches map events for room changes, substation lights and the bus. While the bus
 * object is active, FixedUpdate tests each bus kill collider against the local player and a random
 * decoy egg, starting kill or smash coroutines on the integrity checker and writing the combined
 * flags back.
 */
using System;
using System.Collections.Generic;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Utilities;
using Managers;
using Handlers.GameHandlers;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine.UI;

namespace Handlers.Eagleton
{
    /// <summary>
    /// Handles Eagleton sabotage events including visual corruption and the "bus" sabotage.
    /// </summary>
    public class EagletonSabotageHandler : MonoBehaviour
    {
        /// <summary>
        /// Holds the per-room *_SabotageActive booleans that ResetAllCorruptionAnimations clears
        /// and the Start and Completed switches set.
        /// </summary>
        [Header("References")]
        [SerializeField] private Animator corruptionAnimator;
        [SerializeField] private AudioClip corruptionSabotageAudio;

        [Header("Values")]
        [SerializeField] private SerializableDictionary<string, SerializableArray<string>> teleporterPairsForEachSabotage;
        /// <summary>
        /// OnSabotage and OnCompleteTask use this map only as a membership test: an ID without an
        /// entry is rejected before any branch runs, and the parameter value itself is not read.
        /// </summary>
        [SerializeField] private SerializableDictionary<string, string> animatorParameterForEachSabotage;
        /// <summary>
        /// Lookups use the exact ID string, so rooms must be keyed by the Start IDs held in
        /// activeSabotages for IsSabotageActiveInRoom to match, and by whatever ID was last passed
        /// in for IsCorruptedRoom.
        /// </summary>
        [SerializeField] private SerializableDictionary<string, string> roomNameForEachSabotage;
        
        private const byte NUMBER_OF_SABOTAGES = 7;
        /// <summary>
        /// Set at the top of OnSabotage and OnCompleteTask before any validation, so even a
        /// rejected ID replaces the previous value; the two switch methods and IsCorruptedRoom read
        /// it.
        /// </summary>
        private string currentSabotageID;
        /// <summary>
        /// Keyed by the "...Start" IDs; a "...Completed" ID removes its matching Start entry.
        /// </summary>
        private HashSet<string> activeSabotages;

        /* Logistics */
        private bool isSubstationSabotageLightOn;

        /* Eagleton bus specific encounters */
        [SerializeField] private Animator busAnimator;
        /// <summary>
        /// The active state of this renderer's parent object is the bus on/off switch: FixedUpdate
        /// checks collisions only while it is active, and this object's PhotonView identifies the
        /// bus entity for kills and egg smashes.
        /// </summary>
        [SerializeField] private SpriteRenderer busSpriteRenderer; 
        /// <summary>
        /// Each collider is tested separately on every physics step, for both the player and a
        /// decoy egg.
        /// </summary>
        [SerializeField] private Collider2D[] busKillColliders;

        protected void Awake()
        {
            // Created in Awake so that queries made before any sabotage see an empty set.
            activeSabotages = new HashSet<string>();
        }

        private void FixedUpdate()
        {
            // Runs only when the local player resolves to a PlayerController and the bus parent is
            // active; otherwise both shared flags keep whatever value they last had.
            if (PlayableEntity.EntityID.TryGetPlayableEntity(
                    GameManager.Instance.localPlayer.PlayerID, 
                    out PlayableEntity localPlayerEntity) && localPlayerEntity is PlayerController playerEntity && 
                busSpriteRenderer.transform.parent.gameObject.activeSelf)
            {
                // Local accumulators are needed because each check also writes the shared flag per
                // collider, and a miss writes false. For example, with two colliders where the
                // first touches and the second does not, the shared flag goes true and then false,
                // but the accumulator stays true for the write-back after the loop.
                bool isPlayerBeingKilledByBus = false;
                bool isEggBeingSmashedByBus = false;

                for (int i = 0; i < busKillColliders.Length; i++)
                {
                    CheckToKillPlayerBus(playerEntity, busKillColliders[i]);
                    
                    if (GameIntegrityChecker.Instance.killContext_PlayerIsBeingKilledByBus)
                        isPlayerBeingKilledByBus = true;

                    // Egg checks are skipped while the shared smash flag is set. Because the flag
                    // is written back after the loop, a smash on one step makes the next step skip
                    // every egg check and write false, so while an egg stays in contact its checks
                    // run on alternate steps; within one step, a hit on collider 0 also skips
                    // collider 1.
                    if (!GameIntegrityChecker.Instance.Easter_EggIsBeingSmashedByBus)
                    {
                        // A fresh random decoy egg is drawn for each collider, so one step may
                        // test different eggs against different colliders.
                        EggSpawn eggSpawn = Utilities.Extensions.RandomFromList(GameIntegrityChecker.Instance.Easter_DecoyEggsInGame);

                        // If null: just means we're not controlling the egg atm. Just skip.
                        if (eggSpawn == null) continue;

                        CheckToSmashEgg(eggSpawn, busKillColliders[i]);

                        if (GameIntegrityChecker.Instance.Easter_EggIsBeingSmashedByBus)
                            isEggBeingSmashedByBus = true;
                    }
                }

                GameIntegrityChecker.Instance.killContext_PlayerIsBeingKilledByBus = isPlayerBeingKilledByBus;
                GameIntegrityChecker.Instance.Easter_EggIsBeingSmashedByBus = isEggBeingSmashedByBus;
            }

            // Logs on every physics step while a flag is set, as long as the debug switch is on.
            if (GameIntegrityChecker.Instance.enablePrintDebugLogs)
            {
                if (GameIntegrityChecker.Instance.killContext_PlayerIsBeingKilledByBus)
                    Debug.LogWarning($"Player is being killed by bus!");

                if (GameIntegrityChecker.Instance.Easter_EggIsBeingSmashedByBus)
                    Debug.LogWarning($"Egg is being smashed by bus!");
            }
        }

        /// <summary>
        /// Checks if the player is being KO'd by the bus, and if so kills the player
        /// </summary>
        private void CheckToKillPlayerBus(PlayableEntity entity, Collider2D busKillCollider)
        {
            /* Ignore ghosts and already dead players */
            if (entity.IsDead || entity.IsGhost) 
                return;

            // Resolves the local Photon user as a teamer entity to learn the local side's
            // authority; if that lookup fails, no kill check happens.
            if (!PlayerMappings.TryGetPlayerEntity(PhotonNetwork.LocalPlayer.UserId, out PlayableEntity targetTeamInstance, EntityMapTypes.Teamers, true))
            {
                if (GameIntegrityChecker.Instance.enableCriticalPrintDebugLogs)
                    Debug.LogWarning($"[Handler.Eagleton_Bus_Kill_Check] Failed to get local player entity! (A).");
                return;
            }

            // A non-imposter local side does not run the kill for an imposter-controlled
            // PlayerController; the ?. makes a null local entity count as non-imposter.
            if (targetTeamInstance?.Authority != EntityAuthorities.Imposter && 
                entity is PlayerController && entity.CharacterID.Authority is EntityAuthorities.Imposter)
            {
                return;
            }

            // The bus entity is found through its PhotonView's instantiation ID; the returned bool
            // is ignored, and the pattern test below handles both a miss and an entity that is not
            // a valid teamer.
            PlayableEntity.EntityID.TryGetPlayableEntity(
                busSpriteRenderer.gameObject.GetPhotonView().InstantiationId, out PlayableEntity busEntity);

            if (busEntity is not { IsValidTeamerEntity: true })
            {
                if (GameIntegrityChecker.Instance.enableCriticalPrintDebugLogs)
                    Debug.LogWarning($"[Handler.Eagleton_Bus_Kill_Check] Tried to check to kill player with " +
                                     $"busEntity that is null! Aborting. Player Entity is null: {entity == null}");
                return;
            }

            // The collider is taken from the PlayerController component on the entity's object,
            // not from the entity itself.
            Collider2D playerEntitycollider = entity.ThisObject.GetComponent<PlayerController>().collider;

            // Both conditions must hold: the two colliders share one of the large-person sorting
            // layers, and Physics2D reports contact. Touching across unrelated layers does not
            // count.
            if (MapRenderingUtilities.CollidersHaveSharedLayer(playerEntitycollider, busKillCollider, 
                    MapRenderingUtilities.LargePersonSortingLayers) &&
                    playerEntitycollider.IsTouching(busKillCollider))
            {
                // Logging happens only on the transition into the being-killed state, because the
                // shared flag is still false on the first touching step.
                if (GameIntegrityChecker.Instance.enableCriticalPrintDebugLogs &&
                    GameIntegrityChecker.Instance.killContext_PlayerIsBeingKilledByBus == false)
                {
                    Debug.LogWarning($"[Handlers.Eagleton_Bus_KO_Check] Player {entity.CharacterID} is being KO'd by the bus.");
                }

                GameIntegrityChecker.Instance.killContext_PlayerIsBeingKilledByBus = true;

                // Nothing gates this coroutine except isDead, so it starts again on each step
                // while the player touches and is alive. The kill is credited to the bus entity's
                // controller view ID with the "Bus" and "Eagleton_Bus_KO" labels.
                if (!entity.ThisObject.GetComponent<PlayerController>().isDead)
                {
                    StartCoroutine(GameIntegrityChecker.Instance.KillOtherPlayer(entity.ThisObject, busKillCollider.transform.position, 
                                            busEntity.EntityControllerGameObject.GetPhotonView().ViewID, "Bus", 
                                            "Eagleton_Bus_KO"));
                }
            }
            else
            {
                // A miss clears the shared flag, which is why FixedUpdate combines results across
                // colliders itself.
                GameIntegrityChecker.Instance.killContext_PlayerIsBeingKilledByBus = false;
            }
        }

        /// <summary>
        /// Uses the same layer-and-contact test as the player check, applied to the egg's
        /// Collider2D. The smash coroutine is started on the integrity checker rather than on this
        /// handler, so destroying this handler does not stop it.
        /// </summary>
        private void CheckToSmashEgg(EggSpawn eggSpawn, Collider2D busKillCollider)
        {
            // Get all the required info per decoy Egg to check against the bus's kill collider to see if we smash the Egg
            Collider2D eggCollider = eggSpawn.gameObject.GetComponent<Collider2D>();
            PhotonView busView = busSpriteRenderer.gameObject.GetPhotonView();           

            if(MapRenderingUtilities.CollidersHaveSharedLayer(eggCollider, busKillCollider, MapRenderingUtilities.LargePersonSortingLayers) &&
                   eggCollider.IsTouching(busKillCollider))
            {
                if (GameIntegrityChecker.Instance.enableCriticalPrintDebugLogs && 
                    GameIntegrityChecker.Instance.Easter_EggIsBeingSmashedByBus == false)
                {
                    Debug.LogWarning($"[Handlers.Eagleton_Bus_Egg_Check] Egg is being smashed by the bus.");
                }

                GameIntegrityChecker.Instance.Easter_EggIsBeingSmashedByBus = true;
                GameIntegrityChecker.Instance.StartCoroutine(
                    GameIntegrityChecker.Instance.SmashEgg(eggSpawn.gameObject, busView.ViewID));
            }
            else
            {
                GameIntegrityChecker.Instance.Easter_EggIsBeingSmashedByBus = false;
            }
        }
        

        /// <summary>
        /// Resets the corruption animations, teleporters and portals, then hides every corruption
        /// box group of the Eagleton root.
        /// </summary>
        public void OnMapStart()
        {
            ResetAllCorruptionAnimations();
            
            foreach (RoomBoxGroup boxGroup in GameManager.Instance.MapController.MapRoot.GetRoot<RootEagleton>().corruptionBoxGroup) 
                boxGroup.gameObject.SetActive(false);
        }

        /// <summary>
        /// A meeting removes the bus, which also turns off FixedUpdate's collision checks because
        /// the bus parent becomes inactive.
        /// </summary>
        public void OnMeetingStart()
        {
            ES_BusDespawn();
        }

        /// <summary>
        /// Ending the game runs the light-on path, which restores player outlines and sets
        /// isSubstationSabotageLightOn to false.
        /// </summary>
        public void EndGame()
        {
            ES_SubstationSabotageEventLightOn();
        }

        /// <summary>
        /// Returns false for IDs with no animator entry or outside both known lists. The nine Start
        /// IDs go through OnAnyESSabotage. The event-style IDs return true without changing state
        /// here. For example, "ES_OvenSabotageStart" with an entry is added to activeSabotages,
        /// sets Oven_SabotageActive and returns true.
        /// </summary>
        public bool OnSabotage(string sabotageID)
        {
            currentSabotageID = sabotageID;

            if (!animatorParameterForEachSabotage.TryGetValue(sabotageID, out string animatorParam))
            {
                Debug.LogError($"Sabotage ID {sabotageID} is not valid.");
                return false;
            }

            // The two EqualsAny calls together cover nine Start IDs: seven in the first list and
            // two in the second.
            if (sabotageID.EqualsAny("ES_BusSabotageStart", "ES_OvenSabotageStart", "ES_FilingSabotageStart", "ES_ParkingLotSabotageStart",
                "ES_GenericSabotageStart", "ES_StudyRoomSabotageStart", "ES_AgendaSabotageStart") ||
                sabotageID.EqualsAny("ES_SubstationSabotageStart", "ES_SmokestackSabotageStart"))
            {
                if (!animatorParameterForEachSabotage.TryGetValue(sabotageID, 
                    out string _))
                {
                    Debug.LogError($"[Eagleton Sabotage Handler] Sabotage with name/ID {sabotageID} not found!");
                    return false;
                }

                OnAnyESSabotage();
            }
            else if (sabotageID.EqualsAny("ES_BusUpdateSmearedBody", "ES_GenericParticleFlurry", "ES_BusSpawn",
                "ES_BusDespawn", "ES_SubstationSabotageEventLightOff", "ES_SubstationSabotageEventLightOn"))
            {
                OnES_SubstationSabotage(); 
                return true;
            }
            else
            {
                Debug.LogError($"[Eagleton Sabotage Handler] Sabotage with name/ID {sabotageID} not found!");
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Mirrors OnSabotage for Completed IDs. An ID without an animator entry returns false
        /// without logging, and the nine Completed IDs go to RemoveAnyESSabotage. For example,
        /// "ES_FilingSabotageCompleted" removes "ES_FilingSabotageStart" from the set and
        /// re-enables the filing teleporters.
        /// </summary>
        public bool OnCompleteTask(string sabotageID)
        {
            currentSabotageID = sabotageID;

            if (!animatorParameterForEachSabotage.TryGetValue(sabotageID, out string animatorParam))
                return false;
            
            if (sabotageID.EqualsAny("ES_BusSabotageCompleted", "ES_OvenSabotageCompleted", "ES_FilingSabotageCompleted", "ES_ParkingLotSabotageCompleted",
                "ES_GenericSabotageCompleted", "ES_StudyRoomSabotageCompleted", "ES_AgendaSabotageCompleted") ||
                sabotageID.EqualsAny("ES_SubstationSabotageCompleted", "ES_SmokestackSabotageCompleted"))
            {
                if (!animatorParameterForEachSabotage.TryGetValue(sabotageID, 
                    out string _))
                {
                    Debug.LogError($"[Eagleton Sabotage Handler] Sabotage with name/ID {sabotageID} not found!");
                    return false;
                }
                
                // Removes the Completed ID's Start entry from the set, and then runs the restore
                // case.
                RemoveAnyESSabotage();
            }
            else if (sabotageID.EqualsAny("ES_BusUpdateSmearedBody", "ES_GenericParticleFlurry", "ES_BusSpawn",
                "ES_BusDespawn", "ES_SubstationSabotageEventLightOff", "ES_SubstationSabotageEventLightOn"))
            {
                RemoveES_SubstationSabotage();                
            }
            else
            {
                Debug.LogError($"[Eagleton Sabotage Handler] Sabotage with name/ID {sabotageID} not found!");
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Clears the seven room booleans and re-enables every teleporter that is enabled by
        /// default for the current mode. It then calls CloseDimensionPortals(true), the same call
        /// used when a sabotage completes, and hides the corruption box groups. TryGetFeature's
        /// result is not checked, so the teleporter feature must be present on the map.
        /// </summary>
        private void ResetAllCorruptionAnimations()
        {
            corruptionAnimator.SetBool("Oven_SabotageActive", false);
            corruptionAnimator.SetBool("Filing_SabotageActive", false);
            corruptionAnimator.SetBool("ParkingLot_SabotageActive", false);
            corruptionAnimator.SetBool("USA_SabotageActive", false);
            corruptionAnimator.SetBool("StudyLounge_SabotageActive", false);
            corruptionAnimator.SetBool("Agenda_SabotageActive", false);
            corruptionAnimator.SetBool("Bus_SabotageActive", false);

            GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporterMapFeature);
            teleporterMapFeature.SetInteractableAllTeleporters(true);
            
            GameManager.Instance.CloseDimensionPortals(true);
            
            foreach (RoomBoxGroup roomBoxGroup in GameManager.Instance.MapController.MapRoot.GetRoot<RootEagleton>().corruptionBoxGroup) 
                roomBoxGroup.gameObject.SetActive(false);
        }

        public bool IsSabotageActive(string sabotageID) => activeSabotages.Contains(sabotageID);
        
        /// <summary>
        /// Walks the active set and returns true on the first ID whose mapped room equals roomName;
        /// IDs with no room entry are skipped, and an empty set gives false. For example, if
        /// "ES_OvenSabotageStart" is active and maps to room "A", a query for "A" is true and one
        /// for "B" is false.
        /// </summary>
        public bool IsSabotageActiveInRoom(string roomName)
        {
            foreach (string sabotageID in activeSabotages)
            {
                if (!roomNameForEachSabotage.TryGetValue(sabotageID, out string sabRoomName))
                    continue;
                
                if (sabRoomName != roomName)
                    continue;
                
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Unlike IsSabotageActiveInRoom, this looks only at the most recent ID. After
        /// OnCompleteTask it therefore checks the Completed ID's room entry, and an ID without an
        /// entry means no room is corrupted.
        /// </summary>
        public bool IsCorruptedRoom(string roomName)
        {
            // Before any sabotage call there is no ID, so no room is corrupted.
            if (currentSabotageID == null || !roomNameForEachSabotage.TryGetValue(currentSabotageID, out string sabRoomName))
                return false;
                
            if (sabRoomName != roomName)
                return false;

            return true;
        }
        
        /// <summary>
        /// Adds the current ID to the active set; HashSet ignores duplicates, so starting the same
        /// sabotage twice leaves one entry. The parking lot, agenda and filing Starts set their
        /// boolean, call CloseDimensionPortals(false) and hide their teleporters. The oven Start
        /// only sets its boolean. Start IDs without a case, such as the bus one, change only the
        /// set.
        /// </summary>
        private void OnAnyESSabotage()
        {
            activeSabotages.Add(currentSabotageID);

            switch (currentSabotageID)
            {
                case "ES_ParkingLotSabotageStart":
                {
                    corruptionAnimator.SetBool("ParkingLot_SabotageActive", true);

                    GameManager.Instance.CloseDimensionPortals(false);

                    // TryGetFeature's bool is ignored. The teleporter IDs must be keys in that
                    // feature's dictionary, or TeleporterSetActive logs an error and leaves them
                    // as they are.
                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_GarageUp", false);
                    teleporter.TeleporterSetActive("ES_GarageDown", false);
                    break;
                }
                case "ES_AgendaSabotageStart":
                {
                    corruptionAnimator.SetBool("Agenda_SabotageActive", true);
                    
                    GameManager.Instance.CloseDimensionPortals(false);
                    
                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_HouseRearLeft", false);
                    teleporter.TeleporterSetActive("ES_HouseRearRight", false);
                    teleporter.TeleporterSetActive("ES_HouseFrontLeft", false);
                    teleporter.TeleporterSetActive("ES_HouseFrontRight", false);
                    break;
                }
                case "ES_OvenSabotageStart":
                {
                    corruptionAnimator.SetBool("Oven_SabotageActive", true);
                    break;
                }
                case "ES_FilingSabotageStart":
                {
                    corruptionAnimator.SetBool("Filing_SabotageActive", true);

                    GameManager.Instance.CloseDimensionPortals(false);

                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_FilingUp", false);
                    teleporter.TeleporterSetActive("ES_FilingDown", false);
                    break;
                }
                case "ES_AgendaSabotageCompleted":
                {
                    corruptionAnimator.SetBool("Agenda_SabotageActive", false);

                    GameManager.Instance.CloseDimensionPortals(true);

                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_HouseRearLeft", true);
                    teleporter.TeleporterSetActive("ES_HouseRearRight", true);
                    teleporter.TeleporterSetActive("ES_HouseFrontLeft", true);
                    teleporter.TeleporterSetActive("ES_HouseFrontRight", true);
                    break;
                }
                case "ES_OvenSabotageCompleted":
                {
                    corruptionAnimator.SetBool("Oven_SabotageActive", false);

                    GameManager.Instance.CloseDimensionPortals(true);
                    break;
                }
                case "ES_FilingSabotageCompleted":
                {
                    corruptionAnimator.SetBool("Filing_SabotageActive", false);

                    GameManager.Instance.CloseDimensionPortals(true);

                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_FilingUp", true);
                    teleporter.TeleporterSetActive("ES_FilingDown", true);
                    break;
                }
                case "ES_ParkingLotSabotageCompleted":
                {
                    corruptionAnimator.SetBool("ParkingLot_SabotageActive", false);

                    GameManager.Instance.CloseDimensionPortals(true);

                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_GarageUp", true);
                    teleporter.TeleporterSetActive("ES_GarageDown", true);
                    break;
                }
            }
        }

        private void RemoveAnyESSabotage()
        {
            // Maps the Completed ID back to its Start key by text replacement; for example
            // "ES_OvenSabotageCompleted" becomes "ES_OvenSabotageStart", the key OnAnyESSabotage
            // added. Removing an ID that is not in the set does nothing.
            activeSabotages.Remove(currentSabotageID.Replace("Completed", "Start"));

            switch (currentSabotageID)
            {
                case "ES_ParkingLotSabotageCompleted":
                {
                    corruptionAnimator.SetBool("ParkingLot_SabotageActive", false);
                    
                    // Passing true here undoes the CloseDimensionPortals(false) call made when
                    // this sabotage started.
                    GameManager.Instance.CloseDimensionPortals(true);

                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_GarageUp", true);
                    teleporter.TeleporterSetActive("ES_GarageDown", true);
                    break;
                }
                case "ES_AgendaSabotageCompleted":
                {
                    corruptionAnimator.SetBool("Agenda_SabotageActive", false);
                    
                    GameManager.Instance.CloseDimensionPortals(true);
                    
                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_HouseRearLeft", true);
                    teleporter.TeleporterSetActive("ES_HouseRearRight", true);
                    teleporter.TeleporterSetActive("ES_HouseFrontLeft", true);
                    teleporter.TeleporterSetActive("ES_HouseFrontRight", true);
                    break;
                }
                case "ES_ParkingLotSabotageStart":
                {
                    corruptionAnimator.SetBool("ParkingLot_SabotageActive", true);

                    GameManager.Instance.CloseDimensionPortals(false);

                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_GarageUp", false);
                    teleporter.TeleporterSetActive("ES_GarageDown", false);
                    break;
                }
                case "ES_AgendaSabotageStart":
                {
                    corruptionAnimator.SetBool("Agenda_SabotageActive", true);
                    
                    GameManager.Instance.CloseDimensionPortals(false);
                    
                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_HouseRearLeft", false);
                    teleporter.TeleporterSetActive("ES_HouseRearRight", false);
                    teleporter.TeleporterSetActive("ES_HouseFrontLeft", false);
                    teleporter.TeleporterSetActive("ES_HouseFrontRight", false);
                    break;
                }
                case "ES_OvenSabotageCompleted":
                {
                    corruptionAnimator.SetBool("Oven_SabotageActive", false);

                    GameManager.Instance.CloseDimensionPortals(true);
                    break;
                }
                case "ES_FilingSabotageCompleted":
                {
                    corruptionAnimator.SetBool("Filing_SabotageActive", false);

                    GameManager.Instance.CloseDimensionPortals(true);

                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_FilingUp", true);
                    teleporter.TeleporterSetActive("ES_FilingDown", true);
                    break;
                }
                case "ES_FilingSabotageStart":
                {
                    corruptionAnimator.SetBool("Filing_SabotageActive", true);

                    GameManager.Instance.CloseDimensionPortals(false);

                    GameManager.Instance.MapController.MapFeatures.TryGetFeature(out TeleporterMapFeature teleporter);
                    teleporter.TeleporterSetActive("ES_FilingUp", false);
                    teleporter.TeleporterSetActive("ES_FilingDown", false);
                    break;
                }
                case "ES_OvenSabotageStart":
                {
                    corruptionAnimator.SetBool("Oven_SabotageActive", true);
                    break;
                }
            }
        }
        
        // Broke out into functions for easier calling
        public bool OnEvent(EEagletonEvent mapEvent, object[] eventArgs)
        {
            // Returns false only for event values without a case. Arguments are cast without
            // checks, so RoomChange needs a string and ES_BusUpdateSmearedBody a BodyHandler at
            // index 0.
            switch (mapEvent)
            {
                case EEagletonEvent.RoomChange:
                {
                    OnRoomChange((string) eventArgs[0]);
                    break;
                }
                case EEagletonEvent.ES_SubstationSabotage:
                {
                    OnES_SubstationSabotage();
                    break;
                }
                case EEagletonEvent.Substation_LightOff:
                {
                    ES_SubstationSabotageEventLightOff();
                    break;
                }
                case EEagletonEvent.Substation_LightOn:
                {
                    ES_SubstationSabotageEventLightOn();
                    break;
                }
                case EEagletonEvent.Bus_Spawn:
                {
                    ES_BusSpawn(eventArgs);
                    break;
                }
                case EEagletonEvent.ES_BusDespawn:
                {
                    ES_BusDespawn();
                    break;
                }
                case EEagletonEvent.ES_BusUpdateSmearedBody:
                {
                    ES_BusUpdateSmearedBody((BodyHandler)eventArgs[0]);
                    break;
                }
                default:
                    return false;
            }
            
            return true;
        }

        /// <summary>
        /// Only groups whose RoomName equals the argument stay active, so an unknown or null name
        /// hides all of them.
        /// </summary>
        void OnRoomChange(string roomName)
        {
            // activate the next room and deactivate the last room
            foreach (RoomBoxGroup boxGroup in GameManager.Instance.MapController.MapRoot.GetRoot<RootEagleton>().corruptionBoxGroup)
                boxGroup.gameObject.SetActive(boxGroup.RoomName == roomName);
        }

        private void OnES_SubstationSabotage()
        { 

        }
        
        private void RemoveES_SubstationSabotage()
        { 
            
        }

        private void ES_SubstationSabotageEventLightOff()
        {
            const string transitionBlackAudioResourcesLocation =
                "Audio/AmbientEx/EffectHandlers/CorruptionMode/TransitionBlack";

            // The imposter side takes the light-on path instead. That call resets
            // isSubstationSabotageLightOn to false, then this method runs its outline loop again
            // and sets the flag to true at the end.
            if (GameManager.Instance.localPlayer.isImposter) // if you are a mutant, you can no longer see the lights off
            {
                ES_SubstationSabotageEventLightOn();
            }
            else
            {
                // The clip used is the one handed back through UnloadClip's out parameter, and it
                // plays once only if the local player is alive.
                AudioManager.Instance.UnloadClip(transitionBlackAudioResourcesLocation,
                    out AudioClip compatibleSFX);

                if (GameManager.Instance.localPlayer.isAlive)
                    GlobalRoleAudioSourcesHandler.Instance
                        .globalPlayerAudioSources.FirstOrDefault(ase => ase.spatialBlend == 0.0f && !ase.isInDuckZone)
                        .PlayOneShot(compatibleSFX);
            }

            // Players that are not sabotage-highlighted get their outline renderers refreshed;
            // highlighted players have the highlight cleared instead, without a refresh.
            for (int i = 0; i < GameManager.Instance.factory.playerControllers.Count; i++) 
            {
                PlayerController pc = GameManager.Instance.factory.playerControllers[i];
                if (!pc.IsSabotageHighlighting)
                {
                    SpriteOutlineController playerSpriteOutlineController =
                        pc.characterObject.GetComponent<SpriteOutlineController>();

                    playerSpriteOutlineController.UpdateRenderers();
                }
                else
                    pc.SetSabotageOutlineHighlightToFalse();
            }

            Debug.LogWarning("Burn down the SOL"); 
            isSubstationSabotageLightOn = true;
        }

        private void ES_SubstationSabotageEventLightOn()
        {
            const string transitionBlackResourcesLocation = "Audio/AmbientEx/EffectHandlers/CorruptionMode/TransitionBlack";

            AudioManager.Instance.UnloadClip(transitionBlackResourcesLocation, out AudioClip compatibleSFX);

            if (GameManager.Instance.localPlayer.isAlive)
                GlobalRoleAudioSourcesHandler.Instance
                    .globalPlayerAudioSources.FirstOrDefault(ase => ase.spatialBlend == 0.0f && !ase.isInDuckZone)
                    .PlayOneShot(compatibleSFX);

            for (int i = 0; i < GameManager.Instance.factory.playerControllers.Count; i++) 
            {
                PlayerController pc = GameManager.Instance.factory.playerControllers[i];

                if (!pc.IsSabotageHighlighting)
                {
                    SpriteOutlineController playerSpriteOutlineController =
                        pc.characterObject.GetComponent<SpriteOutlineController>();

                    // Clearing ignoreMask before refreshing is the one outline step that differs
                    // from the light-off path.
                    playerSpriteOutlineController.ignoreMask = null;
                    playerSpriteOutlineController.UpdateRenderers();
                }
                else
                    pc.SetSabotageOutlineHighlightToFalse();
            }

            isSubstationSabotageLightOn = false;
        }

        /// <summary>
        /// Reports the flag that the two substation light methods set.
        /// </summary>
        public bool ES_SubstationSabotageLightOn() => isSubstationSabotageLightOn;
        
        private void ES_BusSpawn(object[] eventArgs)
        {
            const string busDingFX = "Audio/AmbientEx/EffectHandlers/Stations/FX_BusDing";
            const string busHorn = "Audio/AmbientEx/EffectHandlers/Stations/FX_BusHorn";

            AudioManager.Instance.PlayClipAtTransformFromResources(busDingFX, 
                GameManager.Instance.localPlayer.playerController.transform);

            GameManager.Instance.ActivateLocalPlayerBusWarning();

            var rand = Utilities.Extensions.RandomNumberGenerator;
            // The horn delay is 1.2 seconds plus randOffset; for example, an offset of 1 gives a
            // delay of 2.2 seconds.
            int randOffset = rand.Next(1, 3);
            // The delayed horn runs on GameManager, so destroying this handler does not cancel it,
            // while the fade below runs on this component.
            GameManager.Instance.StartCoroutine(
                AudioManager.Instance.PlayDelayedClipFromResourcesCoroutine(busHorn, 1.20f + (float)randOffset));

            StartCoroutine(AudioManager.Instance.FadeGlobalClipVolumeDown(busHorn, showLogs: true, time: 3.0f));

            // Both booleans and the trigger are set together; ES_BusDespawn clears the two
            // booleans but does not reset the trigger.
            busAnimator.SetBool("beginBusSabotage", true);
            busAnimator.SetBool("CorruptionModeActive", true);
            busAnimator.SetTrigger("beginBusCorruptionModeActive");

            // Only alpha changes, to 1 here. Activating the parent last also turns on
            // FixedUpdate's collision checks.
            busSpriteRenderer.color = new Color(
                busSpriteRenderer.color.r,
                busSpriteRenderer.color.g,
                busSpriteRenderer.color.b,
                1.0f);


            busSpriteRenderer.transform.parent.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Reverses the spawn visuals: clears the two animator booleans, sets alpha to 0 and
        /// deactivates the parent, which stops the bus collision checks.
        /// </summary>
        public void ES_BusDespawn()
        {
            busAnimator.SetBool("beginBusSabotage", false);
            busAnimator.SetBool("CorruptionModeActive", false);
            
            busSpriteRenderer.color = new Color(
                busSpriteRenderer.color.r,
                busSpriteRenderer.color.g,
                busSpriteRenderer.color.b,
                0.0f);

            busSpriteRenderer.transform.parent.gameObject.SetActive(false);
        }

        public Animator GetBusAnimator() => busAnimator;

        /// <summary>
        /// The bus position in each map is based on who's reported, so update the animator's entry parameters to update it
        /// </summary>
        public void ES_BusUpdateSmearedBody(BodyHandler body)
        {
            // localPosition[1] is y and [0] is x. The y range 68 to 148 becomes the ratio's x, and
            // the x range -58 to 58 becomes its y, each clamped to 0..1 by InverseLerp. For
            // example, localPosition (0, 108) gives (0.5, 0.5), and a y of 200 gives an x ratio of
            // 1.
            Vector2 smearBodyPositionRatio = new(Mathf.InverseLerp(68,148, body.transform.localPosition[1]), 
                                                 Mathf.InverseLerp(-58, 58, body.transform.localPosition[0]));
            
            busAnimator.SetFloat("entryXPosition", smearBodyPositionRatio.x);
            busAnimator.SetFloat("entryYPosition", smearBodyPositionRatio.y);
        }
    }
}
