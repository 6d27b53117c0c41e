using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The draft's confirmation panel; while it is activated a role click is not taken as final.
    /// </summary>
    public class ConfirmationPanelHandler : Singleton<ConfirmationPanelHandler>
    {
        [SerializeField] private GameObject panel;

        public bool activated { get; private set; }

        public void Open()
        {
            activated = true;
            if (panel) panel.SetActive(true);
        }

        public void Close()
        {
            activated = false;
            if (panel) panel.SetActive(false);
        }
    }
}
