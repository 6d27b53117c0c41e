using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The body models a player's body is shown with.
    /// </summary>
    public class FemaleBody : MonoBehaviour
    {
    }

    public class MaleBody : MonoBehaviour
    {
    }
}
