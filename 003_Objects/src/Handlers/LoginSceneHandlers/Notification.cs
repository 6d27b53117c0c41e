namespace Handlers.LoginSceneHandlers
{
    /// <summary>A notification the login scene shows: its text and kind.</summary>
    public class Notification
    {
        public string message;
        public TypeOfNotification messageType;
    }
}
