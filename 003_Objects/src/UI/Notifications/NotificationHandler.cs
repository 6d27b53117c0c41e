using System.Collections.Generic;

namespace UI.Notifications
{
    /// <summary>The popup cards on screen, and those waiting in the buffer for their turn.</summary>
    public class NotificationHandler : Singleton<NotificationHandler>
    {
        public readonly List<NotificationBase> notifications = new List<NotificationBase>();

        public List<NotificationBase> Buffer { get; } = new List<NotificationBase>();
    }
}
