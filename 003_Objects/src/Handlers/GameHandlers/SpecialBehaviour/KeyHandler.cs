using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// The keys of the jail, that player must collect to finish the task.
    /// </summary>
    public class KeyHandler : MonoBehaviour
    {
        //The internal Id of the key, from [0, keyCount]
        public int id = 0;
        //Whether or not the key has been picked up. This value is reset when the match starts or ends.
        public bool pickedUp = false;

        /// <summary>
        /// A player has triggered the pickup of this key.
        /// </summary>
        /// <param name="other">The player colliding with the key.</param>
        public void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Player"))
            {
                var hitbox = other.GetComponent<HITBOXData>();
                // Throws if the tagged collider has no HITBOXData or PhotonView.
                var player = NetworkController.GetPlayerObject(hitbox.GetComponent<PhotonView>().Owner.ActorNumber);
                
                if(player == null) return;
                //We are adding our players userID here that is unique, if you want to switch pickup to be per display name (NOT RECOMMENDED) then use userNickname instead.
                //Using User Id as an Identifier solves guest vs deviceID login issues, so use that
                hitbox.GetComponent<PhotonView>().RPC(nameof(player.entityController.KeyPickup), RpcTarget.All, player.owner.UserId, id);
                // The task button name "Key_" + id must match the spawned id, which starts at 1.
                player.entityController.ProgressTask(player.entityController.assignedTaskManager.GetButton("Key_" + id));
            }
        }

        /// <summary>
        /// Destroys the key.
        /// </summary>
        public void DestroyKey()
        {
            Destroy(gameObject);
        }
    }
}
