using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu's player objects for the network: made again after a game (the old ones let go), and
/// whether the player is ready to play.
/// </summary>
public class PlayerNetworkingHelper : Singleton<PlayerNetworkingHelper>
{
    private static readonly List<GameObject> playerInstances = new List<GameObject>();

    public GameObject playerPrefab;
    public bool ReadyToPlay;

    public static void CleanupPlayerInstances()
    {
        foreach (GameObject player in playerInstances)
            if (player != null) Destroy(player);
        playerInstances.Clear();
    }

    public static void RecreatePlayerInstances()
    {
        if (Instance.playerPrefab != null) playerInstances.Add(Instantiate(Instance.playerPrefab));
    }
}
