using UnityEngine;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// One sort option of the customization panel's achievement and unlockable lists.
    /// </summary>
    public class SortOptionHandler : MonoBehaviour
    {
    }
}
