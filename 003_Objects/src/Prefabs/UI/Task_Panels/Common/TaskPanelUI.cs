/*
 * Shows a two-line message over a task panel; callers set the localized texts first and then call
 * ShowMessage.
 */
using TMPro;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>The frame around a task panel: it shows a two-line message over the panel.</summary>
    public class TaskPanelUI : MonoBehaviour
    {
        [SerializeField] private GameObject message;
        [SerializeField] private TMP_Text messagePrimary;
        [SerializeField] private TMP_Text messageSecondary;

        public string LocalizedMessagePrimary { get; set; }
        public string LocalizedMessageSecondary { get; set; }

        public void ShowMessage()
        {
            // Unity's bool conversion skips references that are unset or destroyed, so each part
            // is optional.
            if (messagePrimary) messagePrimary.text = LocalizedMessagePrimary;
            if (messageSecondary) messageSecondary.text = LocalizedMessageSecondary;
            if (message) message.SetActive(true);
        }
    }
}
