using System;

/// <summary>
/// Which notifications the player has seen, as saved in the "notificationStatuses" file.
/// </summary>
[Serializable]
public class NotificationStatus
{
}
