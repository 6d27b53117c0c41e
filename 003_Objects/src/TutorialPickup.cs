/*
 * A tutorial pickup: contact from a waypoint trigger records this pickup's name on that trigger's
 * player and advances the tutorial, and contact from a player despawns it.
 */
using Handlers.GameHandlers.PlayerHandlers;

using UnityEngine;


public class TutorialPickup : Pickup
{
    protected override void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponentInParent<WaypointReachedTrigger>() != null)
        {
            other.GetComponentInParent<WaypointReachedTrigger>().player.SteamTag = gameObject.name;
            TutorialGameModeHandler.Instance.NextStep();
        }

        // Only a collider under a PlayerController reaches the despawn and the one-second destroy;
        // any other collider returns here after the waypoint handling.
        if (other.GetComponentInParent<PlayerController>())
            StartCoroutine(Despawn(0));

        else return;
        Destroy(gameObject, 1f);
    }

    /// <summary>
    /// An empty override, so leaving the trigger runs nothing.
    /// </summary>
    protected override void OnTriggerExit2D(Collider2D other)
    { }
}
