using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>
    /// Shows the login scene's notifications, the newest on its text, and keeps every one made.
    /// </summary>
    public class NotificationSystemHandler : Singleton<NotificationSystemHandler>
    {
        public TMP_Text notificationText;
        public readonly List<Notification> notifications = new List<Notification>();

        public void CreateNotification(Notification notification)
        {
            notifications.Add(notification);
            if (notificationText != null) notificationText.text = notification.message;
            if (notification.messageType == TypeOfNotification.Error) Debug.LogWarning($"[Notification] {notification.message}");
            else Debug.Log($"[Notification] {notification.message}");
        }
    }
}
