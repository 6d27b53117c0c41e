/*
 * Shows, hides and reports the impostor panel through one object's active state.
 */
using UnityEngine;

namespace Handlers.Network
{
    /// <summary>The impostor's panel: opened and closed, and whether it is open.</summary>
    public class ImpostorPanelHandler : MonoBehaviour
    {
        [SerializeField] private GameObject panel;

        /// <summary>
        /// Passing true includes inactive objects, so the handler is found while hidden; each
        /// access searches the scene again.
        /// </summary>
        public static ImpostorPanelHandler Instance => FindObjectOfType<ImpostorPanelHandler>(true);

        public void OpenPanel() => Panel.SetActive(true);

        public void ClosePanel() => Panel.SetActive(false);

        public bool CheckPanelOpen() => Panel.activeSelf;

        /// <summary>
        /// Falls back to the handler's own object when no panel is assigned.
        /// </summary>
        private GameObject Panel => panel != null ? panel : gameObject;
    }
}
