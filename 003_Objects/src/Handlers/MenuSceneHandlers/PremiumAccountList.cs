using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// The list of premium accounts shown on the menu scene.
    /// </summary>
    public class PremiumAccountList : MonoBehaviour
    {
    }
}
