/*
 * Counts how many BlockingPanel objects are currently enabled and keeps the shared static
 * isBlockingPanelOpen flag true while at least one is.
 */
using UnityEngine;

namespace Handlers.CommonHandlers.UIHandlers
{
    public class BlockingPanel : MonoBehaviour
    {
        public static bool isBlockingPanelOpen;
        private static int openPanels;
        private bool isOpen;

        private void OnEnable()
        {
            // The per-instance isOpen guard stops a panel from being counted twice when it is
            // enabled or disabled more than once.
            if (!isOpen)
            {
                isOpen = true;
                openPanels += 1;
            }

            if (openPanels > 0)
                isBlockingPanelOpen = true;
        }

        private void OnDisable()
        {
            if (isOpen)
            {
                isOpen = false;
                openPanels -= 1;
            }

            if (openPanels <= 0)
                isBlockingPanelOpen = false;
        }
    }
}
