/*
 * A spawned pachinko ball that reports collisions with "Obstacle"-tagged objects to its
 * Pachinko_IO. Once the ball is marked as rolling into a hole, its velocity is zeroed so the panel
 * can shrink it and then destroy it.
 */
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Godzilla
{
    public class PachinkoBall : MonoBehaviour
    {
        [SerializeField] private Rigidbody2D rigidBody;

        private bool rollingIntoHole;

        private Pachinko_IO master;

        public Rigidbody2D Rigidbody2D => rigidBody;
        public bool RollingIntoHole => rollingIntoHole;

        /// <summary>
        /// Must be set before the ball can hit an obstacle; Pachinko_IO calls it right after
        /// spawning.
        /// </summary>
        public void SetMaster(Pachinko_IO _master) => master = _master;

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (other.gameObject.CompareTag("Obstacle"))
            {
                master.BallHitObstacle();
            }
        }

        public void SetRollingIntoHole()
        {
            rollingIntoHole = true;
            // Zeroing velocity stops the ball where it entered the hole while the panel shrinks it
            // each step.
            rigidBody.velocity = Vector2.zero;
        }

        public void DestroyBall()
        {
            Destroy(gameObject);
        }
    }
}
