using System;
using UnityEngine;
using UnityEngine.UI;

namespace Managers.GameManagers
{
    /// <summary>The sabotage panel: its buttons, one a sabotage, and what runs when it closes.</summary>
    public class SabotagePanel : MonoBehaviour
    {
        public Button[] Buttons = new Button[0];
        public Action closePanelAction;

        public void Close()
        {
            gameObject.SetActive(false);
            closePanelAction?.Invoke();
        }
    }
}
