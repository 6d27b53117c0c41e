using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers
{
    /// <summary>The panel the sabotage and voting papers are shown on.</summary>
    public class SabotagePanelHandler : MonoBehaviour
    {
        public void Close() => gameObject.SetActive(false);
    }
}
