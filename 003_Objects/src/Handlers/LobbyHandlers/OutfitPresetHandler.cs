using UnityEngine;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// The outfit preset panel of the customization panel.
    /// </summary>
    public class OutfitPresetHandler : MonoBehaviour
    {
    }
}
