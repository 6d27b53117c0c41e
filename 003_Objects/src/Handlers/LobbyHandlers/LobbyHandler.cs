using UnityEngine;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// The lobby screen and its collectables tabs.
    /// </summary>
    public class LobbyHandler : MonoBehaviour
    {
        public CollectablesTabHandler FavouriteCollectablesTab;
    }
}
