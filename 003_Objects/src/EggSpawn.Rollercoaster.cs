using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>The egg a map AI guards, and its fall from the rollercoaster.</summary>
public partial class EggSpawn
{
    /// <summary>The AI guarding the egg.</summary>
    public AIEntity guardingAI;

    /// <summary>The egg is knocked off the ride: it leaves the cart it rode and its guard.</summary>
    public void PopFromRollercoaster()
    {
        transform.SetParent(null, true);
        if (guardingAI != null && guardingAI.eggSpawn == this)
            guardingAI.eggSpawn = null;
        guardingAI = null;
    }

    /// <summary>The egg lands at the position and shows.</summary>
    public void EggSpawnConfirm(Vector3 position)
    {
        transform.position = position;
        gameObject.SetActive(true);
    }
}
