/*
 * Relays the laser's 2D trigger hits to ShootDuck_IO, which explodes the entering collider, and
 * clears its active target when a collider leaves.
 */
using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    public class LaserHandler : MonoBehaviour
    {
        [SerializeField] private ShootDuck_IO parentScript;

        private void OnTriggerEnter2D(Collider2D collider)
            => parentScript.OnTriggerEnter2D(collider);

        private void OnTriggerExit2D(Collider2D collider)
            => parentScript.DeactivateTarget();
    }
}
