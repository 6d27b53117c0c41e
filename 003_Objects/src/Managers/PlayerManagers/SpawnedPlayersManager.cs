/*
 * Keeps a map from user id to the spawned player's handler and records the pose-related data for
 * that player when it is registered. Registering reads the object's movement state and flight
 * props into PlayerPoseManager under the same user id.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.PlayerManagers
{
    public partial class SpawnedPlayersManager : MonoBehaviour
    {
        public Dictionary<string, SpawnedPlayerHandler> spawnedPlayers = new();

        public void AddSpawnedPlayer(string userId, int photonId, SpawnedPlayerHandler obj)
        {
            // Overwrites any earlier handler for the same userId, so a respawn replaces the old
            // entry.
            spawnedPlayers[userId] = obj;

            var mv = obj.GetComponent<MovementController>();
            FlightEffects fe = obj.GetComponentInChildren<FlightEffects>(true);

            // Assumes an active ItemReferences exists in the hierarchy. Finding an Inventory on
            // that same object is logged as an error, but registration still continues.
            ItemReferences references = obj.GetComponentInChildren<ItemReferences>();

            if (references.TryGetComponent(out Inventory _))
            {
                Debug.LogError($"[SPAWNEDPLAYERS] Found attempt to assign inventory to spawned player {userId}");
            }

            if (mv != null)
            {
                PlayerPoseManager.SetPlayerPose(userId, mv.GetCurrentState());
            }
            // The true argument lets GetComponentInChildren find FlightEffects even on inactive
            // children. Both plane props are stored in the player's pose info under "planeProp"
            // and "planePropClassic".
            if (fe != null)
            {
                PlayerPoseManager.GetPoseInfo(userId).ExtAsset["planeProp"] = fe.planeProp;
                PlayerPoseManager.GetPoseInfo(userId).ExtAsset["planePropClassic"] = fe.planePropClassic;
            }
        }
    }
}
