/*
 * Holds the explorer prefab and picks lobby start positions. A start position is the first of four
 * fixed slots that no registered player's SpawnPos occupies, moved down one unit. Initialize only
 * logs whether the prefab is assigned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerSpawner : MonoBehaviour
    {
        [Header("Prefabs")]
        public GameObject explorePlayerPrefab;
        
        public void Initialize()
        {
            Debug.Log($"[ROOM] [PLAYER_SPAWNER] Initialized with values explore: {explorePlayerPrefab != null}");
        }
        
        public Vector2 GetPlayerLobbyStartPos()
        {
            // Four fixed lobby slots, taken in list order.
            List<Vector2> availablePos = new List<Vector2>();
            availablePos.Add(new Vector2(-.6f, 444.5f));
            availablePos.Add(new Vector2(-.2f, 442.8f));
            availablePos.Add(new Vector2(.2f, 444.5f));
            availablePos.Add(new Vector2(.6f, 442.8f));
            List<Vector2> takenPos = new List<Vector2>();

            Vector2 spawnPosition;
            foreach (PlayerController entity in PlayerController.PlayerControllers.Values)
            {
                takenPos.Add(entity.SpawnPos);
                Debug.Log("POS " + entity.SpawnPos);
            }

            foreach (Vector2 pos in takenPos)
            {
                // Contains and Remove use exact Vector2 equality, so only a SpawnPos equal to a
                // slot in every component frees up nothing there.
                if (availablePos.Contains(pos))
                {
                    availablePos.Remove(pos);
                }
            }
            if (availablePos.Count > 0)
            {
                // The first free slot is lowered by one unit. With the first slot taken, (-0.2,
                // 442.8) gives (-0.2, 441.8).
                spawnPosition = availablePos[0] + new Vector2(0, -1);
            }
            else
            {
                // When all four slots are taken, the method returns (-9999, -9999) instead of
                // throwing.
                spawnPosition = new Vector2(-9999, -9999);
            }

            return spawnPosition;
        }
    }
}
