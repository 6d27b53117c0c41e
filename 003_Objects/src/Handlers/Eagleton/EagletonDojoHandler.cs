using UnityEngine;

namespace Handlers.Eagleton
{
    /// <summary>
    /// The Eagleton map's dojo, set on EagletonManager from the scene.
    /// </summary>
    public class EagletonDojoHandler : MonoBehaviour
    {
    }
}
