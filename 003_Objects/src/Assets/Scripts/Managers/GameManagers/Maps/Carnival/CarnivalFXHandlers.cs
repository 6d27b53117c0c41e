using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// The magician's pouff: the player it lands on takes the rabbit's look, the animal it
    /// brings appears where it lands, and the pouff goes after its lifetime.
    /// </summary>
    public class CarnivalMagicPouffHandler : MonoBehaviour
    {
        [SerializeField] private float lifetime = 1f;

        public void OnTransform(ClothingHandler clothing, PhotonView animal, GameObject rabbit)
        {
            if (clothing != null && rabbit != null)
            {
                Instantiate(rabbit, clothing.transform.parent, false);
                clothing.gameObject.SetActive(false);
            }
            if (animal != null)
            {
                animal.transform.position = transform.position;
                animal.gameObject.SetActive(true);
            }
            Destroy(gameObject, lifetime);
        }
    }

    /// <summary>The concussion's effect over a player's head, until the concussion ends.</summary>
    public class CarnivalConcussionFXHandler : MonoBehaviour
    {
        public void OnConcussionEnd() => Destroy(gameObject);
    }

    /// <summary>Marks the sprite that carries the speed boost's look, taken off when the boost ends.</summary>
    public class CarnivalSpeedBoostHandler : MonoBehaviour
    {
    }

    /// <summary>The teleport's effect on a player: it plays once and goes after its lifetime.</summary>
    public class CarnivalTeleportHandler : MonoBehaviour
    {
        private const string TELEPORT_TRIGGER = "Teleport";

        [SerializeField] private Animator animator;
        [SerializeField] private float lifetime = 1f;

        public void OnTeleport()
        {
            if (animator != null)
                animator.SetTrigger(TELEPORT_TRIGGER);
            Destroy(gameObject, lifetime);
        }
    }
}
