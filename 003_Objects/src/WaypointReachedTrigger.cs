using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>The trigger a player carries to reach the tutorial's waypoints; it knows its player.</summary>
public class WaypointReachedTrigger : MonoBehaviour
{
    /// <summary>The player this trigger belongs to (found on its parents when not set).</summary>
    public PlayableEntity player;

    private void Awake()
    {
        if (player == null)
            player = GetComponentInParent<PlayableEntity>();
    }
}
