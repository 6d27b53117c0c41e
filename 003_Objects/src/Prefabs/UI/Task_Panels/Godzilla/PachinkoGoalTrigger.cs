/*
 * A goal hole that passes the rigidbody of any collider tagged "Ball" to Pachinko_IO.BallHitGoal,
 * together with this hole's point value.
 */
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Godzilla
{
    public class PachinkoGoalTrigger : MonoBehaviour
    {
        [SerializeField] private Pachinko_IO master;
        [SerializeField] private byte goalValue;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("Ball"))
            {
                master.BallHitGoal(other.attachedRigidbody, goalValue);
            }
        }
    }
}
