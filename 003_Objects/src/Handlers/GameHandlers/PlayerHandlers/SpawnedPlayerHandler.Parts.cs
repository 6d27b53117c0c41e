using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The parts of the spawned player object the entity reaches into: the ghost wings, the hat
    /// attached now, and the head position the name tag is focused on.
    /// </summary>
    public partial class SpawnedPlayerHandler
    {
        public GameObject SpiritCubeGhostWings;
        public AttachedHatHandler CurrentAttachedHat;
        [SerializeField] private Transform headAnchor;

        public Vector3 PlayerHeadWorldPosition => headAnchor != null ? headAnchor.position : transform.position;
    }

    /// <summary>
    /// A hat prefab attached to a player; turning it off hides it until it is set up again.
    /// </summary>
    public class AttachedHatHandler : MonoBehaviour
    {
        public void OffPrefabSetup() => gameObject.SetActive(false);
    }
}
