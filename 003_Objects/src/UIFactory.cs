using Handlers.LoginSceneHandlers;

/// <summary>Makes the game's UI messages.</summary>
public static class UIFactory
{
    /// <summary>Shows the text as a notification.</summary>
    public static void CreateNotification(string text) =>
        NotificationSystemHandler.Instance.CreateNotification(new Notification { message = text, messageType = TypeOfNotification.Success });
}
