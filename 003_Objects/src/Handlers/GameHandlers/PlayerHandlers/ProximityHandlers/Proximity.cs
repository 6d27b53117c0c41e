/*
 * Marks a trigger area around an interactable. When an owned player's collider enters, the
 * interactable is added to that player and its LocalizationProximity count goes up, and exit
 * reverses both. The area also gives out its polygon outline shifted by the transform position,
 * lets callers replace that outline, and reports a center point cached at Start.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers.ProximityHandlers {
    public class Proximity : MonoBehaviour {
        public Collider2D Collider => proximityCollider;

        [SerializeField] private APIs.DragAndDrop.Interactable parentInteractable;
        [SerializeField] private Collider2D proximityCollider;

        [SerializeField] private Vector2 proximityWorldPosCenterOffset;
        [SerializeField, ReadOnly] private Vector2 proximityWorldPosCenter;

        private bool isInProximity;

        #region Unity Callbacks

        private void Start() {
            // Computed once, so GetWorldPosCenter keeps returning this point even if the object
            // moves later.
            proximityWorldPosCenter = transform.position + (Vector3)proximityWorldPosCenterOffset;
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            if (!collision.TryGetComponent(out SpawnedPlayerHandler spawnedPlayerHandler)) return;

            var player = spawnedPlayerHandler.PlayableEntity as OwnedPlayerController;

            // Entities that are not owned players are ignored, so only an owned player's entry
            // counts.
            if (player == null) return;

            if (player != null) {
                player.AddInteractable(parentInteractable);

                // A count rather than a flag, so overlapping areas stack: entering two gives 2,
                // and leaving one drops it to 1.
                player.LocalizationProximity += 1;
            }

            // Set only when an owned player resolved, as exit clears it only when one did.
            isInProximity = true;
        }
        
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (!collision.TryGetComponent(out SpawnedPlayerHandler spawnedPlayerHandler)) return;

            var player = spawnedPlayerHandler.PlayableEntity as OwnedPlayerController;

            if (player == null) return;

            if (player != null) {
                player.RemoveInteractable(parentInteractable);

                player.LocalizationProximity -= 1;

                // This is one bool per area, so any owned player's exit clears it.
                isInProximity = false;
            }
        }

        #endregion

        /// <summary>
        /// Casts the collider to PolygonCollider2D, which throws if it is another type. Only the
        /// transform position is added: local (1, 0) at position (5, 2) gives (6, 2), and rotation
        /// and scale are ignored.
        /// </summary>
        public Vector2[] GetPoints() {
            Vector2[] points = new Vector2[((PolygonCollider2D)proximityCollider).points.Length];

            for (int i = 0; i < points.Length; i++) points[i] = ((PolygonCollider2D)proximityCollider).points[i] + (Vector2)transform.position;

            return points;
        }

        /// <summary>
        /// Points are stored as given, in the collider's local space, so output from GetPoints
        /// needs the transform position subtracted before it is passed back.
        /// </summary>
        public void OverridePoints(Vector2[] points) {
            ((PolygonCollider2D)proximityCollider).points = points;
        }

        public Vector2 GetWorldPosCenter() => proximityWorldPosCenter;

        public bool IsInProximity() => isInProximity;

        /// <summary>
        /// Uses the interactable reached through this zone: runs its onClick, then its action (the local player in reach).
        /// </summary>
        public void Action(APIs.DragAndDrop.Interactable interactable, Proximity proximity)
        {
            interactable.onClick.Invoke();
            interactable.OnAction.Invoke(new System.Collections.Generic.List<PlayableEntity> { PlayableEntity.Instance });
        }
    }
}
