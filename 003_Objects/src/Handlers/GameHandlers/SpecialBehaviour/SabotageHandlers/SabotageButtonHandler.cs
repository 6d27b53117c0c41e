using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers
{
    /// <summary>The button that starts a sabotage task.</summary>
    public class SabotageButtonHandler : MonoBehaviour
    {
    }
}
