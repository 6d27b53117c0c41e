/// <summary>
/// The live notifications' connection: the notification statuses loaded from the save.
/// </summary>
public static class AppSyncSignalRManager
{
    public static NotificationStatus NotificationStatus_ = new NotificationStatus();
}
