using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Notifications
{
    /// <summary>The intercom card's icon and its text: the message and who sent it.</summary>
    public partial class IntercomNotification
    {
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI messageLabel;

        public Image Icon => icon;

        public void SetDetails(string message, string senderName)
        {
            if (messageLabel != null) messageLabel.text = string.IsNullOrEmpty(senderName) ? message : senderName + ": " + message;
        }
    }
}
