using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The players' events of a game; the main manager keeps and removes it.
    /// </summary>
    public class PlayerEventsManager : MonoBehaviour
    {
    }
}
