using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// The quick play panel of the menu scene.
    /// </summary>
    public class QuickPlayPanelHandler : MonoBehaviour
    {
    }
}
