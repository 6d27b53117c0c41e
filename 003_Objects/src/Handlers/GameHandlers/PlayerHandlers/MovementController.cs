using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>How a player moves now: walking or flying (its pose).</summary>
    public class MovementController : MonoBehaviour
    {
        public enum MovementState
        {
            Walking,
            Flying
        }

        [SerializeField] private MovementState currentState;

        public MovementState GetCurrentState() => currentState;

        public void SetCurrentState(MovementState state) => currentState = state;
    }

    /// <summary>A player's flight props: the plane it flies, in the current and in the classic look.</summary>
    public class FlightEffects : MonoBehaviour
    {
        public GameObject planeProp;
        public GameObject planePropClassic;
    }

    /// <summary>Marks the object a player's held items hang under.</summary>
    public class ItemReferences : MonoBehaviour
    {
    }

    /// <summary>Marks the local player's inventory (a spawned copy of another player never carries one).</summary>
    public partial class Inventory : MonoBehaviour
    {
    }
}
