using UnityEngine;
using UnityEngine.UI;

namespace DevHandlers
{
    /// <summary>
    /// The impostor's panel: its sabotage buttons, which a running sabotage locks.
    /// </summary>
    public class ImpostorPanelHandler : Singleton<ImpostorPanelHandler>
    {
        public Button[] buttons = new Button[0];

        public bool Locked { get; private set; }

        public void LockButtons(bool locked)
        {
            Locked = locked;
            foreach (var button in buttons)
                if (button != null)
                    button.interactable = !locked;
        }
    }
}
