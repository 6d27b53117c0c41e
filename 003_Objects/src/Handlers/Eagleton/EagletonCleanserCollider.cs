/*
 * Forwards 2D trigger entry and exit of the locally owned player to the cleanser handler, which
 * turns its swim dive on while the player is inside the trigger and off when they leave.
 */
using Coffee.UIEffects;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Handlers.GameHandlers.PlayerHandlers;


namespace Handlers.Eagleton
{
    public class EagletonCleanserCollider : MonoBehaviour
    {
        [SerializeField] private EagletonCleanserHandler cleanserHandler;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.transform.tag == "Player")
            {
                // The lookup is on the collider's own transform, so a Player-tagged object without
                // a PlayerController there is ignored.
                PlayerController controller = collision.transform.GetComponent<PlayerController>();
                if (controller != null)
                {
                    // Only the instance this client owns is passed on, so remote players crossing
                    // the trigger never toggle dive here.
                    if (controller.photonView.IsMine)
                    {
                        cleanserHandler.ToggleSwimHandlerDive(true, controller);
                    }
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.transform.tag == "Player")
            {
                PlayerController controller = collision.transform.GetComponent<PlayerController>();
                if (controller != null)
                {
                    if (controller.photonView.IsMine)
                    {
                        cleanserHandler.ToggleSwimHandlerDive(false, controller);
                    }
                }
            }
        }
    }
}
