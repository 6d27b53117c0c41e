using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// A ship door that shows its state through its animator ("Open" bool) and can be forced into a
    /// state.
    /// </summary>
    public class ShipDoorSetState : MonoBehaviour
    {
        [SerializeField] private Animator animator;

        public DoorStates State { get; private set; } = DoorStates.Open;

        /// <summary>Puts the door in the state at once.</summary>
        public void ForceState(DoorStates state)
        {
            State = state;
            if (animator != null)
                animator.SetBool("Open", state == DoorStates.Open);
        }
    }
}
