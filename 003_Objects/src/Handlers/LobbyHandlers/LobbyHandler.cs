using UnityEngine;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// The lobby screen and its collectables tabs.
    /// </summary>
    public partial class LobbyHandler : MonoBehaviour
    {
        public CollectablesTabHandler FavouriteCollectablesTab;
    }
}
