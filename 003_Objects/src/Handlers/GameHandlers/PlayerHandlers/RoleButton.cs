using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A button of the local player's role, as the button controller looks it up.
    /// </summary>
    public class RoleButton : MonoBehaviour
    {
    }
}
