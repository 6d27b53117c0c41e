using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.Eagleton
{
    /// <summary>
    /// The trigger round a pressurized door: the local player walking into it or out of it is told to the doors; other
    /// players' objects are ignored, so each client handles only its own player.
    /// </summary>
    public class PressurizedDoorTrigger : MonoBehaviour
    {
        [SerializeField] private EagletonPressurizedDoors doors;
        [SerializeField] private EEagletonEvent door;

        private void OnTriggerEnter2D(Collider2D collision) => Tell(collision, true);

        private void OnTriggerExit2D(Collider2D collision) => Tell(collision, false);

        private void Tell(Collider2D collision, bool entered)
        {
            if (collision.TryGetComponent(out SpawnedPlayerHandler spawned) && spawned.PlayableEntity != null && spawned.PlayableEntity.IsLocal)
                doors.EnterDoorTrigger(door, entered);
        }
    }
}
