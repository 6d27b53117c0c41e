using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// The Jail of the map as part of the jailbreak gametype
    /// </summary>
    public class JailHandler : MonoBehaviour
    {
        //The name of the room when calculating spawns
        public string jailRoomName;
        //Where the players in jail would of started before imprisonment
        public Transform[] jailStartPositions;
        //Spawn position for each key, indexes match
        public Transform[] keySpawnLocations;
        //Where to put the key prefabs
        public Transform keyParent;
        //The key prefab
        public KeyHandler keyPrefab;
        //How many keys, should match spawn locations
        public int keyCount;
        //The task id to associate with the computer
        public string jailTaskID;
        //The Animator which handles opening and closing the door
        public Animator jailDoor;
        
        //Whether or not the jail door is open, this tells the game if the tasks should be enabled
        internal bool jailDoorOpen = false;
        //A list of all our spawned in keys
        private List<KeyHandler> spawnedKeys = new List<KeyHandler>();
        //All players in the jail, accessible in case we want to modify it in the future
        internal List<EntityReference> playersInPrison = new List<EntityReference>();
        //Our Jail Timer
        private float jailTimer;
        /// <summary>
        /// Runs the door timeout only while the door is open; UnlockDoor sets it and LockDoor
        /// clears it.
        /// </summary>
        private bool startTimer;

        //Animator property
        private static readonly int Pickup = Animator.StringToHash("Pickup");

        /// <summary>
        /// Handles our jail door automatically timing out and locking.
        /// </summary>
        public void Update()
        {
            if (startTimer)
            {
                jailTimer += Time.deltaTime;
                // The timer resets at timeout and whenever the door is unlocked, so a reopened
                // door always gets the full timeout.
                if (jailTimer > Constants.JAIL_TIMEOUT_DURATION)
                {
                    jailTimer = 0;
                    startTimer = false;
                    LockDoor();
                }
            }
        }

        /// <summary>
        /// Opens the jail door, if it isn't already open.
        /// </summary>
        public void UnlockDoor()
        {
            // Repeated unlocks are ignored and do not restart the timeout.
            if (jailDoorOpen) return;
            startTimer = true;
            jailTimer = 0;
            jailDoorOpen = true;
            jailDoor.Play("Open");
        }

        /// <summary>
        /// Closes the jail door, if it isn't already closed;
        /// </summary>
        public void LockDoor()
        {
            if (!jailDoorOpen) return;
            startTimer = false;
            jailDoorOpen = false;
            jailDoor.Play("Close");
        }

        /// <summary>
        /// Check if the player is currently in the jail.
        /// </summary>
        /// <param name="player">The player to check.</param>
        /// <returns>Whether or not the player is in jail.</returns>
        public bool IsPlayerInJail(PlayableEntity player)
        {
            foreach (var t in playersInPrison)
            {
                if (t == null) continue;
                if (t.player == null) continue;
                // Players are matched by Photon actor number, not by reference.
                if (t.player.owner.ActorNumber == player.owner.ActorNumber) return true;
            }

            return false;
        }

        /// <summary>
        /// Check if the player is currently in the jail
        /// </summary>
        /// <param name="entity">The player to check.</param>
        /// <returns>Whether or not the player is in jail.</returns>
        public bool IsPlayerInJail(EntityReference entity)
        {
            foreach (var t in playersInPrison)
            {
                if(t == null) continue;
                if (t == entity) return true;
            }

            return false;
        }

        /// <summary>
        /// The internal names of all players in jail.
        /// </summary>
        /// <returns>Returns a list of all players names in jail.</returns>
        public string[] GetAllPlayersInJail()
        {
            string[] names = new string[playersInPrison.Count];
            for (int i = 0; i < playersInPrison.Count; i++)
            {
                if (playersInPrison[i] == null)
                {
                    names[i] = "<missing>";
                    continue;
                }
                if (playersInPrison[i].Get(out PlayableEntity player))
                {
                    names[i] = player.owner.NickName;
                }
                else
                {
                    names[i] = "<missing>";
                }
            }

            return names;
        }

        /// <summary>
        /// Just resets the jail back to default, if the game is restarting.
        /// </summary>
        public void StartGame()
        {
            // StartRound runs first so keys are reactivated before DespawnKeys destroys them, and
            // the door is already locked by the time LockDoor runs.
            StartRound();
            DespawnKeys();
            LockDoor();
        }

        /// <summary>
        /// Resets the jail back to default, if the round is restarting.
        /// </summary>
        public void StartRound()
        {
            foreach (var player in playersInPrison)
            {
                if (player == null) continue;
                if (player.Get(out PlayableEntity entity))
                {
                    // Freed prisoners go to a random jail start position; this throws if the array
                    // is empty.
                    entity.Teleport(jailStartPositions[Random.Range(0, jailStartPositions.Length)].position);
                }
            }
            playersInPrison.Clear();
            
            // Forced open so LockDoor does not return early, which guarantees the close animation
            // plays and the timer stops.
            jailDoorOpen = true;
            LockDoor();

            foreach (var key in spawnedKeys)
            {
                if (key == null) continue;
                key.pickedUp = false;
                key.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Spawns in our keys into the world.
        /// </summary>
        /// <param name="indexes">Takes in an integer list, picking a random spawn point per key.</param>
        public void SpawnKeys(int[] indexes)
        {
            DespawnKeys();
            foreach (var i in indexes)
            {
                // Each index must be within keySpawnLocations, or indexing throws.
                Transform keyTransform = keySpawnLocations[i];
                var key = Instantiate(keyPrefab, keyTransform.position, keyTransform.rotation, keyParent);
                spawnedKeys.Add(key);
                // Ids start at 1 and follow the order of the indexes, so with three indexes the
                // ids are 1, 2, 3 regardless of which locations were used.
                key.id = spawnedKeys.Count;
            }
        }

        /// <summary>
        /// A player picked up a key, retrieve it from the list of spawned keys and disables it.
        /// If the jail door is open, remove the player from the list of players in prison late so they can be killed. (If they are too close to the red warp)
        /// </summary>
        /// <param name="playerId">The ID of the player that picked up a key.</param>
        /// <param name="keyId">The ID of the key that is being picked up.</param>
        public void PickupKey(string playerId, int keyId)
        {
            // Runs backwards so RemoveAt does not skip entries; entries that are null or
            // unresolvable are pruned along the way.
            for (int i = playersInPrison.Count - 1; i > -1; i--)
            {
                var p = playersInPrison[i];
                if (p == null)
                {
                    playersInPrison.RemoveAt(i);
                    continue;
                }
                if(p.Get(out PlayableEntity player)){
                    if (player.owner.UserId == playerId)
                    {
                        // The picking player leaves the prison list only while the door is open;
                        // with the door locked they stay listed.
                        if (jailDoorOpen)
                        {
                            playersInPrison.RemoveAt(i);
                        }
                    }
                }
                else
                {
                    playersInPrison.RemoveAt(i);
                    continue;
                }
            }

            var key = KeyById(keyId);
            if (key != null)
            {
                key.gameObject.GetComponent<Animator>().enabled = true;
                key.gameObject.GetComponent<Animator>().Play(Pickup, 0, 0);
                key.pickedUp = true;
            }
        }

        /// <summary>
        /// Retrieves a key from a given unique Id
        /// </summary>
        /// <param name="id">The ID of the key being retrieved</param>
        /// <returns>The key based on the given Id if it was found</returns>
        public KeyHandler KeyById(int id)
        {
            // Returns null if no spawned key has this id.
            return spawnedKeys.Find(x => x.id == id);
        }

        /// <summary>
        /// When we need to reset the jail we despawn all keys, then start respawning them.
        /// </summary>
        private void DespawnKeys()
        {
            foreach (var key in spawnedKeys)
            {
                if(key != null) Destroy(key.gameObject);
            }
            spawnedKeys.Clear();
        }
    }
}
