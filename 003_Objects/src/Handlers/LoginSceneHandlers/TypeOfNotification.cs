namespace Handlers.LoginSceneHandlers
{
    /// <summary>What a notification tells: that something went through, or an error.</summary>
    public enum TypeOfNotification
    {
        Success,
        Error
    }
}
